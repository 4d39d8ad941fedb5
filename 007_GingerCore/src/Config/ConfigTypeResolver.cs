/*
 * Resolves type names stored in the configuration into Type objects and caches each success under
 * the trimmed name. Find tries Type.GetType first. It then searches every loaded assembly for the
 * name with its assembly part removed. Last, it loads candidate assemblies through LoadAssembly:
 * the named assembly, then the first dotted segment of the type name. LoadAssembly tries
 * Assembly.Load and then a .dll or .exe file in the application base folder. Every failure ends in
 * null, not an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace GingerCore.Config
{
    /// <summary>
    /// Finds a type by the name the configuration stores. A name that no loaded assembly knows
    /// is looked for in the assembly named by the assembly part of an assembly-qualified name or,
    /// failing that, by the first segment of the type name ("DataConnectorFile.DataConnectorLite"
    /// loads DataConnectorFile), from the load context or the program folder.
    /// </summary>
    internal static class ConfigTypeResolver
    {
        /// <summary>
        /// Shared by all callers, so each read and write locks it. Misses are never stored, so an
        /// unknown name is searched again on every call.
        /// </summary>
        private static readonly Dictionary<string, Type> _cache = new Dictionary<string, Type>();

        public static Type Resolve(string typeName)
        {
            if (string.IsNullOrWhiteSpace(typeName))
            {
                return null;
            }
            typeName = typeName.Trim();
            lock (_cache)
            {
                if (_cache.TryGetValue(typeName, out Type cached))
                {
                    return cached;
                }
            }

            // The search runs outside the lock, so two threads can resolve the same name at once;
            // the later write simply overwrites the earlier one.
            Type result = Find(typeName);
            if (result != null)
            {
                lock (_cache)
                {
                    _cache[typeName] = result;
                }
            }
            return result;
        }

        private static Type Find(string typeName)
        {
            Type type = GetTypeSafe(typeName);
            if (type != null)
            {
                return type;
            }

            string shortName = typeName;
            string assemblyName = null;
            // For "A.B, Lib, Culture=neutral" shortName becomes "A.B" and assemblyName becomes
            // "Lib", since only the text up to the next comma is kept; a leading comma (index 0)
            // leaves the whole text as the short name.
            int comma = typeName.IndexOf(',');
            if (comma > 0)
            {
                shortName = typeName.Substring(0, comma).Trim();
                assemblyName = typeName.Substring(comma + 1).Trim();
                int nextComma = assemblyName.IndexOf(',');
                if (nextComma > 0)
                {
                    assemblyName = assemblyName.Substring(0, nextComma).Trim();
                }
            }

            // Type.GetType with a bare name looks only in the calling assembly and the core
            // library, so the other loaded assemblies are searched by hand.
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(shortName, false);
                if (type != null)
                {
                    return type;
                }
            }

            List<string> candidates = new List<string>();
            if (!string.IsNullOrEmpty(assemblyName))
            {
                candidates.Add(assemblyName);
            }
            // "DataConnectorFile.DataConnectorLite" adds "DataConnectorFile"; a name with no dot
            // adds no candidate.
            int dot = shortName.IndexOf('.');
            if (dot > 0)
            {
                candidates.Add(shortName.Substring(0, dot));
            }

            foreach (string candidate in candidates)
            {
                Assembly assembly = LoadAssembly(candidate);
                if (assembly != null)
                {
                    type = assembly.GetType(shortName, false);
                    if (type != null)
                    {
                        return type;
                    }
                }
            }
            return null;
        }

        private static Type GetTypeSafe(string typeName)
        {
            try
            {
                // Type.GetType can still throw for malformed names or load errors even with
                // throwOnError false.
                return Type.GetType(typeName, false);
            }
            catch
            {
                return null;
            }
        }

        public static Assembly LoadAssembly(string assemblyName)
        {
            try
            {
                // A failed load by name is ignored and falls through to the file lookup.
                return Assembly.Load(assemblyName);
            }
            catch
            {
            }
            // A .dll is preferred; the .exe is tried only when no .dll of that name exists.
            string fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyName + ".dll");
            if (!File.Exists(fileName))
            {
                fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, assemblyName + ".exe");
            }
            if (File.Exists(fileName))
            {
                try
                {
                    return Assembly.LoadFrom(fileName);
                }
                catch
                {
                }
            }
            return null;
        }
    }
}
