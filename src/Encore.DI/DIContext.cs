using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Encore.DI
{
    /// <summary>
    /// Gives the objects defined in objects.xml beside the assembly.
    /// </summary>
    public static class DIContext
    {
        private static readonly object syncRoot = new object();
        private static readonly Dictionary<string, object> instances = new Dictionary<string, object>();
        private static Dictionary<string, Type> definitions;

        /// <summary>
        /// Gets the one shared instance of the object defined under the id.
        /// </summary>
        /// <param name="name">The object id.</param>
        /// <returns>The object.</returns>
        public static object GetObject(string name)
        {
            lock (syncRoot)
            {
                object instance;
                if (!instances.TryGetValue(name, out instance))
                {
                    instance = Activator.CreateInstance(GetDefinition(name));
                    instances.Add(name, instance);
                }
                return instance;
            }
        }

        /// <summary>
        /// Builds a new instance of the object defined under the id.
        /// </summary>
        /// <param name="name">The object id.</param>
        /// <param name="arguments">The constructor arguments.</param>
        /// <returns>The object.</returns>
        public static object GetObject(string name, params object[] arguments)
        {
            return Activator.CreateInstance(GetDefinition(name), arguments);
        }

        private static Type GetDefinition(string name)
        {
            lock (syncRoot)
            {
                if (definitions == null)
                {
                    string path = Path.Combine(Path.GetDirectoryName(typeof(DIContext).Assembly.Location), "objects.xml");
                    definitions = new Dictionary<string, Type>();
                    foreach (XElement definition in XDocument.Load(path).Root.Elements("object"))
                    {
                        definitions.Add((string)definition.Attribute("id"), Type.GetType((string)definition.Attribute("type"), true));
                    }
                }

                Type type;
                if (!definitions.TryGetValue(name, out type))
                {
                    throw new InvalidOperationException("No object is defined under the id '" + name + "'.");
                }
                return type;
            }
        }
    }
}
