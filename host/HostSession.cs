// Host: one run of the game driven by typed commands; the console loop and the tests share it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Holds no state of its own: every command goes through EngineHost's static state, so Start is
    /// what puts a fresh engine and StartScene in place before any Execute call.
    /// </summary>
    public sealed class HostSession
    {
        /// <summary>
        /// With DontRequireReceiver, a SendMessage to an object that has no matching handler is
        /// skipped instead of being reported as a missing receiver.
        /// </summary>
        private const SendMessageOptions Quiet = SendMessageOptions.DontRequireReceiver;

        /// <summary>
        /// Printed after an unknown verb, so it should list the same verbs as the switch in
        /// Execute.
        /// </summary>
        private const string Help =
            "commands: click PATH | toggle PATH | key KEYCODE | axis VALUE | drag PATH DX | touch PATH | land PATH | "
            + "leave PATH | wait SECONDS | show [PATH] | quit";

        // Resets the engine (and the scripts' plain C# singletons), registers the scenes, loads StartScene.
        public void Start()
        {
            // The engine is reset first, so the singleton clearing, scene registration and load
            // that follow all act on an empty engine.
            EngineHost.Reset();
            ResetScriptSingletons();
            Scenes.RegisterAll();
            SceneManager.LoadScene("StartScene");
            // One frame runs here so StartScene's objects have been created and started before the
            // first command looks for them.
            EngineHost.Step();
        }

        // Runs one command line, writing what it has to say to Console.Out.
        public void Execute(string commandLine)
        {
            // The first word, lower-cased, is the verb and the trimmed rest is its argument; for "
            // Drag Canvas/Map 12.5 " the verb is "drag" and args is "Canvas/Map 12.5".
            var line = commandLine.Trim();
            var cut = line.IndexOf(' ');
            var verb = (cut < 0 ? line : line.Substring(0, cut)).ToLowerInvariant();
            var args = cut < 0 ? "" : line.Substring(cut + 1).Trim();
            try
            {
                switch (verb)
                {
                    // A blank line yields an empty verb and does nothing.
                    case "":
                        break;
                    case "click":
                        Use<Button>(args, button => button.OnPointerClick(new PointerEventData()));
                        break;
                    case "toggle":
                        Use<Toggle>(args, toggle => toggle.OnPointerClick(new PointerEventData()));
                        break;
                    case "key":
                        Key(args);
                        break;
                    case "axis":
                        // No frame runs here; the axis value is only read by the next frame, for
                        // example during a later wait.
                        if (TryNumber(args, out var axis))
                        {
                            EngineHost.SetAxis("Horizontal", axis);
                        }

                        break;
                    case "drag":
                        Drag(args);
                        break;
                    case "touch":
                    case "land":
                    case "leave":
                        Contact(verb, args);
                        break;
                    case "wait":
                        if (TryNumber(args, out var seconds))
                        {
                            // Runs as many frames as fit in the given seconds of game time, so
                            // timers and physics advance.
                            EngineHost.Run(seconds);
                        }

                        break;
                    case "show":
                        Show(args);
                        break;
                    case "quit":
                        Application.Quit();
                        break;
                    default:
                        Say($"unknown command '{verb}'; {Help}");
                        break;
                }
            }
            catch (Exception e)
            {
                // Any exception from one command is reported as a single output line instead of
                // leaving Execute, so the loop or test can go on with the next command.
                Say($"error: {e.GetType().Name}: {e.Message}");
            }
        }

        // PATH is names joined by '/', from a root object (scene or kept), e.g.
        // "Canvas/LevelsList/screen/Grid/LevelButton(Clone)#2". Among same-named siblings a bare
        // name picks the first in child order and "Name#N" the one at 0-based index N.
        public static GameObject Find(string path)
        {
            // The walk starts among the root objects and then goes one level down per path part; a
            // missing part anywhere returns null, and an empty path also returns null because the
            // loop never sets current.
            Transform current = null;
            // RemoveEmptyEntries makes "Canvas//Text" and "/Canvas/Text" the same as
            // "Canvas/Text".
            foreach (var part in path.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                var name = part;
                var index = 0;
                // LastIndexOf lets a name itself contain '#': in "A#1#2" the name is "A#1" and the
                // index is 2.
                var hash = part.LastIndexOf('#');
                // A '#' in the first position, or a suffix that is not a non-negative integer
                // (such as "Item#x"), leaves the whole part as the name with index 0.
                if (hash > 0 && int.TryParse(part.Substring(hash + 1), out var n) && n >= 0)
                {
                    name = part.Substring(0, hash);
                    index = n;
                }

                var candidates = current == null
                    ? EngineHost.RootObjects.Select(go => go.transform)
                    : current.Cast<Transform>();
                // Inactive children are matched too; an index past the number of same-named
                // siblings gives null.
                current = candidates.Where(t => t.name == name).Skip(index).FirstOrDefault();
                if (current == null)
                {
                    return null;
                }
            }

            return current?.gameObject;
        }

        private static void Say(string message)
        {
            Console.Out.WriteLine(message);
        }

        private static GameObject Require(string path)
        {
            // Unlike Find, Require also rejects objects that exist but are inactive, and it prints
            // which of the two happened; callers only check for null and return.
            var go = Find(path);
            if (go == null)
            {
                Say($"no object at '{path}'");
                return null;
            }

            // activeInHierarchy counts an object as inactive when any parent is switched off, even
            // if its own flag is on.
            if (!go.activeInHierarchy)
            {
                Say($"{path} is inactive");
                return null;
            }

            return go;
        }

        private static bool TryNumber(string text, out float value)
        {
            // The invariant culture makes "0.5" parse on any machine locale; NumberStyles.Float
            // also allows a sign, an exponent and surrounding spaces.
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            {
                return true;
            }

            Say($"not a number: '{text}'");
            return false;
        }

        // A click or toggle runs inside the next frame, before Update, as the EventSystem does.
        private static void Use<T>(string path, Action<T> use) where T : Selectable
        {
            // Checks run in order (object found and active, has a T, interactable), and only the
            // first failure is printed.
            var go = Require(path);
            if (go == null)
            {
                return;
            }

            var control = go.GetComponent<T>();
            if (control == null)
            {
                Say($"{path} has no {typeof(T).Name}");
                return;
            }

            if (!control.interactable)
            {
                Say($"{path} is not interactable");
                return;
            }

            EngineHost.Enqueue(() => use(control));
            EngineHost.Step();
        }

        private static void Key(string name)
        {
            // Case is ignored, so "space" and "Space" both work; a plain number also parses, as
            // the enum's underlying value.
            if (!Enum.TryParse(name, true, out KeyCode key))
            {
                Say($"unknown key '{name}'");
                return;
            }

            // Step makes the press visible to the frame that follows.
            EngineHost.PressKey(key);
            EngineHost.Step();
        }

        // A drag handler (the map carousel) gets OnDrag and OnEndDrag; anything else (the tower)
        // sees one touch that moved by DX during the next frame.
        private static void Drag(string args)
        {
            // DX is taken after the last space so the path may itself contain spaces: "drag
            // Canvas/Map View -120" gives the path "Canvas/Map View" and dx -120.
            var cut = args.LastIndexOf(' ');
            if (cut < 0)
            {
                Say("usage: drag PATH DX");
                return;
            }

            // The number is checked before the object is looked up, so a bad DX is reported even
            // when the path is also wrong.
            if (!TryNumber(args.Substring(cut + 1), out var dx))
            {
                return;
            }

            var go = Require(args.Substring(0, cut).Trim());
            if (go == null)
            {
                return;
            }

            // The press point is fixed and the movement is horizontal only; with dx 50 the pointer
            // ends at (450, 400).
            var press = new Vector2(400f, 400f);
            var moved = new Vector2(dx, 0f);
            var drag = go.GetComponent<IDragHandler>();
            if (drag == null)
            {
                // The touch is set for the coming frame only, through Step at the end.
                EngineHost.SetTouches(new Touch { phase = TouchPhase.Moved, deltaPosition = moved });
            }
            else
            {
                var data = new PointerEventData { pressPosition = press, position = press + moved, delta = moved };
                // OnDrag and the optional OnEndDrag run in one queued action, so a single frame
                // sees the whole gesture.
                EngineHost.Enqueue(() =>
                {
                    drag.OnDrag(data);
                    go.GetComponent<IEndDragHandler>()?.OnEndDrag(data);
                });
            }

            EngineHost.Step();
        }

        // Contacts are the host's to report (the stand-in has no collision solver). The current
        // hero is moved to the contact height first (touch: the trigger's centre, land: resting on
        // the collider's top), so the camera and everything reading the hero's height follow.
        // Objects switched off (e.g. floors far from the camera) can't be touched.
        private static void Contact(string verb, string path)
        {
            // Every contact needs the current hero as its other side, so a scene without a
            // PlayersManager cannot report any.
            var players = UnityEngine.Object.FindObjectOfType<PlayersManager>();
            if (players == null)
            {
                Say("there is no hero in this scene");
                return;
            }

            var go = Require(path);
            if (go == null)
            {
                return;
            }

            var target = go.GetComponent<Collider>();
            if (target == null)
            {
                Say($"{path} has no collider");
                return;
            }

            // The hero is a child of the player object, which holds the jumper and moves.
            var hero = players.CurrentPlayer;
            var heroCollider = hero.GetComponent<Collider>();
            var body = players.transform;
            // Both the hero and its parent body get the hero-side messages, so contact handlers on
            // either object run.
            var receivers = new[] { hero.gameObject, body.gameObject };
            // A trigger event is possible when either collider is a trigger, which is the rule
            // Unity follows.
            var anyTrigger = target.isTrigger || heroCollider.isTrigger;
            // Guarded cases must stay above the unguarded case for the same verb; "leave" with a
            // trigger present falls through to default.
            switch (verb)
            {
                case "touch" when !anyTrigger:
                    Say($"{path} is solid: use land");
                    return;
                case "touch":
                    EngineHost.Enqueue(() =>
                    {
                        // The move and the messages happen in the same queued action, so the
                        // target's bounds are read and the hero placed within the frame that
                        // reports the contact.
                        MoveBody(body, heroCollider, target.bounds.center.y);
                        // Each side receives the other's collider: the target gets the hero's, and
                        // the hero and body get the target's.
                        go.SendMessage("OnTriggerEnter", heroCollider, Quiet);
                        Array.ForEach(receivers, r => r.SendMessage("OnTriggerEnter", target, Quiet));
                    });
                    break;
                case "land" when target.isTrigger:
                    Say($"{path} is a trigger: use touch");
                    return;
                case "land" when heroCollider.isTrigger:
                    Say($"the hero passes through {path} (its collider is a trigger)");
                    return;
                case "land":
                    EngineHost.Enqueue(() =>
                    {
                        var top = target.bounds.max.y;
                        // The hero's centre is put half its height above the target's top; with a
                        // top at 0.25 and extents.y 0.5 the centre goes to 0.75, so its bottom
                        // rests on the surface.
                        MoveBody(body, heroCollider, top + heroCollider.bounds.extents.y);
                        // The contact point lies on the target's top surface, under the hero's x
                        // and z.
                        var point = new Vector3(hero.transform.position.x, top, hero.transform.position.z);
                        Array.ForEach(receivers, r => r.SendMessage("OnCollisionEnter", new Collision(target, point), Quiet));
                    });
                    break;
                case "leave" when !anyTrigger:
                    Say($"{path} and the hero are both solid: there is no trigger to leave");
                    return;
                default:
                    EngineHost.Enqueue(() =>
                    {
                        // Leaving does not move the hero; it only sends the exit messages, both
                        // ways.
                        go.SendMessage("OnTriggerExit", heroCollider, Quiet);
                        Array.ForEach(receivers, r => r.SendMessage("OnTriggerExit", target, Quiet));
                    });
                    break;
            }

            EngineHost.Step();
        }

        private static void MoveBody(Transform body, Collider heroCollider, float centreY)
        {
            // The parent body is shifted by the difference so the hero's collider centre ends at
            // centreY; x and z stay put. With a hero centre at 2 and centreY -3, the body moves by
            // -5.
            body.position += new Vector3(0f, centreY - heroCollider.bounds.center.y, 0f);
        }

        // Active objects as an indented tree: texts in quotes (with {font}), toggles [on]/[off],
        // buttons [button] or [button, disabled], sliders [value/max], bodies [y, vy], cameras
        // [at x, y, z], the tower's turn, playing audio sources and particles.
        private static void Show(string path)
        {
            if (path.Length == 0)
            {
                // With no path, every root is printed, each as its own tree.
                foreach (var root in EngineHost.RootObjects)
                {
                    Print(root, 0);
                }

                return;
            }

            var go = Require(path);
            if (go != null)
            {
                Print(go, 0);
            }
        }

        private static void Print(GameObject go, int depth)
        {
            // An inactive object is skipped together with its whole subtree, because the recursion
            // stops here.
            if (!go.activeSelf)
            {
                return;
            }

            // Each depth level adds two spaces of indent.
            var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
            var text = go.GetComponent<Text>();
            if (text != null)
            {
                // Newlines are escaped so each object stays on one output line.
                line.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
                if (text.font != null)
                {
                    line.Append(" {").Append(text.font.name).Append('}');
                }
            }

            var mesh = go.GetComponent<TextMesh>();
            if (mesh != null)
            {
                line.Append(" \"").Append(mesh.text).Append('"');
            }

            var toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                line.Append(toggle.isOn ? " [on]" : " [off]");
            }

            var button = go.GetComponent<Button>();
            if (button != null)
            {
                line.Append(button.interactable ? " [button]" : " [button, disabled]");
            }

            var slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                // "0.##" prints at most two decimals in the invariant culture, e.g. " [0.5/3]".
                line.Append(FormattableString.Invariant($" [{slider.value:0.##}/{slider.maxValue:0.##}]"));
            }

            var body = go.GetComponent<Rigidbody>();
            if (body != null)
            {
                line.Append(FormattableString.Invariant($" [y {go.transform.position.y:0.##}, vy {body.velocity.y:0.##}]"));
            }

            if (go.GetComponent<UnityEngine.Camera>() != null)
            {
                var at = go.transform.position;
                line.Append(FormattableString.Invariant($" [at {at.x:0.##}, {at.y:0.##}, {at.z:0.##}]"));
            }

            var rotation = go.GetComponent<FloorsRotation>();
            if (rotation != null)
            {
                line.Append(FormattableString.Invariant($" [turned {go.transform.eulerAngles.y:0.#}°]"));
            }

            var audio = go.GetComponent<AudioSource>();
            if (audio != null && audio.isPlaying)
            {
                // An empty name is printed when a playing source has no clip.
                line.Append($" [playing {(audio.clip != null ? audio.clip.name : "")}]");
            }

            var particles = go.GetComponent<ParticleSystem>();
            if (particles != null && particles.isPlaying)
            {
                line.Append(" [playing]");
            }

            Say(line.ToString());
            // Children follow their parent depth-first, in child order, which is also the order
            // Find's "#N" counts.
            foreach (Transform child in go.transform)
            {
                Print(child.gameObject, depth + 1);
            }
        }

        // The scripts' plain C# singletons outlive EngineHost.Reset; a new process starts without them.
        private static void ResetScriptSingletons()
        {
            // The field names must match the scripts' private static fields; if one is absent,
            // GetField returns null and Start fails with an exception, which Execute does not
            // catch.
            const BindingFlags statics = BindingFlags.NonPublic | BindingFlags.Static;
            foreach (var type in new[] { typeof(PlayerService), typeof(MapLevelService), typeof(SceneManagerService) })
            {
                type.GetField("_instance", statics).SetValue(null, null);
            }

            typeof(IAPController).GetField("_storeController", statics).SetValue(null, null);
            typeof(IAPController).GetField("_storeExtensionPrivider", statics).SetValue(null, null);
            LocalizationService.Reset();
        }
    }
}
