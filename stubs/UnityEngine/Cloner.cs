// Stand-in for the Unity engine (UnityEngine): Instantiate's copy. It copies a game object with
// its children and components, copies their serialized fields, and points references into the
// copied hierarchy at the copies, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private const BindingFlags Fields = BindingFlags.DeclaredOnly | BindingFlags.Instance
            | BindingFlags.Public | BindingFlags.NonPublic;

        public static Object Clone(Object original)
        {
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            return Clone(original, source.transform.position, source.transform.rotation);
        }

        public static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component ? ((Component)original).gameObject : (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            Engine.BeginDefer();
            GameObject copy;
            try
            {
                copy = CopyObject(source, null, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component)
                        CopyFields(pair.Key, pair.Value, map);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            finally
            {
                Engine.EndDefer();
            }
            return map[original];
        }

        private static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            // Every copy keeps its source's name here, while Unity's Instantiate adds "(Clone)" to
            // the name of the copied root.
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy._active = source._active;
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.SetParentKeepLocal(parent);
            foreach (Component c in source._components)
            {
                if (c is Transform || c._destroyed)
                    continue;
                Component component = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(component);
                map[c] = component;
            }
            foreach (Transform child in source.transform._children)
                CopyObject(child.gameObject, copy.transform, map);
            return copy;
        }

        private static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            bool engineType = source.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = source.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineLevel = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo field in t.GetFields(Fields))
                {
                    if (field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || field.IsLiteral)
                        continue;
                    if (!engineLevel && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                        continue;
                    if (!engineType && !Serializable(field.FieldType))
                        continue;
                    field.SetValue(target, CopyValue(field.GetValue(source), map));
                }
            }
        }

        private static bool Serializable(Type type)
        {
            if (type.IsArray)
                return Serializable(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(type.GetGenericArguments()[0]);
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsValueType && type.Assembly == typeof(Object).Assembly)
                || (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
                return value;
            Object obj = value as Object;
            if (obj != null)
            {
                Object copy;
                return map.TryGetValue(obj, out copy) ? copy : obj;
            }
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array source = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++)
                    copy.SetValue(CopyValue(source.GetValue(i), map), i);
                return copy;
            }
            if (value is IList)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                    copy.Add(CopyValue(item, map));
                return copy;
            }
            object instance = Activator.CreateInstance(type, true);
            CopyFields(value, instance, map);
            return instance;
        }
    }
}
