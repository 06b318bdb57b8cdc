/*
 * Loads dependency assemblies from deflate-compressed resources embedded in the executing assembly
 * when the runtime fails to find them. Attach registers ResolveAssembly on
 * AppDomain.AssemblyResolve once. Each request is answered from an already loaded assembly with
 * the same name and culture, or else from the resource table filled in the static constructor,
 * together with symbols where they exist. Names that resolve to nothing are cached, so later
 * requests for them return null at once.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Threading;

namespace Costura
{
    [ExcludeFromCodeCoverage]
    internal static class AssemblyLoader
    {
        /// <summary>
        /// Guards nullCache, since AssemblyResolve may fire on several threads at once.
        /// </summary>
        private static object nullCacheLock = new object();
        private static Dictionary<string, bool> nullCache = new Dictionary<string, bool>();

        /// <summary>
        /// Keys are lowercase simple names, prefixed with the culture for satellites, and values
        /// are manifest resource names; only google.protobuf has a symbol entry.
        /// </summary>
        private static Dictionary<string, string> assemblyNames = new Dictionary<string, string>();
        private static Dictionary<string, string> symbolNames = new Dictionary<string, string>();

        static AssemblyLoader()
        {
            assemblyNames.Add("applicationupdater", "costura.applicationupdater.dll.compressed");
            assemblyNames.Add("bouncycastle.crypto", "costura.bouncycastle.crypto.dll.compressed");
            assemblyNames.Add("costura", "costura.costura.dll.compressed");
            assemblyNames.Add("entityframework", "costura.entityframework.dll.compressed");
            assemblyNames.Add("entityframework.sqlserver", "costura.entityframework.sqlserver.dll.compressed");
            assemblyNames.Add("google.protobuf", "costura.google.protobuf.dll.compressed");
            symbolNames.Add("google.protobuf", "costura.google.protobuf.pdb.compressed");
            assemblyNames.Add("ionic.zip", "costura.ionic.zip.dll.compressed");
            assemblyNames.Add("k4os.compression.lz4", "costura.k4os.compression.lz4.dll.compressed");
            assemblyNames.Add("k4os.compression.lz4.streams", "costura.k4os.compression.lz4.streams.dll.compressed");
            assemblyNames.Add("k4os.hash.xxhash", "costura.k4os.hash.xxhash.dll.compressed");
            assemblyNames.Add("mysql.data", "costura.mysql.data.dll.compressed");
            assemblyNames.Add("newtonsoft.json", "costura.newtonsoft.json.dll.compressed");
            assemblyNames.Add("system.buffers", "costura.system.buffers.dll.compressed");
            assemblyNames.Add("system.memory", "costura.system.memory.dll.compressed");
            assemblyNames.Add("system.runtime.compilerservices.unsafe", "costura.system.runtime.compilerservices.unsafe.dll.compressed");
            assemblyNames.Add("ubiety.dns.core", "costura.ubiety.dns.core.dll.compressed");
            assemblyNames.Add("zstandard.net", "costura.zstandard.net.dll.compressed");
        }

        /// <summary>
        /// A null culture maps to the same empty string as the invariant culture, so the two
        /// compare equal.
        /// </summary>
        private static string CultureToString(CultureInfo culture)
        {
            if (culture == null)
            {
                return "";
            }
            return culture.Name;
        }

        /// <summary>
        /// Matches by name and culture only, ignoring version and public key, and returns the first
        /// hit or null.
        /// </summary>
        private static Assembly ReadExistingAssembly(AssemblyName name)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();

            foreach (var assembly in assemblies)
            {
                var assemblyName = assembly.GetName();

                if (string.Equals(assemblyName.Name, name.Name, StringComparison.InvariantCultureIgnoreCase) &&
                    string.Equals(CultureToString(assemblyName.CultureInfo), CultureToString(name.CultureInfo), StringComparison.InvariantCultureIgnoreCase))
                {
                    return assembly;
                }
            }

            return default(Assembly);
        }

        /// <summary>
        /// Copies in 81920-byte chunks until Read returns 0.
        /// </summary>
        private static void CopyTo(Stream source, Stream destination)
        {
            var buffer = new byte[81920];
            int read;

            while ((read = source.Read(buffer, 0, buffer.Length)) != 0)
            {
                destination.Write(buffer, 0, read);
            }
        }

        /// <summary>
        /// A .compressed resource is inflated fully into a MemoryStream rewound to 0, so the result
        /// stays readable after the resource and deflate streams are disposed.
        /// </summary>
        private static Stream LoadStream(string fullName)
        {
            var currentAssembly = Assembly.GetExecutingAssembly();

            if (fullName.EndsWith(".compressed"))
            {
                using (var compressedStream = currentAssembly.GetManifestResourceStream(fullName))
                using (var deflateStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
                {
                    var memoryStream = new MemoryStream();
                    CopyTo(deflateStream, memoryStream);
                    memoryStream.Position = 0;

                    return memoryStream;
                }
            }

            return currentAssembly.GetManifestResourceStream(fullName);
        }

        /// <summary>
        /// Returns null when the name has no entry, and callers treat that as not found.
        /// </summary>
        private static Stream LoadStream(Dictionary<string, string> resourceNames, string name)
        {
            if (resourceNames.TryGetValue(name, out var resourceName))
            {
                return LoadStream(resourceName);
            }

            return null;
        }

        private static byte[] ReadStream(Stream stream)
        {
            // The buffer is sized to the whole stream length.
            var buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return buffer;
        }

        /// <summary>
        /// Example: Newtonsoft.Json with no culture looks up newtonsoft.json, which maps to
        /// costura.newtonsoft.json.dll.compressed. The same name in culture de would look up
        /// de.newtonsoft.json, which the table lacks, so the result is null.
        /// </summary>
        private static Assembly ReadFromEmbeddedResources(Dictionary<string, string> assemblyNames, Dictionary<string, string> symbolNames, AssemblyName requestedAssemblyName)
        {
            var assemblyName = requestedAssemblyName.Name.ToLowerInvariant();
            if (requestedAssemblyName.CultureInfo != null && !string.IsNullOrEmpty(requestedAssemblyName.CultureInfo.Name))
            {
                assemblyName = requestedAssemblyName.CultureInfo.Name + "." + assemblyName;
            }

            byte[] assemblyData;
            using (var stream = LoadStream(assemblyNames, assemblyName))
            {
                if (stream == null)
                {
                    return null;
                }

                assemblyData = ReadStream(stream);
            }

            // Symbols are optional; without them, the assembly bytes are loaded alone.
            using (var stream = LoadStream(symbolNames, assemblyName))
            {
                if (stream != null)
                {
                    var symbolData = ReadStream(stream);
                    return Assembly.Load(assemblyData, symbolData);
                }
            }

            return Assembly.Load(assemblyData);
        }

        public static Assembly ResolveAssembly(object sender, ResolveEventArgs e)
        {
            lock (nullCacheLock)
            {
                if (nullCache.ContainsKey(e.Name))
                {
                    return null;
                }
            }

            var requestedAssemblyName = new AssemblyName(e.Name);

            // An assembly already loaded in the domain is returned, so no second copy is loaded
            // from the resources.
            var existingAssembly = ReadExistingAssembly(requestedAssemblyName);
            if (existingAssembly != null)
            {
                return existingAssembly;
            }

            var assembly = ReadFromEmbeddedResources(assemblyNames, symbolNames, requestedAssemblyName);
            if (assembly == null)
            {
                lock (nullCacheLock)
                {
                    // The name is cached as failed even when the retargetable fallback below
                    // succeeds.
                    nullCache[e.Name] = true;
                }

                if ((requestedAssemblyName.Flags & AssemblyNameFlags.Retargetable) != 0)
                {
                    // This is needed to load retargetable assemblies
                    assembly = Assembly.Load(requestedAssemblyName);
                }
            }

            return assembly;
        }

        /// <summary>
        /// 0 until the first Attach, then 1.
        /// </summary>
        private static int isAttached;

        public static void Attach()
        {
            // Exchange returns the old value, so only the first caller adds the handler, even when
            // calls race.
            if (Interlocked.Exchange(ref isAttached, 1) == 1)
            {
                return;
            }

            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;
        }
    }
}
