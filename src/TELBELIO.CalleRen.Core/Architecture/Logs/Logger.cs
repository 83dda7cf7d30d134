using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace TELBELIO.CalleRen.Core.Architecture.Logs
{
    /// <summary>
    /// 日志记录器
    /// Each call appends one line (time, level, calling member, message) to LogFilePath. Device
    /// data arrives on pool threads, so writes are serialized by one lock.
    /// </summary>
    public static class Logger
    {
        private static readonly object locker = new object();

        /// <summary>
        /// 日志文件路径。为空时写到控制台。
        /// </summary>
        public static string LogFilePath { get; set; }

        public static void Debug(object message = null, [CallerMemberName] string caller = "") => Write("DEBUG", message, caller);

        public static void Info(object message = null, [CallerMemberName] string caller = "") => Write("INFO", message, caller);

        public static void Error(object message = null, [CallerMemberName] string caller = "") => Write("ERROR", message, caller);

        private static void Write(string level, object message, string caller)
        {
            var line = $"{DateTime.Now:yyyy-MM-dd HH:mm:ss.fff} [{level}] {caller}: {message}";
            lock (locker)
            {
                if (string.IsNullOrEmpty(LogFilePath))
                {
                    Console.WriteLine(line);
                    return;
                }

                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(LogFilePath)));
                File.AppendAllText(LogFilePath, line + Environment.NewLine);
            }
        }
    }
}
