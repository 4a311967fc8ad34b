// Stand-in for Unity's Object.Instantiate (UnityEngine): a deep clone that remaps references inside the copy. Plain replacement, not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        private const int MaxDepth = 10;
        private static readonly HashSet<GameObject> validated = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
        private static readonly Assembly engine = typeof(Object).Assembly;

        internal static void Clear() { validated.Clear(); }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool placed, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
            if (source == null)
            {
                return CloneAsset(original);
            }
            if (source.IsAsset)
            {
                Validate(source.m_Transform.root.m_GameObject);
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CreateTree(source, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component c)
                {
                    CopyFields(c, pair.Value, c.GetType(), map, false, 0);
                }
            }
            clone.name = source.name + "(Clone)";
            Transform t = clone.m_Transform;
            Transform st = source.m_Transform;
            if (parent != null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (placed)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent == null || worldStays)
            {
                t.position = st.position;
                t.rotation = st.rotation;
            }
            if (EngineLoop.IsPlaying)
            {
                Lifecycle.Activate(clone);
            }
            return original is GameObject ? clone : (Object)map[original];
        }

        // The editor called OnValidate on a prefab's components when it saved it.
        private static void Validate(GameObject root)
        {
            if (!validated.Add(root))
            {
                return;
            }
            foreach (MonoBehaviour mb in root.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Messages.Call(mb, "OnValidate");
            }
        }

        private static GameObject CreateTree(GameObject source, Dictionary<object, object> map)
        {
            Transform st = source.m_Transform;
            GameObject go = new GameObject(source.name, st.GetType(), true);
            go.m_Active = source.m_Active;
            go.layer = source.layer;
            go.tag = source.tag;
            Transform t = go.m_Transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            map[source] = go;
            map[st] = t;
            foreach (Component c in source.components.ToArray())
            {
                if (c is Transform || c.destroyed)
                {
                    continue;
                }
                Component copy = Lifecycle.Create(go, c.GetType());
                if (c is Behaviour b)
                {
                    ((Behaviour)copy).m_Enabled = b.m_Enabled;
                }
                map[c] = copy;
            }
            foreach (Transform child in st.m_Children)
            {
                GameObject childCopy = CreateTree(child.m_GameObject, map);
                childCopy.m_Transform.m_Parent = t;
                t.m_Children.Add(childCopy.m_Transform);
            }
            return go;
        }

        // A plain asset (material, text...): a copy with its collections copied.
        private static Object CloneAsset(Object original)
        {
            MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
            Object copy = (Object)memberwise.Invoke(original, null);
            copy.NewInstanceId();
            copy.destroyed = false;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            map[original] = copy;
            // Every field is copied from the original in this stub, private and non-serialized
            // ones included. Unity copies only serialized data when it clones a ScriptableObject.
            CopyFields(original, copy, original.GetType(), map, true, 0);
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static bool IsBase(Type t)
        {
            return t == null || t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component)
                || t == typeof(Transform) || t == typeof(ScriptableObject) || t == typeof(Object) || t == typeof(object)
                || t == typeof(ValueType);
        }

        // Engine types: every field. Game types: what Unity serializes.
        private static void CopyFields(object source, object target, Type type, Dictionary<object, object> map, bool all, int depth)
        {
            for (Type t = type; !IsBase(t); t = t.BaseType)
            {
                bool everything = all || t.Assembly == engine;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (everything || Serialized(f))
                    {
                        f.SetValue(target, Copy(f.GetValue(source), map, everything, depth));
                    }
                }
            }
        }

        /// <summary>
        /// SerializeReference is not checked in this stub. A private field marked only with it, or
        /// a field typed as an interface or abstract class, is not copied into the clone, whereas
        /// Unity copies such fields.
        /// </summary>
        private static bool Serialized(FieldInfo f)
        {
            return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                && SerializableType(f.FieldType, true);
        }

        private static bool SerializableType(Type t, bool allowCollection)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (allowCollection && t.IsArray && t.GetArrayRank() == 1)
            {
                return SerializableType(t.GetElementType(), false);
            }
            if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                return SerializableType(t.GetGenericArguments()[0], false);
            }
            if (t.IsArray || t.IsInterface || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.ContainsGenericParameters)
            {
                return false;
            }
            if (t.Assembly == engine && t.IsValueType)
            {
                return true;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        private static object Copy(object value, Dictionary<object, object> map, bool all, int depth)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object o)
            {
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = value.GetType();
            if (t.IsPrimitive || t.IsEnum || value is string || value is Delegate || value is Type)
            {
                return value;
            }
            if (value is Array array && t.GetArrayRank() == 1)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(Copy(array.GetValue(i), map, all, depth + 1), i);
                }
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value)
                {
                    copy.Add(Copy(item, map, all, depth + 1));
                }
                return copy;
            }
            if (all && value is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
            {
                IDictionary copy = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in dict)
                {
                    copy[Copy(e.Key, map, all, depth + 1)] = Copy(e.Value, map, all, depth + 1);
                }
                return copy;
            }
            if (all && t.IsGenericType && t.Namespace == "System.Collections.Generic" && value is IEnumerable items)
            {
                // HashSet<T>, Queue<T>...: rebuilt from a copied list
                Type element = t.GetGenericArguments()[0];
                ConstructorInfo ctor = t.GetConstructor(new[] { typeof(IEnumerable<>).MakeGenericType(element) });
                if (ctor != null && t.GetGenericArguments().Length == 1)
                {
                    IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
                    foreach (object item in items)
                    {
                        list.Add(Copy(item, map, all, depth + 1));
                    }
                    return ctor.Invoke(new object[] { list });
                }
                return value;
            }
            if (depth >= MaxDepth || (t.Namespace != null && t.Namespace.StartsWith("System")))
            {
                return value;
            }
            if (t.IsValueType)
            {
                if (t.Assembly == engine)
                {
                    return value;
                }
                object boxed = RuntimeHelpers.GetUninitializedObject(t);
                CopyAll(value, boxed, t, map, all, depth + 1);
                return boxed;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false))
            {
                return value;
            }
            if (map.ContainsKey(value))
            {
                return map[value];
            }
            ConstructorInfo init = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            object instance = init != null ? init.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
            if (all)
            {
                map[value] = instance;
            }
            CopyAll(value, instance, t, map, all, depth + 1);
            return instance;
        }

        // Fields of a plain [Serializable] class or struct, including its bases.
        private static void CopyAll(object source, object target, Type type, Dictionary<object, object> map, bool all, int depth)
        {
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (all || Serialized(f))
                    {
                        f.SetValue(target, Copy(f.GetValue(source), map, all, depth));
                    }
                }
            }
        }
    }
}
