// Stands in for the Unity engine: Object, with Unity's null rules for destroyed objects.
using System;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public string name
        {
            get { return this is Component c ? c.gameObject.name : objectName; }
            set { if (this is Component c) c.gameObject.name = value; else objectName = value; }
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object other) { return other is Object o ? this == o : other == null && this == null; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>
        /// Only a GameObject is accepted here and in Instantiate; Unity also destroys or clones a
        /// single component, but for one this cast throws.
        /// </summary>
        public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy((GameObject)obj, t); }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = (GameObject)target;
            if (go.transform.parent == null) go.keep = true;
        }

        public static Object Instantiate(Object original) { return Engine.Clone((GameObject)original); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
