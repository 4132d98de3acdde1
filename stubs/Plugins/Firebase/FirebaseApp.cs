// Stand-in for the Firebase app core: one default app whose dependencies are always available.
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus
    {
        Available,
        UnavailableMissing,
        UnavailableOther
    }

    public sealed class FirebaseApp
    {
        private static FirebaseApp _defaultInstance;

        public static FirebaseApp DefaultInstance
        {
            get { return _defaultInstance ?? (_defaultInstance = new FirebaseApp()); }
        }

        public static FirebaseApp Create()
        {
            return DefaultInstance;
        }

        // Nothing to install here, so the check completes at once.
        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
