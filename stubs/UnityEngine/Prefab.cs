// Stand-in for the Unity engine (UnityEngine): Instantiate's copy of a GameObject tree, and the plain JSON asset
// format that Resources.Load reads prefabs and materials from (src/Resources/<path>.json).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Prefab
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        internal static Object Clone(Object original)
        {
            if (Object.IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                return original.CloneAsset();
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool outer = UnityPlayer.s_deferMessages;
            UnityPlayer.s_deferMessages = true;
            GameObject root;
            try
            {
                root = CopyTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component)
                    {
                        CopyFields(pair.Key, pair.Value, map);
                    }
                }
                root.name = source.name + "(Clone)";
            }
            finally
            {
                UnityPlayer.s_deferMessages = outer;
            }
            if (!outer && root.activeInHierarchy)
            {
                Lifecycle.Activate(root);
            }
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject dst = new GameObject(src.name);
            dst.m_activeSelf = src.m_activeSelf;
            dst.layer = src.layer;
            dst.tag = src.tag;
            if (src.transform is RectTransform)
            {
                dst.AddComponent<RectTransform>();
            }
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_gameObject = dst;
                dst.m_components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.m_children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.m_parent = dst.transform;
                dst.transform.m_children.Add(childCopy.transform);
            }
            return dst;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Fields))
                {
                    if (f.IsDefined(typeof(NotClonedAttribute)) || f.IsInitOnly || !(engine || Serialized(f)))
                    {
                        continue;
                    }
                    object value;
                    if (TryCopyValue(f.GetValue(src), f.FieldType, map, out value))
                    {
                        f.SetValue(dst, value);
                    }
                }
            }
        }

        static bool Serialized(FieldInfo f)
        {
            return (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField));
        }

        static bool TryCopyValue(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            // A null field stays null here even when its type is a serializable class. Unity's
            // serializer never keeps such a field null, so there the clone gets a new default
            // instance.
            if (value == null || type.IsPrimitive || type.IsEnum || value is string)
            {
                return true;
            }
            if (value is Object)
            {
                Object mapped;
                result = map.TryGetValue((Object)value, out mapped) ? mapped : value;
                return true;
            }
            // UnityEvent fields are not copied in this stub, so the clone keeps what its own field
            // initializers and constructor made. Unity copies the event's serialized persistent
            // listeners into the clone.
            if (value is Delegate || value is Events.UnityEventBase)
            {
                return false;
            }
            if (type.IsValueType)
            {
                return true;
            }
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array dst = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    object element;
                    TryCopyValue(src.GetValue(i), type.GetElementType(), map, out element);
                    dst.SetValue(element, i);
                }
                result = dst;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList dst = (IList)Activator.CreateInstance(type);
                Type elementType = type.GetGenericArguments()[0];
                foreach (object item in (IList)value)
                {
                    object element;
                    TryCopyValue(item, elementType, map, out element);
                    dst.Add(element);
                }
                result = dst;
                return true;
            }
            if (type.IsSerializable && !(value is IEnumerable))
            {
                object dst = Activator.CreateInstance(type, true);
                // Only the public instance fields of a nested serializable object are copied in
                // this stub. Unity also copies its private fields marked SerializeField.
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                {
                    object v;
                    if (TryCopyValue(f.GetValue(value), f.FieldType, map, out v))
                    {
                        f.SetValue(dst, v);
                    }
                }
                result = dst;
                return true;
            }
            return false;
        }

        internal static Object LoadAsset(string path, string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                JsonElement root = doc.RootElement;
                JsonElement asset;
                if (root.TryGetProperty("asset", out asset) && asset.GetString() == "Material")
                {
                    Material m = new Material(Shader.Find(Text(root, "shader", "Sprites/Default")));
                    m.name = path.Substring(path.LastIndexOf('/') + 1);
                    return m;
                }
                List<Action> references = new List<Action>();
                bool outer = UnityPlayer.s_deferMessages;
                UnityPlayer.s_deferMessages = true;
                try
                {
                    GameObject go = Build(root, null, references);
                    foreach (Action resolve in references)
                    {
                        resolve();
                    }
                    return go;
                }
                finally
                {
                    UnityPlayer.s_deferMessages = outer;
                }
            }
        }

        static string Text(JsonElement e, string key, string fallback)
        {
            JsonElement v;
            return e.TryGetProperty(key, out v) ? v.GetString() : fallback;
        }

        static GameObject Build(JsonElement e, GameObject root, List<Action> references)
        {
            GameObject go = new GameObject(Text(e, "name", "GameObject"), true);
            root = root ?? go;
            JsonElement v;
            if (e.TryGetProperty("active", out v))
            {
                go.m_activeSelf = v.GetBoolean();
            }
            if (e.TryGetProperty("layer", out v))
            {
                go.layer = v.ValueKind == JsonValueKind.Number ? v.GetInt32() : LayerMask.NameToLayer(v.GetString());
            }
            if (e.TryGetProperty("tag", out v))
            {
                go.tag = v.GetString();
            }
            if (e.TryGetProperty("components", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    Type type = FindType(Text(c, "type", ""));
                    Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                    foreach (JsonProperty p in c.EnumerateObject())
                    {
                        if (p.Name != "type")
                        {
                            SetMember(component, p.Name, p.Value, root, references);
                        }
                    }
                }
            }
            if (e.TryGetProperty("children", out v))
            {
                foreach (JsonElement c in v.EnumerateArray())
                {
                    GameObject child = Build(c, root, references);
                    child.transform.m_parent = go.transform;
                    go.transform.m_children.Add(child.transform);
                }
            }
            return go;
        }

        static Type FindType(string name)
        {
            Type found;
            if (s_types.TryGetValue(name, out found))
            {
                return found;
            }
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                foreach (Type t in SafeTypes(a))
                {
                    if ((t.FullName == name || t.Name == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        if (found != null && found.FullName != name && t.FullName != name)
                        {
                            throw new InvalidOperationException("Ambiguous component type in prefab: " + name);
                        }
                        if (found == null || t.FullName == name)
                        {
                            found = t;
                        }
                    }
                }
            }
            if (found == null)
            {
                throw new InvalidOperationException("Unknown component type in prefab: " + name);
            }
            s_types[name] = found;
            return found;
        }

        static Type[] SafeTypes(Assembly a)
        {
            try
            {
                return a.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return Array.FindAll(e.Types, t => t != null);
            }
        }

        static void SetMember(object target, string member, JsonElement value, GameObject root, List<Action> references)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(member, Fields);
                if (f != null)
                {
                    Assign(f.FieldType, value, root, references, v => f.SetValue(target, v));
                    return;
                }
                PropertyInfo p = t.GetProperty(member, Fields);
                if (p != null && p.CanWrite)
                {
                    Assign(p.PropertyType, value, root, references, v => p.SetValue(target, v));
                    return;
                }
            }
            throw new InvalidOperationException("Unknown member in prefab: " + target.GetType().Name + "." + member);
        }

        static void Assign(Type type, JsonElement value, GameObject root, List<Action> references, Action<object> set)
        {
            if (typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type))
            {
                string path = value.GetString();
                references.Add(() => set(Reference(root, path, type)));
                return;
            }
            if ((type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) && value.ValueKind == JsonValueKind.Array)
            {
                Type elementType = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                int count = value.GetArrayLength();
                IList list = type.IsArray ? (IList)Array.CreateInstance(elementType, count) : (IList)Activator.CreateInstance(type);
                int i = 0;
                foreach (JsonElement item in value.EnumerateArray())
                {
                    int index = i++;
                    if (!type.IsArray)
                    {
                        list.Add(null);
                    }
                    Assign(elementType, item, root, references, v => list[index] = v);
                }
                set(list);
                return;
            }
            set(Convert(type, value, root, references));
        }

        static Object Reference(GameObject root, string path, Type type)
        {
            Transform t = string.IsNullOrEmpty(path) ? root.transform : root.transform.Find(path);
            if (t == null)
            {
                throw new InvalidOperationException("Missing object in prefab " + root.name + ": " + path);
            }
            return type == typeof(GameObject) ? (Object)t.gameObject : t.gameObject.GetComponent(type);
        }

        static object Convert(Type type, JsonElement value, GameObject root, List<Action> references)
        {
            if (type == typeof(bool)) return value.GetBoolean();
            if (type == typeof(int)) return value.GetInt32();
            if (type == typeof(float)) return value.GetSingle();
            if (type == typeof(double)) return value.GetDouble();
            if (type == typeof(string)) return value.GetString();
            if (type.IsEnum) return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
            if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Vector4) || type == typeof(Color) || type == typeof(Rect) || type == typeof(Quaternion))
            {
                float[] n = new float[4];
                int i = 0;
                foreach (JsonElement x in value.EnumerateArray())
                {
                    n[i++] = x.GetSingle();
                }
                if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
                if (type == typeof(Vector4)) return new Vector4(n[0], n[1], n[2], n[3]);
                if (type == typeof(Rect)) return new Rect(n[0], n[1], n[2], n[3]);
                if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n[2]);
                return new Color(n[0], n[1], n[2], i > 3 ? n[3] : 1f);
            }
            if (type == typeof(LayerMask)) return (LayerMask)value.GetInt32();
            if (typeof(Object).IsAssignableFrom(type))
            {
                return Resources.Load(value.GetString(), type);
            }
            object instance = Activator.CreateInstance(type, true);
            foreach (JsonProperty p in value.EnumerateObject())
            {
                SetMember(instance, p.Name, p.Value, root, references);
            }
            return instance;
        }
    }
}
