// Stand-in for the Unity engine: the inspector's part for blank objects (unwritten scene and prefab content). A game script added to a
// blank object gets its null public GameObject, Transform and component fields wired to blank children named after the field,
// or a game-script field to the instance of that script in its prefab or scene.
// A game script the game's own code attaches (AddComponent<T>) is no designer content: a blank does not make one up.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Blanks
    {
        private static readonly Dictionary<Assembly, HashSet<Type>> codeAdded = new Dictionary<Assembly, HashSet<Type>>();

        /// <summary>Whether the type's own assembly calls AddComponent&lt;type&gt; (read from its method bodies: a call whose
        /// operand is a generic method instance).</summary>
        internal static bool CodeAdded(Type type)
        {
            if (!codeAdded.TryGetValue(type.Assembly, out HashSet<Type> added))
            {
                codeAdded[type.Assembly] = added = new HashSet<Type>();
                const BindingFlags all = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                foreach (Type t in type.Assembly.GetTypes())
                {
                    foreach (MethodBase m in t.GetMethods(all).Cast<MethodBase>().Concat(t.GetConstructors(all)))
                    {
                        byte[] il = m.GetMethodBody()?.GetILAsByteArray() ?? Array.Empty<byte>();
                        for (int i = 0; i + 4 < il.Length; i++)
                        {
                            if ((il[i] != 0x28 && il[i] != 0x6F) || il[i + 4] != 0x2B) continue;
                            try
                            {
                                if (t.Module.ResolveMethod(BitConverter.ToInt32(il, i + 1)) is MethodInfo call && call.Name == "AddComponent")
                                    added.Add(call.GetGenericArguments()[0]);
                            }
                            catch (ArgumentException) { }
                        }
                    }
                }
            }
            return added.Contains(type);
        }

        /// <summary>The instance of a game script that a field of a script on go is wired to: in a prefab, the prefab's own;
        /// in the scene, the scene's.</summary>
        private static Object Existing(GameObject go, Type type) => go.asset
            ? go.transform.root.gameObject.GetComponentsInChildren<Component>(true).FirstOrDefault(type.IsInstanceOfType)
            : Engine.FindObjects(type).FirstOrDefault();

        internal static void Wire(MonoBehaviour mb)
        {
            GameObject go = mb.gameObject;
            for (Type t = mb.GetType(); t != null && Engine.IsGameType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !typeof(Object).IsAssignableFrom(ft)) continue;
                    if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
                    if (ft.IsAbstract || (Object)f.GetValue(mb) != null) continue;
                    if (mb.destroyed || go.destroyed) return;
                    object value;
                    if (Engine.IsGameType(ft) && Existing(go, ft) is Object existing) value = existing;
                    else
                    {
                        Transform child = go.transform.Find(f.Name);
                        if (child == null) continue;
                        value = ft == typeof(GameObject) ? child.gameObject : ft == typeof(Transform) ? child : (object)child.gameObject.GetComponent(ft);
                    }
                    f.SetValue(mb, value);
                }
            }
        }
    }
}
