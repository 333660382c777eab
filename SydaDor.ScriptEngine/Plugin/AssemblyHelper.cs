using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace SydaDor.Plugin
{
    /// <summary>
    /// Plug-in loader: finds the concrete public classes implementing a contract in the loaded
    /// assemblies and in the dlls of the program folder and its Plugins folder.
    /// </summary>
    public class AssemblyHelper
    {
        private static readonly Lazy<AssemblyHelper> instance = new Lazy<AssemblyHelper>(() => new AssemblyHelper());

        public static AssemblyHelper Instance => instance.Value;

        private readonly object locker = new object();

        private AssemblyHelper()
        {
        }

        /// <summary>
        /// Types implementing T that can be created with a parameterless constructor, keyed by full name.
        /// </summary>
        public Dictionary<string, Type> Load<T>()
        {
            lock (locker)
            {
                LoadFolder(AppDomain.CurrentDomain.BaseDirectory);
                LoadFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"));
            }
            var contract = typeof(T);
            var result = new Dictionary<string, Type>();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || !(asm == contract.Assembly || asm.GetReferencedAssemblies().Any(p => p.FullName == contract.Assembly.FullName)))
                {
                    continue;
                }
                foreach (var type in GetTypes(asm))
                {
                    if (type != null && type.IsClass && type.IsPublic && !type.IsAbstract && contract.IsAssignableFrom(type)
                        && type.GetConstructor(Type.EmptyTypes) != null && !result.ContainsKey(type.FullName))
                    {
                        result.Add(type.FullName, type);
                    }
                }
            }
            return result;
        }

        private static IEnumerable<Type> GetTypes(Assembly asm)
        {
            try
            {
                return asm.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(p => p != null);
            }
        }

        /// <summary>
        /// Loads the dlls of a folder that are not loaded yet (by assembly name); files that are no
        /// .NET assembly are skipped.
        /// </summary>
        private static void LoadFolder(string dir)
        {
            if (!Directory.Exists(dir))
            {
                return;
            }
            var loaded = new HashSet<string>(AppDomain.CurrentDomain.GetAssemblies().Select(p => p.GetName().Name), StringComparer.OrdinalIgnoreCase);
            foreach (var file in Directory.GetFiles(dir, "*.dll"))
            {
                try
                {
                    var name = AssemblyName.GetAssemblyName(file);
                    if (loaded.Add(name.Name))
                    {
                        Assembly.LoadFrom(file);
                    }
                }
                catch (BadImageFormatException)
                {
                }
                catch (FileLoadException)
                {
                }
            }
        }
    }
}
