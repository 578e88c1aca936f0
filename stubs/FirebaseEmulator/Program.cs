// Stand-in for Firebase Authentication and the game's backend functions: the console start of the emulator.
using System;
using System.Threading;

namespace FirebaseEmulator
{
    public static class Program
    {
        // FirebaseEmulator [--auth-port 9099] [--functions-port 5001]; runs until killed.
        public static void Main(string[] args)
        {
            int authPort = 9099, functionsPort = 5001;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--auth-port") authPort = int.Parse(args[i + 1]);
                else if (args[i] == "--functions-port") functionsPort = int.Parse(args[i + 1]);
            }

            using var emulator = new Emulator(authPort, functionsPort);
            emulator.Start();
            Console.WriteLine("listening on " + emulator.AuthUrl + " (authentication) and " + emulator.FunctionsUrl + " (functions)");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
