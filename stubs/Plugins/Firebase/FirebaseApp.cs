// Stand-in for the Firebase app core: one default app whose dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public sealed class FirebaseApp
    {
        private static readonly FirebaseApp _defaultInstance = new FirebaseApp();

        public static FirebaseApp Create()
        {
            return _defaultInstance;
        }

        // Nothing to install here, so the check completes at once.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
