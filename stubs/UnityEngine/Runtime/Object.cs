// Stand-in for the Unity engine: Object (null semantics of destroyed objects, Destroy, Find, Instantiate).
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool IsDestroyed { get; set; }

        // Set while the object is being destroyed, so a second Destroy during OnDestroy is ignored.
        internal bool Dying { get; set; }

        public virtual string name { get; set; } = "";

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = IsNull(a);
            bool bNull = IsNull(b);
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object obj) => !IsNull(obj);

        public override bool Equals(object other) => other is Object obj ? this == obj : other == null && IsNull(this);

        public override int GetHashCode() => base.GetHashCode();

        public override string ToString() => IsDestroyed ? "null" : $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj, float t = 0f)
        {
            EngineHost.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false)
        {
            EngineHost.DestroyNow(obj);
        }

        // The scripts pass their GameObject; its root is kept.
        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).transform.root.gameObject.KeptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object => (T)EngineHost.FindLive(typeof(T)).FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => EngineHost.FindLive(typeof(T)).Cast<T>().ToArray();

        public static T Instantiate<T>(T original, Transform parent) where T : Object =>
            (T)Cloner.Instantiate(original, parent, false, null, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Cloner.Instantiate(original, parent, worldPositionStays, null, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Cloner.Instantiate(original, parent, true, position, rotation);

        internal static bool IsNull(Object obj) => ReferenceEquals(obj, null) || obj.IsDestroyed;
    }
}
