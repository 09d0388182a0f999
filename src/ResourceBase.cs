using System;
using System.Reflection;
using System.Resources;

namespace lorrevia.com.Bridge.Common
{
    /// <summary>Base of a message resource class; its .resx has the class's full name</summary>
    public abstract class ResourceBase
    {
        /// <summary>Assembly of the resource class</summary>
        public string ResourceAssemblyName { get { return this.GetType().Assembly.GetName().Name; } }
        /// <summary>Namespace of the resource class</summary>
        public string ResourceNameSpace { get { return this.GetType().Namespace; } }
        /// <summary>Name of the resource class</summary>
        public string ResourceName { get { return this.GetType().Name; } }

        /// <summary>Key of a message code</summary>
        public static string GetMessageKey(int inMessageCD) { return "M" + inMessageCD.ToString("0000"); }

        /// <summary>Message of a key, with {0}, {1} ... filled by the values</summary>
        /// <returns>false: the resource or the key is missing</returns>
        public static bool GetMessage_Static(out string outMessage, Assembly inAssembly, string inBaseName, string inKey, string[] inValues)
        {
            outMessage = null;
            string aFormat;
            try { aFormat = new ResourceManager(inBaseName, inAssembly).GetString(inKey); }
            catch (MissingManifestResourceException) { return false; }
            if (aFormat == null) { return false; }

            outMessage = string.Format(aFormat, inValues);
            return true;
        }
    }
}
