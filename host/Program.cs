// Host: the console start of the game; reads commands from standard input (see HostSession).
using System;
using System.Text;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static int Main()
        {
            Console.OutputEncoding = Encoding.UTF8;
            var session = new HostSession();
            session.Start();
            string line;
            while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Console.Out.WriteLine("> " + line);
                session.Execute(line);
            }

            if (!EngineHost.QuitRequested)
            {
                Application.Quit();
            }

            return 0;
        }
    }
}
