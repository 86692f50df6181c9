// Stand-in for SharpDevelop's ICSharpCode.Core (no registry serves it): only what the formulas call.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace ICSharpCode.Core
{
    /// <summary>
    /// Strings from the string resources that the host registered.
    /// </summary>
    public static class ResourceService
    {
        static readonly List<ResourceManager> managers = new List<ResourceManager>();

        /// <summary>
        /// Registers a plug-in's string resources: the embedded resource baseResourceName of assembly.
        /// </summary>
        public static void RegisterStrings(string baseResourceName, Assembly assembly)
        {
            lock (managers)
            {
                managers.Add(new ResourceManager(baseResourceName, assembly));
            }
        }

        /// <summary>
        /// The string of that name; a name that no registered resource holds is an error.
        /// </summary>
        public static string GetString(string name)
        {
            lock (managers)
            {
                foreach (ResourceManager manager in managers)
                {
                    string value = manager.GetString(name);
                    if (value != null) return value;
                }
            }
            throw new MissingManifestResourceException("Resource not found: " + name);
        }
    }
}
