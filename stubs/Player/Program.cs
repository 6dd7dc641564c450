// Stand-in for the Unity player on the phone: starts the game (and the game server stand-in it needs), then reads commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using UnityEngine;

public static class Program
{
    public static int Main()
    {
        Console.OutputEncoding = Encoding.UTF8;
        StartServer();
        SceneTable.Register();
        Engine.LoadLevel("Init");
        Engine.Run(1);

        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Execute(line))
        {
        }
        return 0;
    }

    // Reads one command line and runs the game after it; false on quit.
    public static bool Execute(string line)
    {
        line = line.Trim();
        int space = line.IndexOf(' ');
        string command = space < 0 ? line : line.Substring(0, space);
        if (command == "quit")
        {
            return false;
        }
        float seconds;
        try
        {
            seconds = Do(command, space < 0 ? "" : line.Substring(space + 1).Trim());
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Bad command: " + line);
            return true;
        }
        Engine.Run(seconds);
        return true;
    }

    // Does one command; gives the game time to run after it.
    private static float Do(string command, string rest)
    {
        switch (command)
        {
            case "":
                return 0;
            case "show":
                Show(rest);
                return 1;
            case "click":
                Click(rest);
                return 1;
            case "key":
                Input.PressKey(Enum.Parse<KeyCode>(rest, true));
                return 1;
            case "drag":
                string[] ys = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                Drag(Number(ys[0]), Number(ys[1]));
                return 1;
            case "wait":
                return Number(rest);
            case "scene":
                Console.WriteLine(Engine.LoadedLevel);
                return 1;
            default:
                Console.WriteLine("Commands: show [PATH], click PATH, key Escape|Menu, drag Y1 Y2, wait SECONDS, scene, quit");
                return 0;
        }
    }

    // Uses a server that already answers on port 8090, or starts one in this process.
    private static void StartServer()
    {
        try
        {
            using (TcpClient client = new TcpClient())
            {
                if (client.ConnectAsync("localhost", 8090).Wait(500))
                {
                    return;
                }
            }
        }
        catch (Exception)
        {
        }

        try
        {
            GameServer.Server.Start();
        }
        catch (Exception e)
        {
            Console.Error.WriteLine("The game server did not start: " + e.Message);
        }
    }

    private static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    // The object at PATH from the scene's roots (an active one first), without making placeholders.
    // A part NAME#N takes the Nth object of that name among its siblings (1 = the first).
    public static GameObject Lookup(string path)
    {
        GameObject found = null;
        foreach (string part in path.Trim('/').Split('/'))
        {
            int hash = part.LastIndexOf('#');
            int nth = hash < 0 ? 0 : int.Parse(part.Substring(hash + 1), CultureInfo.InvariantCulture);
            string name = hash < 0 ? part : part.Substring(0, hash);
            GameObject next = null;
            foreach (GameObject go in found == null ? Engine.Roots : Children(found))
            {
                if (go.name == name && (hash >= 0 ? --nth == 0 : next == null || (go.activeInHierarchy && !next.activeInHierarchy)))
                {
                    next = go;
                }
            }
            if (next == null)
            {
                return null;
            }
            found = next;
        }
        return found;
    }

    private static GameObject[] Children(GameObject go)
    {
        GameObject[] children = new GameObject[go.transform.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = go.transform.GetChild(i).gameObject;
        }
        return children;
    }

    private static void Show(string path)
    {
        if (path.Length == 0)
        {
            PrintAll(Engine.Roots, "");
            return;
        }
        GameObject go = Lookup(path);
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine("No active object at " + path);
            return;
        }
        Print(go, path.Trim('/'));
    }

    // Each object's path, with #N where its siblings share its name.
    private static void PrintAll(IList<GameObject> siblings, string parentPath)
    {
        foreach (GameObject go in siblings)
        {
            List<GameObject> named = siblings.Where(other => other.name == go.name).ToList();
            Print(go, parentPath + go.name + (named.Count > 1 ? "#" + (named.IndexOf(go) + 1) : ""));
        }
    }

    // Each active object: its path, its position, its scale and turn about z where not 1,1,1 and 0, and the text of its TextMesh.
    private static void Print(GameObject go, string path)
    {
        if (!go.activeInHierarchy)
        {
            return;
        }
        Transform t = go.transform;
        string line = path + " " + Format(t.position);
        if (t.localScale.x != 1 || t.localScale.y != 1 || t.localScale.z != 1)
        {
            line += " scale " + Format(t.localScale);
        }
        if (t.eulerAngles.z % 360 != 0)
        {
            line += " turn " + (t.eulerAngles.z % 360).ToString("F2", CultureInfo.InvariantCulture);
        }
        foreach (TextMesh text in go.GetComponentsInChildren<TextMesh>())
        {
            if (text.gameObject == go)
            {
                line += " \"" + (text.text ?? "").Replace("\n", "\\n") + "\"";
            }
        }
        Console.WriteLine(line);
        PrintAll(Children(go), path + "/");
    }

    private static string Format(Vector3 v)
    {
        return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z);
    }

    private static void Click(string path)
    {
        GameObject go = Lookup(path);
        if (go == null || !go.activeInHierarchy)
        {
            Console.WriteLine("No active object at " + path);
            return;
        }
        go.SendMessage("OnMouseDown");
        go.SendMessage("OnMouseUp");
    }

    // Mouse down at y1, moved to y2 over some frames, then up (x in the middle of the screen).
    private static void Drag(float y1, float y2)
    {
        const int steps = 10;
        float x = Screen.width / 2f;
        for (int i = 0; i <= steps; i++)
        {
            Input.SetMouse(true, new Vector3(x, y1 + (y2 - y1) * i / steps, 0));
            Engine.Frame();
        }
        Input.SetMouse(false, new Vector3(x, y2, 0));
    }
}
