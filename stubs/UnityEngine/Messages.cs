// Stand-in for the Unity engine: calls script methods by name through reflection (private ones too), as the engine's messages do.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Dictionary<(Type, string), List<MethodInfo>> cache = new Dictionary<(Type, string), List<MethodInfo>>();

        /// <summary>The methods of this name declared on the script's class and its bases below MonoBehaviour, most derived first.</summary>
        private static List<MethodInfo> Find(Type type, string name)
        {
            lock (cache)
            {
                if (cache.TryGetValue((type, name), out var found)) return found;
                found = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(Flags))
                        if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) found.Add(m);
                cache[(type, name)] = found;
                return found;
            }
        }

        internal static bool Has(MonoBehaviour mb, string name) => Find(mb.GetType(), name).Count > 0;

        /// <summary>
        /// Calls the method with the argument when it takes one, without it when it takes none; a missing
        /// method is quietly skipped. An exception is logged, as the engine does, and the caller goes on.
        /// </summary>
        internal static object Call(MonoBehaviour mb, string name, object arg, bool quiet)
        {
            List<MethodInfo> methods = Find(mb.GetType(), name);
            MethodInfo method = null;
            foreach (MethodInfo m in methods)
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))
                {
                    method = m;
                    break;
                }
                if (ps.Length == 0 && method == null) method = m;
            }
            if (method == null)
            {
                if (!quiet) Debug.Log($"Trying to call method {mb.GetType().Name}.{name}, which could not be found.");
                return null;
            }
            try
            {
                return method.Invoke(mb, method.GetParameters().Length == 1 ? new[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }
    }
}
