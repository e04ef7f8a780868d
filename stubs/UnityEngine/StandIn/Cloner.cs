// Stands in for the Unity engine's Instantiate (a copy of the hierarchy and the components'
// serialized fields, with references inside the copy pointed at the copy) and for the art that
// is missing: placeholder prefabs and children (see shared/DESIGN.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.StandIn
{
    internal static class Cloner
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        public static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject;
            var comp = original as Component;
            if (go == null && comp == null) return original.CloneAsset();
            var source = go ?? comp.gameObject;
            lock (Host.Lock)
            {
                var map = new Dictionary<Object, Object>();
                var copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                var t = copy.transform;
                if (parent != null)
                {
                    Host.RemoveRoot(copy);
                    t.parentTransform = parent;
                    parent.children.Add(t);
                    if (worldStays && !position.HasValue)
                    {
                        t.position = source.transform.position;
                        t.rotation = source.transform.rotation;
                    }
                }
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
                foreach (var pair in map)
                {
                    var src = pair.Key as Component;
                    if (src == null || src is Transform) continue;
                    CopyFields(src, (Component)pair.Value, map);
                }
                foreach (var b in copy.transform.SelfAndDescendants(true).SelectMany(g => g.components.OfType<MonoBehaviour>()))
                    Host.Adopt(b);
                if (copy.activeInHierarchy) Host.OnBecameActive(copy);
                return go != null ? (Object)copy : map[comp];
            }
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name);
            dst.placeholder = src.placeholder;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.activeSelfFlag = src.activeSelf;
            if (src.transform is RectTransform) Host.EnsureRectTransform(dst);
            src.transform.CopyTo(dst.transform);
            map[src] = dst;
            map[src.transform] = dst.transform;
            foreach (var c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.owner = dst;
                dst.components.Add(nc);
                map[c] = nc;
            }
            foreach (var child in src.transform.children.ToArray())
            {
                var cc = CloneTree(child.gameObject, map);
                Host.RemoveRoot(cc);
                cc.transform.parentTransform = dst.transform;
                dst.transform.children.Add(cc.transform);
            }
            return dst;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineType = t.Assembly == engine;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
                    if (!engineType && !IsSerialized(f)) continue;
                    f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, engineType, 0));
                }
            }
        }

        public static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializable(f.FieldType);
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            if (t.Assembly == engine && t.IsValueType) return true;
            if (t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && (t.IsClass || t.IsValueType);
        }

        /// <summary>What the engine's serializer makes of a null serialized field: "" , an empty array or list, a new instance.</summary>
        public static object SerializedDefault(Type t)
        {
            if (t == typeof(string)) return string.Empty;
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            if (typeof(Object).IsAssignableFrom(t)) return null;
            if (t.IsClass && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                return Activator.CreateInstance(t, true);
            return null;
        }

        static object Copy(object v, Type declared, Dictionary<Object, Object> map, bool engineField, int depth)
        {
            if (v == null) return engineField || depth > 6 ? null : SerializedDefault(declared);
            var o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            var type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType) return v;
            // A UnityEvent field comes out of this stub as a new, empty event, so listeners set on
            // the original's event are not carried over. Unity copies the event's serialized
            // persistent listeners into the clone.
            if (v is UnityEngine.Events.UnityEventBase) return Activator.CreateInstance(type, true);
            var arr = v as Array;
            if (arr != null)
            {
                var na = Array.CreateInstance(type.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) na.SetValue(Copy(arr.GetValue(i), type.GetElementType(), map, engineField, depth + 1), i);
                return na;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(type);
                var et = type.GetGenericArguments()[0];
                foreach (var item in (IList)v) nl.Add(Copy(item, et, map, engineField, depth + 1));
                return nl;
            }
            if (engineField) return v;
            if (depth > 6 || !IsSerializable(type)) return null;
            var copy = Activator.CreateInstance(type, true);
            foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (IsSerialized(f)) f.SetValue(copy, Copy(f.GetValue(v), f.FieldType, map, false, depth + 1));
            return copy;
        }
    }

    internal static class Placeholders
    {
        static readonly Assembly engine = typeof(Object).Assembly;

        public static bool CanAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !typeof(Transform).IsAssignableFrom(t);
        }

        /// <summary>
        /// The object holds a script of the same kind (the same first script class under the engine's):
        /// the code puts one of a kind there and swaps it for another (a round's controller), so the
        /// prefab held none of the others.
        /// </summary>
        public static bool HoldsKin(GameObject go, Type t)
        {
            Type kind = Kind(t);
            return kind != null && go.components.Any(c => Kind(c.GetType()) == kind);
        }

        static Type Kind(Type t)
        {
            if (t.Assembly == engine) return null;
            while (t.BaseType != null && t.BaseType.Assembly != engine) t = t.BaseType;
            return t;
        }

        /// <summary>A blank prefab standing for missing art: it holds what is asked of it.</summary>
        public static GameObject Make(string name, bool asset)
        {
            var go = new GameObject(name, asset);
            go.placeholder = true;
            Host.EnsureRectTransform(go);
            return go;
        }

        /// <summary>
        /// A prefab from its description in a bundle's or Resources' .prefab file, in the plainest form of
        /// the prefab's data: {"components": [script type names], "active": bool, "children": {name: description},
        /// "fields": {field name: path of the child it refers to}, "text": the text of its Text}.
        /// The parts it leaves out are placeholders, as for any missing art.
        /// </summary>
        public static GameObject FromDescription(string name, string json, bool asset)
        {
            using (var doc = System.Text.Json.JsonDocument.Parse(json))
                return Describe(null, name, doc.RootElement, asset);
        }

        static GameObject Describe(Transform parent, string name, System.Text.Json.JsonElement d, bool asset)
        {
            var go = parent == null ? Make(name, asset) : MakeChild(parent, name).gameObject;
            System.Text.Json.JsonElement e;
            if (d.TryGetProperty("children", out e))
                foreach (var child in e.EnumerateObject()) Describe(go.transform, child.Name, child.Value, asset);
            if (d.TryGetProperty("components", out e))
                foreach (var typeName in e.EnumerateArray())
                {
                    var type = FindType(typeName.GetString());
                    if (type == null) Debug.LogError("Prefab " + name + ": no script " + typeName.GetString());
                    else go.AddComponent(type);
                }
            if (d.TryGetProperty("fields", out e))
                foreach (var field in e.EnumerateObject()) Refer(go, field.Name, go.transform.FindExisting(field.Value.GetString()));
            if (d.TryGetProperty("text", out e)) go.GetComponent<UI.Text>().text = e.GetString();
            if (d.TryGetProperty("active", out e)) go.activeSelfFlag = e.GetBoolean();
            return go;
        }

        /// <summary>Sets a script's field to the child it refers to (the object, its transform or its component).</summary>
        static void Refer(GameObject go, string name, Transform target)
        {
            foreach (var c in go.components)
            {
                var f = c.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f == null) continue;
                if (target == null) { Debug.LogError("Prefab " + go.name + ": no child for " + name); return; }
                object value = f.FieldType == typeof(GameObject) ? (object)target.gameObject
                    : typeof(Transform).IsAssignableFrom(f.FieldType) ? target : target.gameObject.GetComponent(f.FieldType);
                f.SetValue(c, value);
                return;
            }
            Debug.LogError("Prefab " + go.name + ": no field " + name);
        }

        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static Type FindType(string name)
        {
            Type t;
            lock (types)
            {
                if (types.TryGetValue(name, out t)) return t;
                foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                {
                    try
                    {
                        t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
                    }
                    catch (ReflectionTypeLoadException)
                    {
                        continue;
                    }
                    if (t != null) break;
                }
                types[name] = t;
                return t;
            }
        }

        public static Transform MakeChild(Transform parent, string name)
        {
            var go = Make(name, parent.gameObject.isAsset);
            go.transform.SetParent(parent, false);
            return go.transform;
        }

        /// <summary>Fills a placeholder's component as the prefab's data would: serialized fields that are null get
        /// a blank engine object (a child of that name holding the component, or a blank asset) or the serializer's default.</summary>
        public static void Fill(Component c)
        {
            if (c.GetType().Assembly == engine) return;
            for (var t = c.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!Cloner.IsSerialized(f) || f.GetValue(c) != null) continue;
                    var ft = f.FieldType;
                    object value;
                    if (typeof(Object).IsAssignableFrom(ft)) value = Blank(c, f.Name, ft);
                    else value = Cloner.SerializedDefault(ft);
                    if (value != null) f.SetValue(c, value);
                }
            }
        }

        static object Blank(Component c, string name, Type t)
        {
            // Engine objects and assets are prefab data; the scripts of the component's own project are not filled.
            if (typeof(MonoBehaviour).IsAssignableFrom(t) && t.Assembly == c.GetType().Assembly) return null;
            return BlankOf(c, name, t);
        }

        static object BlankOf(Component c, string name, Type t)
        {
            // A prefab cannot refer to the scene's objects: a field named after one is left for the code to find.
            if (typeof(Component).IsAssignableFrom(t) || t == typeof(GameObject))
                if (Host.SceneObjects().Any(o => o.name == name && !o.isAsset && o.activeInHierarchy)) return null;
            if (t == typeof(GameObject)) return MakeChild(c.transform, name).gameObject;
            if (typeof(Transform).IsAssignableFrom(t)) return MakeChild(c.transform, name);
            if (typeof(Component).IsAssignableFrom(t))
                return t.IsAbstract ? null : MakeChild(c.transform, name).gameObject.AddComponent(t);
            if (t.IsAbstract || t == typeof(Object)) return null;
            var asset = (Object)Activator.CreateInstance(t, true);
            asset.name = name;
            return asset;
        }
    }
}
