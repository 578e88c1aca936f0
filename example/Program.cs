// The player's part (Unity's, here): loads the start scene, runs the frames and hands in the player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Serilog;
using Serilog.Core;
using Serilog.Events;
using TMPro;
using UI.Dialogs;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

namespace Example
{
    public static class Program
    {
        // the first scene: StartMenuV3, or the one named (the scenes behind the log in are started directly)
        public static void Main(string[] args)
        {
            Scenes.Register();
            using var runner = new Runner(Console.Out);
            runner.Start(args.Length > 0 ? args[0] : "StartMenuV3");
            string line;
            while ((line = Console.ReadLine()) != null && runner.Run(line))
            {
            }
        }
    }

    // One command a line: click <object>, type <input field> <text>, point <x> <y>, wait <seconds>,
    // menu <object> <item> (a [ContextMenu] item, as Unity's inspector runs it), quit.
    // After each: the log lines and URLs opened, a scene change, the dialogs that opened.
    public class Runner : ILogEventSink, IDisposable
    {
        readonly TextWriter output;
        readonly List<string> lines = new List<string>();
        readonly HashSet<int> dialogs = new HashSet<int>();
        string scene;

        public Runner(TextWriter output)
        {
            this.output = output;
            Player.LogMessage += Add;
            Player.UrlOpened += Url;
            Log.Logger = new LoggerConfiguration().MinimumLevel.Debug().WriteTo.Sink(this).CreateLogger();
        }

        public void Start(string firstScene)
        {
            Player.LoadScene(firstScene);
            Report();
        }

        // false when the player quits
        public bool Run(string line)
        {
            var p = line.Trim().Split(' ', 3);
            try
            {
                switch (p[0])
                {
                    case "click":
                        var go = Target(p[1]);
                        if (go)
                        {
                            EventSystem.current.Click(go);
                            Player.RunFrame();
                        }
                        break;
                    case "type":
                        var field = Target(p[1])?.GetComponent<TMP_InputField>();
                        if (field)
                        {
                            EventSystem.current.Click(field.gameObject);
                            field.text = p.Length > 2 ? p[2] : "";
                            Player.RunFrame();
                        }
                        break;
                    case "point":
                        var at = new Vector2(Number(p[1]), Number(p[2]));
                        Player.SetMouse(at, true);
                        Player.RunFrame();
                        Player.SetMouse(at, false);
                        Player.RunFrame();
                        break;
                    case "wait":
                        Player.RunSeconds(Number(p[1]));
                        break;
                    case "menu":
                        var owner = Target(p[1]);
                        if (owner) Menu(owner, p.Length > 2 ? p[2] : "");
                        break;
                    case "quit":
                        return false;
                    case "":
                        return true;
                    default:
                        Add("unknown command: " + line);
                        break;
                }
            }
            // a command without all its arguments
            catch (IndexOutOfRangeException)
            {
                Add("missing argument: " + line);
            }
            Report();
            return !Player.QuitRequested;
        }

        static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

        // Unity's inspector: the method marked [ContextMenu(item)] on a component of the object
        void Menu(GameObject go, string item)
        {
            foreach (var c in go.GetComponents<MonoBehaviour>())
            foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (m.GetCustomAttribute<ContextMenu>()?.menuItem == item)
                {
                    try { m.Invoke(c, null); }
                    catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
                    return;
                }
            Add("no menu item " + item);
        }

        GameObject Target(string name)
        {
            var go = Scenes.Find(name);
            if (!go) Add("no object " + name);
            return go;
        }

        void Report()
        {
            // a new scene is seen after its first frame (its Starts)
            while (Player.SceneName != scene)
            {
                lines.Add("scene: " + (scene = Player.SceneName));
                Player.RunFrame();
            }
            foreach (var d in Object.FindObjectsOfType<DialogCanvas>())
                if (dialogs.Add(d.GetInstanceID()))
                    lines.Add("dialog: " + Scenes.Get<TMP_Text>(d, "title").text + " | " + Scenes.Get<TMP_Text>(d, "text").text);
            foreach (var l in lines) output.WriteLine(l);
            lines.Clear();
            output.Flush();
        }

        void Add(string line) => lines.Add("log: " + line);

        void Url(string url) => lines.Add("url: " + url);

        // Serilog's lines join Unity's
        public void Emit(LogEvent e) => Add((e.Level < LogEventLevel.Warning ? "" : e.Level + ": ")
            + e.RenderMessage(CultureInfo.InvariantCulture) + (e.Exception == null ? "" : " (" + e.Exception.Message + ")"));

        public void Dispose()
        {
            Player.LogMessage -= Add;
            Player.UrlOpened -= Url;
        }
    }
}
