using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using Data;
using Example;
using GoogleServices;
using GoogleServices.FirebaseAuthentication;
using UnityEngine;
using VoxelEditor;
using Xunit;
using Object = UnityEngine.Object;

// the engine stand-in is single-threaded with global state: one test at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test in its own temporary folder, with the engine, the configuration and the undo stack fresh,
    // and the scenes the example builds, driven through its command runner.
    public abstract class GameTest : IDisposable
    {
        /// <summary>
        /// one emulator for the whole run, shared by every test
        /// </summary>
        private static FirebaseEmulator.Emulator server;

        protected readonly string Dir;
        protected readonly StringWriter Output = new StringWriter();
        protected readonly Runner Runner;

        protected GameTest()
        {
            Dir = Directory.CreateTempSubdirectory("voxel-test").FullName;
            Environment.SetEnvironmentVariable("HOME", Dir); // Screenshot writes under the user's pictures
            Directory.CreateDirectory(Dir + "/Pictures");
            // the player's paths point into the test folder before Restart, so the configuration
            // is read from there
            Player.Reset();
            Player.SetDataPaths(Dir + "/data", Dir + "/app");
            Player.SetScreen(1920, 1080);
            Restart();
            // the tools keep their undo stack in a static field; clearing it keeps one test from
            // undoing another's actions
            SetStatic(typeof(VoxelEditor.JALLELIXTools.VoxelTool), "actionManager", null);
            Authentication.CurrentUser = null;
            Scenes.Register();
            Runner = new Runner(Output);
            // starts the server before any scene can reach the backend
            _ = Server;
        }

        // the server stand-in, started once on a free port of this machine
        protected static FirebaseEmulator.Emulator Server
        {
            get
            {
                if (server == null)
                {
                    // auth and functions share one port
                    var port = FirebaseEmulator.Emulator.FreePort();
                    server = new FirebaseEmulator.Emulator(port, port);
                    server.Start();
                    // every backend call of the run goes to this emulator
                    FirebaseSettings.EmulatorAuthUrl = server.AuthUrl;
                    FirebaseSettings.EmulatorFunctionsUrl = server.FunctionsUrl;
                }
                return server;
            }
        }

        // forgets the configuration, as a new start of the game does: settings and flags are read from disk again
        protected static void Restart() => SetStatic(typeof(Configuration), "instance", null);

        /// <summary>
        /// GetField returns null for a missing or renamed field, and SetValue then throws
        /// </summary>
        private static void SetStatic(Type type, string name, object value) =>
            type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

        // loads the scene as the player's first one; returns what the example printed
        protected string Load(string scene)
        {
            Runner.Start(scene);
            return Take();
        }

        // runs the example's commands; returns what it printed
        protected string Do(params string[] commands)
        {
            foreach (var c in commands) Runner.Run(c);
            return Take();
        }

        private string Take()
        {
            var s = Output.ToString();
            // clearing after reading makes each Load or Do return only its own output
            Output.GetStringBuilder().Clear();
            return s;
        }

        protected static string T(string key) => Util.I18N.Instance.GetString(key);

        protected static T Find<T>(string name) => Scenes.Find(name).GetComponent<T>();

        protected static VoxelGrid Grid => Object.FindObjectOfType<VoxelGridController>().Grid;

        // a pointer click on the face of a voxel, through the mouse and the input provider
        protected string ClickFace(Vector3Int voxel, Vector3 normal)
        {
            // the point lies on the face, half a scaled voxel from the centre along the normal
            var world = VoxelEditor.Util.VoxelUtil.VoxelPositionToUnityPosition(voxel)
                        + normal * (0.5f * Configuration.Instance.Settings.VoxelScale);
            var p = Camera.main.WorldToScreenPoint(world);
            // InvariantCulture keeps a decimal point in the coordinates under any locale
            return Do(string.Format(CultureInfo.InvariantCulture, "point {0} {1}", p.x, p.y));
        }

        // a user signed up and verified on the server stand-in
        protected static string NewVerifiedUser(string password = "secret1")
        {
            var email = Guid.NewGuid().ToString("N") + "@example.com";
            var response = Authentication.SignUp(email, password);
            Authentication.SendConfirmMail(response.idToken);
            Verify();
            return email;
        }

        // opens the newest verification link the server stand-in printed
        protected static void Verify()
        {
            using var http = new System.Net.Http.HttpClient();
            // [^1] is the newest link; with none printed it throws
            http.GetStringAsync(Server.VerificationLinks[^1]).Wait();
        }

        public void Dispose()
        {
            Runner.Dispose();
            Player.Reset();
            try
            {
                // a folder that cannot be deleted is left behind rather than failing the test
                Directory.Delete(Dir, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
