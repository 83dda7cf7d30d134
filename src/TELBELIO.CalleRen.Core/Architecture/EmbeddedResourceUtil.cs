using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using TELBELIO.CalleRen.Core.Architecture.Logs;

namespace TELBELIO.CalleRen.Core.Architecture
{
    /// <summary>
    /// 嵌入资源工具
    /// Reads resources embedded in the entry assembly, and extracts and loads native DLLs from
    /// a folder of this application under the temp directory.
    /// </summary>
    public static class EmbeddedResourceUtil
    {
        private static string ExtractFolder =>
            Path.Combine(Path.GetTempPath(), Assembly.GetEntryAssembly()?.GetName().Name ?? "TELBELIO.CalleRen");

        /// <summary>
        /// 读取入口程序集中的嵌入资源
        /// </summary>
        /// <param name="resourcePath">资源的逻辑名，如 "/Assets/RefDlls/JL_upgradeUtility_x86.dll"</param>
        /// <param name="throwIfMissing">true: a missing resource throws | false: it is logged and null is returned</param>
        public static byte[] LoadBytesFromResource(string resourcePath, bool throwIfMissing)
        {
            using var stream = Assembly.GetEntryAssembly()?.GetManifestResourceStream(resourcePath);
            if (stream == null)
            {
                if (throwIfMissing)
                    throw new FileNotFoundException("Embedded resource not found", resourcePath);
                Logger.Error($"Embedded resource not found: {resourcePath}");
                return null;
            }

            using var memory = new MemoryStream();
            stream.CopyTo(memory);
            return memory.ToArray();
        }

        /// <summary>
        /// 释放 DLL 到临时目录。A null or failed write is logged and skipped.
        /// </summary>
        public static void ExtractEmbeddedDlls(string dllName, byte[] bytes)
        {
            if (bytes == null)
                return;

            try
            {
                Directory.CreateDirectory(ExtractFolder);
                File.WriteAllBytes(Path.Combine(ExtractFolder, dllName), bytes);
            }
            catch (Exception ex)
            {
                Logger.Error($"Extract {dllName} failed: {ex}");
            }
        }

        /// <summary>
        /// 从临时目录加载 DLL。A failed load is logged and gives false.
        /// </summary>
        public static bool LoadDll(string dllName)
        {
            try
            {
                NativeLibrary.Load(Path.Combine(ExtractFolder, dllName));
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error($"Load {dllName} failed: {ex.Message}");
                return false;
            }
        }
    }
}
