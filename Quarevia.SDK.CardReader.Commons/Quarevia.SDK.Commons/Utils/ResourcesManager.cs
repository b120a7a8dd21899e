using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Quarevia.SDK.Commons.Utils
{
    /// <summary>
    /// Access to the resources embedded in the calling assembly
    /// </summary>
    public static class ResourcesManager
    {
        /// <summary>
        /// Read an embedded resource of the calling assembly
        /// </summary>
        /// <param name="name">Name of the resource relative to the assembly (ex: ReaderData.Images.reader.png)</param>
        /// <returns>Content of the resource, null if not found</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static byte[] GetResources(string name)
        {
            // NoInlining keeps GetCallingAssembly on the real caller. If the method were inlined,
            // it could return the caller's caller.
            var assembly = Assembly.GetCallingAssembly();
            var names = assembly.GetManifestResourceNames();
            for (var i = 0; i < names.Length; i++)
            {
                // Matches either the exact name or a name ending in "." + name, and the first
                // match in manifest order wins. For example, "reader.png" matches
                // "X.ReaderData.Images.reader.png".
                if (names[i] != name && !names[i].EndsWith("." + name))
                    continue;
                using (var stream = assembly.GetManifestResourceStream(names[i]))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
            // null is returned when no resource name matches.
            return null;
        }
    }
}
