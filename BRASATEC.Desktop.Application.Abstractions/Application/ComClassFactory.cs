using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace BRASATEC.Desktop.Application.Abstractions
{
    /// <summary>Finds the managed class that serves a COM class id (COM activation is not available on Mono).</summary>
    public static class ComClassFactory
    {
        /// <summary>
        /// The class carrying [Guid(clsid)], searched in the loaded assemblies, then in the *.dll/*.exe files of the
        /// application folder; null when none does.
        /// </summary>
        public static Type GetTypeFromCLSID(Guid clsid)
        {
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => Find(a, clsid)).FirstOrDefault(t => t != null);
            if (type != null)
                return type;

            var loaded = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && a.Location != "").Select(a => a.Location).ToList();
            var folder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (var file in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")))
            {
                if (loaded.Any(l => string.Equals(Path.GetFullPath(l), Path.GetFullPath(file), StringComparison.OrdinalIgnoreCase)))
                    continue;
                Assembly assembly;
                try
                {
                    assembly = Assembly.LoadFrom(file);
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                if ((type = Find(assembly, clsid)) != null)
                    return type;
            }
            return null;
        }

        private static Type Find(Assembly assembly, Guid clsid)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            return types.FirstOrDefault(t => t.IsClass && !t.IsAbstract && !t.IsImport
                && t.GetCustomAttribute<GuidAttribute>() is GuidAttribute g && new Guid(g.Value) == clsid);
        }
    }
}
