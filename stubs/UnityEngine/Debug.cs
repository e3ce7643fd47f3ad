// Stand-in for UnityEngine.Debug: the log goes to standard output; a release player, so isDebugBuild is false.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { Console.WriteLine(Text(message)); }

        public static void LogWarning(object message) { Console.WriteLine("Warning: " + Text(message)); }

        /// <summary>
        /// The context is dropped; Unity links the message to that object in the editor console.
        /// </summary>
        public static void LogWarning(object message, Object context) { LogWarning(message); }

        public static void LogError(object message) { Console.WriteLine("Error: " + Text(message)); }

        public static void LogException(Exception exception)
        {
            StandIn.Engine.ExceptionsLogged++;
            Console.WriteLine(exception);
        }

        public static void ClearDeveloperConsole() { }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }
    }
}
