// Test helper: runs the game as the player does, on fresh PlayerPrefs, with the server stand-in in this process.
using System;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time because the engine, the PlayerPrefs path, the console writers and the
/// server are all static and shared.
/// </summary>
public static class Game
{
    private static readonly StringBuilder s_Output = new StringBuilder();
    private static readonly StringBuilder s_Errors = new StringBuilder();
    private static readonly string s_Folder = Path.Combine(Path.GetTempPath(), "horoschool-tests-" + Environment.ProcessId);

    public static GameServer.Server Server { get; private set; }

    static Game()
    {
        // The checkout, where the engine finds src/Assets/StreamingAssets, also for a build outside it.
        Directory.SetCurrentDirectory(Path.GetFullPath(Path.Combine(SourceFolder(), "..", "..")));
        // The output is kept so that tests can read what the game printed. Errors are kept apart
        // so that CheckErrors can fail on any of them.
        Console.SetOut(new StringWriter(s_Output));
        Console.SetError(new StringWriter(s_Errors));
        // Started once per test process. Start resets the engine and the game's statics, but not
        // the server.
        Server = GameServer.Server.Start();
        SceneTable.Register();
    }

    private static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string file = "")
    {
        return Path.GetDirectoryName(file);
    }

    // The server stand-in stops while the action runs (a test's own server may take its port), then starts again.
    public static void WithoutServer(Action action)
    {
        Server.Stop();
        try
        {
            action();
        }
        finally
        {
            // Runs even if the action throws, so later tests still have a server. Server then
            // holds a new instance.
            Server = GameServer.Server.Start();
        }
    }

    // What the game printed since the last Start or Clear.
    public static string Output { get { return s_Output.ToString(); } }

    public static void Clear()
    {
        s_Output.Clear();
    }

    // Starts the game from Init, as a new process would, and runs it to the Loading scene with its questions updated.
    // keepPrefs: the same PlayerPrefs file as before (a restart); otherwise a new player.
    public static void Start(bool keepPrefs = false, string facebookUser = "100001")
    {
        Engine.Reset();
        Environment.SetEnvironmentVariable("HOROSCHOOL_FB_USER_ID", facebookUser);
        // A new player gets a fresh file in a folder named by process id, so separate test
        // processes never share prefs.
        PlayerPrefs.FilePath = keepPrefs ? PlayerPrefs.FilePath : Path.Combine(s_Folder, Guid.NewGuid() + ".json");
        ResetStatics();
        s_Output.Clear();
        s_Errors.Clear();
        Engine.LoadLevel("Init");
        // At most ten one-second runs (500 frames) to get from Init to Loading. The assert below
        // fails the test if Loading is never reached.
        for (int i = 0; i < 10 && Engine.LoadedLevel != "Loading"; i++)
        {
            Run(1);
        }
        Assert.Equal("Loading", Engine.LoadedLevel);
        Run(1);
    }

    // A player's command (show, click, key, drag, wait, scene), then one second of game time.
    public static void Do(string command)
    {
        Program.Execute(command);
        CheckErrors();
    }

    public static void Run(float seconds)
    {
        Engine.Run(seconds);
        CheckErrors();
    }

    // The object at that path, or null.
    public static GameObject Find(string path)
    {
        return Program.Lookup(path);
    }

    public static bool IsActive(string path)
    {
        GameObject go = Find(path);
        return go != null && go.activeInHierarchy;
    }

    public static string Text(string path)
    {
        // Throws if nothing is at that path.
        return Find(path).GetComponent<TextMesh>().text;
    }

    // An exception that the engine caught in the game's code fails the test.
    private static void CheckErrors()
    {
        string errors = s_Errors.ToString();
        // Cleared so that an error fails only the call that brought it to light.
        s_Errors.Clear();
        Assert.True(errors.Length == 0, errors);
    }

    // The game's singletons and caches start over, as in a new process.
    private static void ResetStatics()
    {
        foreach (Assembly assembly in new[] { typeof(Calnevan.HoroSchool.PlayerManager).Assembly, typeof(FB).Assembly })
        {
            foreach (Type type in assembly.GetTypes())
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    // Only fields with these two names are reset. A value type goes back to its
                    // default (false for a bool) and a reference to null.
                    if (field.Name == "s_Instance" || field.Name == "s_IsGameUpdated")
                    {
                        field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                    }
                }
            }
        }
        // Kept outside the fields above, so these are reset by hand.
        typeof(FB).GetProperty("IsLoggedIn").SetValue(null, false);
        AndroidJavaObject.NextPurchasePaid = false;
    }
}
