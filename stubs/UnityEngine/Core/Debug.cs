// Stand-in for UnityEngine.Debug (Unity engine): log lines "log: ", "warn: ", "error: " on Host.Output.
using System;

namespace UnityEngine
{
    public class Debug
    {
        static void Write(string prefix, object message) => Host.Output.WriteLine(prefix + (message == null ? "Null" : message.ToString()));

        public static void Log(object message) => Write("log: ", message);

        public static void LogWarning(object message) => Write("warn: ", message);

        public static void LogError(object message) => Write("error: ", message);

        // "error: Type: message" and the stack (without the reflection frames), as Unity logs an exception.
        public static void LogException(Exception exception)
        {
            Write("error: ", exception.GetType().Name + ": " + exception.Message);
            foreach (var line in (exception.StackTrace ?? "").Split('\n'))
            {
                if (line.Trim().Length > 0 && !line.Contains(" System.Reflection."))
                {
                    Host.Output.WriteLine(line.TrimEnd());
                }
            }
        }
    }
}
