// Stand-in for Unity's Instantiate copy: each component a new instance (field initializers run), then its
// serialized fields copied, with references into the copied hierarchy pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal sealed class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly engineAssembly = typeof(Object).Assembly;
        static readonly Type[] coreTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        readonly Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        readonly List<(Component src, Component dst)> pairs = new List<(Component, Component)>();

        public static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source is null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var cloner = new Cloner();
            GameObject root;
            Engine.BeginBatch();
            try
            {
                root = cloner.CopyTree(source);
                root.name = source.name + "(Clone)";
                if (!(parent is null)) root.transform.SetParent(parent, worldStays);
                if (position.HasValue)
                {
                    root.transform.position = position.Value;
                    root.transform.rotation = rotation.Value;
                }
                foreach (var (src, dst) in cloner.pairs) cloner.CopyComponent(src, dst);
            }
            finally
            {
                Engine.EndBatch();
            }
            return original is GameObject ? root : (Object)cloner.map[original];
        }

        GameObject CopyTree(GameObject src)
        {
            var go = new GameObject(src.name);
            go.tagValue = src.tagValue;
            go.layer = src.layer;
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            Transform st = src.transform;
            if (st is RectTransform) go.ReplaceTransform(typeof(RectTransform));
            Transform dt = go.transform;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            map[st] = dt;
            pairs.Add((st, dt));
            foreach (Component c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform child in st.children.ToArray())
            {
                if (child.destroyed) continue;
                GameObject cc = CopyTree(child.gameObject);
                cc.transform.SetParent(dt, false);
            }
            return go;
        }

        void CopyComponent(Component src, Component dst)
        {
            CopyFields(src, dst);
            if (src is Behaviour sb) ((Behaviour)dst).enabledValue = sb.enabledValue;
        }

        void CopyFields(object src, object dst)
        {
            for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                if (Array.IndexOf(coreTypes, t) >= 0) continue;
                bool engine = t.Assembly == engineAssembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsLiteral || (!engine && !IsSerialized(f))) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), engine));
                }
            }
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t) || t.Assembly == engineAssembly) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            return IsUserSerializable(t);
        }

        static bool IsUserSerializable(Type t)
        {
            if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
            string asm = t.Assembly.GetName().Name;
            if (asm.StartsWith("System") || asm == "mscorlib" || asm == "netstandard") return false;
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        object CopyValue(object v, bool engine)
        {
            // A null value stays null here, while Unity's serializer gives a null field of a
            // Serializable class type a fresh instance.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (t.IsValueType) return t.Assembly == engineAssembly ? CopyStruct(v, t) : v;
            // Objects already copied are reused, so shared references and cycles keep their shape;
            // Unity copies each plain Serializable class inline, giving separate copies.
            if (map.TryGetValue(v, out object done)) return done;
            if (v is Delegate d) return CopyDelegate(d);
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), engine), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object item in (IList)v) nl.Add(CopyValue(item, engine));
                return nl;
            }
            if (engine && v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                map[v] = nd;
                foreach (DictionaryEntry e in dict) nd[CopyValue(e.Key, engine)] = CopyValue(e.Value, engine);
                return nd;
            }
            bool engineType = t.Assembly == engineAssembly;
            if (!engineType && !IsUserSerializable(t)) return v;
            object n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
                ? Activator.CreateInstance(t, true)
                : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = n;
            CopyFields(v, n);
            return n;
        }

        static readonly Dictionary<Type, bool> structHasRefs = new Dictionary<Type, bool>();

        object CopyStruct(object v, Type t)
        {
            if (!HasRefs(t)) return v;
            object boxed = v;
            foreach (FieldInfo f in t.GetFields(Fields))
                f.SetValue(boxed, CopyValue(f.GetValue(boxed), true));
            return boxed;
        }

        static bool HasRefs(Type t)
        {
            if (structHasRefs.TryGetValue(t, out bool hasRefs)) return hasRefs;
            structHasRefs[t] = false;
            foreach (FieldInfo f in t.GetFields(Fields))
            {
                Type ft = f.FieldType;
                if (!ft.IsPrimitive && !ft.IsEnum && (!ft.IsValueType || HasRefs(ft))) hasRefs = true;
            }
            structHasRefs[t] = hasRefs;
            return hasRefs;
        }

        Delegate CopyDelegate(Delegate d)
        {
            Delegate result = null;
            foreach (Delegate part in d.GetInvocationList())
            {
                Delegate copy = part;
                if (part.Target is Object target && map.TryGetValue(target, out object mapped))
                    copy = Delegate.CreateDelegate(part.GetType(), mapped, part.Method);
                result = Delegate.Combine(result, copy);
            }
            map[d] = result;
            return result;
        }
    }
}
