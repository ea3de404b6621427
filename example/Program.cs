// The host's part (what the Unity player does, and no more): builds the scenes as code (Scenes.cs),
// steps frames, and reads from standard input the lines a user's hands would do.
// `remote ID NICK SIZE DX DY [PATH]` adds another client's ball beside ours (or beside the object at PATH), as the
// network would deliver it.
// Settings: --prefs FILE (PlayerPrefs), --platform NAME, --config FILE (the game's settings file);
// `Server` anywhere on the command line starts the room server (NetworkManagerCustom reads it): the build then
// opens with MainGame2D, as a room server's does.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--prefs") PlayerPrefs.path = args[i + 1];
            if (args[i] == "--platform") Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[i + 1]);
            if (args[i] == "--config") ConfigurationFile.filePath = args[i + 1];
        }
        Scenes.Register();
        Application.LoadLevel(args.Contains("Server") ? "MainGame2D" : "Start");
        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            try { Command(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)); }
            catch (Exception e) { Console.WriteLine("! " + (e.InnerException ?? e)); }
        }
        Environment.Exit(0);
        return 0;
    }

    static void Command(string[] w)
    {
        switch (w[0])
        {
            case "scene": Application.LoadLevel(w[1]); break;
            case "wait": Frames(float.Parse(w[1]), true); break;
            case "fast": Frames(float.Parse(w[1]), false); break;
            case "click": UIEventListener.Get(Scenes.Find(w[1])).onClick(Scenes.Find(w[1])); break;
            case "call": Call(Scenes.Find(w[1]), w[2], w.Skip(3).ToArray()); break;
            case "type": Scenes.Find(w[1]).GetComponent<UIInput>().value = string.Join(" ", w.Skip(2)); break;
            case "toggle": Scenes.Find(w[1]).GetComponent<UIToggle>().value = w[2] == "on"; break;
            case "drag": Scenes.Find(w[1]).GetComponent<UIScrollView>().onDragFinished(); break;
            case "joystick":
                foreach (var joystick in Host.AllObjects(false).Select(o => o.GetComponent<JoystickManager>()).Where(j => j != null))
                {
                    Host.Send(joystick, "OnPress", false);
                    Host.Send(joystick, "OnDrag", new Vector2(float.Parse(w[1]), float.Parse(w[2])));
                }
                break;
            case "remote":
                var near = (w.Length > 6 ? Scenes.Find(w[6]).transform : GameObject.Find("PlayerParent").transform.GetChild(0)).position;
                var remote = Scenes.Remote(long.Parse(w[1]), w[2], int.Parse(w[3]), near + new Vector3(float.Parse(w[4]), float.Parse(w[5]), 0));
                Console.WriteLine("remote ball OtherPlayerParent/" + w[1] + "/" + remote.name);
                break;
            case "key":
                Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                Host.Step();
                Input.keysDown.Clear();
                break;
            case "show": Show(Scenes.Find(w[1]).transform, ""); break;
            case "quit": Application.Quit(); break;
            default: Console.WriteLine("! unknown command " + w[0]); break;
        }
    }

    /// <summary>Frames for the given seconds of game time, paced to real time or as fast as they run.</summary>
    static void Frames(float seconds, bool realTime)
    {
        int frames = (int)Math.Round(seconds / Time.deltaTime);
        for (int i = 0; i < frames && !Host.QuitRequested; i++)
        {
            Host.Step();
            if (realTime) Thread.Sleep((int)(Time.deltaTime * 1000));
        }
    }

    /// <summary>What an NGUI button's EventDelegate does: a handler by name, its arguments object paths or literals.</summary>
    static void Call(GameObject go, string target, string[] args)
    {
        string[] parts = target.Split('.');
        var component = go.GetComponents<MonoBehaviour>().First(c => c.GetType().Name == parts[0]);
        var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            .First(m => m.Name == parts[1] && m.GetParameters().Length == args.Length);
        var values = method.GetParameters().Select((p, i) =>
        {
            if (p.ParameterType == typeof(GameObject)) return Scenes.Find(args[i]);
            if (typeof(Component).IsAssignableFrom(p.ParameterType)) return (object)Scenes.Find(args[i]).GetComponent(p.ParameterType);
            return Convert.ChangeType(args[i], p.ParameterType);
        }).ToArray();
        method.Invoke(component, values);
    }

    /// <summary>Prints the labels, sprites, inputs, toggles, active states and positions under an object.</summary>
    static void Show(Transform t, string indent)
    {
        string text = indent + t.name + (t.gameObject.activeSelf ? "" : " (inactive)");
        var label = t.GetComponent<UILabel>();
        if (label != null) text += " label=\"" + label.text + "\"";
        var sprite = t.GetComponent<UISprite>();
        if (sprite != null) text += " sprite=" + sprite.spriteName + (sprite.enabled ? "" : " (off)");
        var input = t.GetComponent<UIInput>();
        if (input != null) text += " input=\"" + input.value + "\"";
        var toggle = t.GetComponent<UIToggle>();
        if (toggle != null) text += " toggle=" + (toggle.value ? "on" : "off");
        var popup = t.GetComponent<UIPopupList>();
        if (popup != null) text += " popup=" + popup.value + " [" + string.Join("|", popup.items) + "]";
        var panel = t.GetComponent<UIPanel>();
        if (panel != null) text += " alpha=" + panel.alpha.ToString("0.##");
        if (t.GetComponent<UnityEngine.Networking.NetworkIdentity>() != null || t.localPosition != Vector3.zero) text += " pos=" + t.position;
        Console.WriteLine(text);
        foreach (Transform child in t) Show(child, indent + "  ");
    }
}
