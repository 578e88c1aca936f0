// Stand-in for Unity's Debug, Time and UnityException (the engine is not on this machine).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Player.Log(message?.ToString());
        public static void LogError(object message) => Player.Log("Error: " + message);
        public static void LogException(Exception exception) => Player.Log("Error: " + exception.GetType().Name + ": " + exception.Message);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Player.DeltaTime;
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
