// Stand-in for Unity's UnityEngine.Object (not Unity): null rules for destroyed objects,
// Destroy, DontDestroyOnLoad and Instantiate (deep copy of a GameObject hierarchy).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string _name;
        public virtual string name { get => _name; set => _name = value; }

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is null ? destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj, float t = 0f) { if (obj is not null) Host.ScheduleDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) Host.SetScene(go.transform.root.gameObject, Host.DdolScene);
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, true, null, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
            => Clone(original, null, false, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
            => Clone(original, parent, true, position, rotation);

        static T Clone<T>(T original, Transform parent, bool hasParent, Vector3? pos, Quaternion rot) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var asset = (Object)original.MemberwiseClone();
                asset.name = original.name + "(Clone)";
                return (T)asset;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            Host.Hold();
            GameObject copy;
            try
            {
                var pairs = new List<(Component, Component)>();
                copy = CopyTree(src, map, pairs);
                copy.name = src.name + "(Clone)";
                foreach (var (from, to) in pairs) CopyFields(from, to, from.GetType(), map);
                if (hasParent) copy.transform.SetParent(parent, false);
                if (pos.HasValue) { copy.transform.position = pos.Value; copy.transform.rotation = rot; }
            }
            finally { Host.Release(); }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name);
            map[src] = go;
            go.tag = src.tag;
            go._active = src._active;
            Transform st = src.transform;
            if (st is RectTransform) go.AddComponent<RectTransform>();
            Transform t = go.transform;
            map[st] = t;
            pairs.Add((st, t));
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            foreach (Component c in src.comps)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                Host.Attach(go, n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in st.children)
                CopyTree(child.gameObject, map, pairs).transform.SetParent(t, false);
            return go;
        }

        // Copies what Unity would serialize: engine fields, and public or [SerializeField] game fields.
        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (; type != null && type != typeof(Component) && type != typeof(object); type = type.BaseType)
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
                    if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (map.TryGetValue(v, out object n)) return n;
            if (v is Object || v is string || v.GetType().IsValueType) return v;
            if (v is Events.UnityEventBase) return Activator.CreateInstance(v.GetType());
            if (v is Array a)
            {
                var c = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
                return c;
            }
            if (v is IList l && v.GetType().IsGenericType)
            {
                var c = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) c.Add(Remap(e, map));
                return c;
            }
            if (v.GetType().IsDefined(typeof(SerializableAttribute), false) && v.GetType().Assembly != typeof(object).Assembly && !(v is Delegate))
            {
                object c = Activator.CreateInstance(v.GetType(), true);
                CopyFields(v, c, v.GetType(), map);
                return c;
            }
            // Any other reference type comes back as the same instance, so the clone and the
            // original share it. Unity's copy instead leaves a field of a type it cannot
            // serialize, such as a Dictionary, at the clone's own initial value.
            return v;
        }
    }
}
