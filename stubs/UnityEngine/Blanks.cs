// Stand-in for the Unity engine: the inspector's part for blank objects (DESIGN "Blank objects"). A game script added to a
// blank object gets its null public GameObject, Transform and component fields wired to blank children named after the field.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Blanks
    {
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
                    if (Engine.IsGameType(ft) && Engine.FindObjects(ft).FirstOrDefault() is Object existing) value = existing;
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
