// The start: plays Unity's part for the game on the engine stand-in. It builds the scenes, runs
// frames and takes one command a line from standard input (typed or piped); `help` lists them.
//   dotnet run --project start [-- [SAVE_FOLDER] [--offline]]
// SAVE_FOLDER: the game's files (persistentDataPath, PlayerPrefs): the first argument, else the
// environment variable START_SAVE, else ./save. --offline: no data service and no network, to see
// a first run with the service down.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    const int Port = 8377;
    const string Help = "commands: Type.Method [arg] (a button's handler, e.g. UIManager.OnLobbyUpgrade Health;"
        + " Object.member [arg] for a named object) | stick X Y | attack down|up | wait SECONDS | frames N"
        + " | send OBJECT MESSAGE [OTHER|arg] | key Escape | help | quit";

    static int Main(string[] args)
    {
        Boot(args.FirstOrDefault(a => !a.StartsWith("--")) ?? Environment.GetEnvironmentVariable("START_SAVE") ?? "save",
            args.Contains("--offline"));
        Console.WriteLine(Help);
        Console.WriteLine(Step("frames 6"));

        string line;
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0) continue;
            if (Console.IsInputRedirected) Console.WriteLine("> " + line);
            if (line == "quit") break;
            Console.WriteLine(line == "help" ? Help : Step(line));
        }
        Quit();
        return 0;
    }

    // Plays Unity's start: a save folder, the data service (unless offline), the scenes, Title.
    public static void Boot(string save, bool offline)
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Host.Reset();
        // A new run starts with the game's statics cleared, as a new process does (tests boot again in one).
        foreach (FieldInfo f in typeof(UIManager).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)).Where(f => !f.IsLiteral && !f.IsInitOnly))
            f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        Directory.CreateDirectory(save);
        Application.persistentDataPath = Path.GetFullPath(save);
        Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        if (!offline && !Listening(Port)) DataServer.Start(Port, Path.Combine(AppContext.BaseDirectory, "Data"));
        Scenes.DataUrl = "http://127.0.0.1:" + Port;
        Scenes.RegisterAll();
        SceneManager.LoadScene("Title");
    }

    public static void Quit()
    {
        foreach (GameObject go in Host.AllObjects.ToList())
            go.SendMessage("OnApplicationQuit", SendMessageOptions.DontRequireReceiver);
        PlayerPrefs.Save();
    }

    static bool Listening(int port)
    {
        try { using (new TcpClient("127.0.0.1", port)) return true; }
        catch (SocketException) { return false; }
    }

    // Runs one command line, a few frames after it, and gives back what the screen then shows.
    public static string Step(string line)
    {
        string error = "";
        try { Run(line); Host.RunFrames(6); }
        catch (Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            error = "error: " + e.GetType().Name + ": " + e.Message + "\n";
        }
        return error + Screen();
    }

    static void Run(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string rest = w.Length > 1 ? line.Substring(line.IndexOf(' ') + 1).Trim() : null;
        switch (w[0])
        {
            case "wait": Host.RunSeconds(float.Parse(w[1])); return;
            case "frames": Host.RunFrames(int.Parse(w[1])); return;
            case "key": // held for a few frames, then let go
                KeyCode key = Enum.Parse<KeyCode>(w[1], true);
                Host.KeysHeld.Add(key);
                try { Host.RunFrames(3); } finally { Host.KeysHeld.Remove(key); }
                return;
            case "stick": Call("PlayerMovement", "OnStickChanged", w[1] + "," + w[2]); return;
            case "attack": // the attack button's pointer, through the EventTrigger the player wired on it
                EventTrigger trigger = Find("btnAttack").GetComponent<EventTrigger>();
                if (w[1] == "up") trigger.OnPointerUp(new PointerEventData()); else trigger.OnPointerDown(new PointerEventData());
                return;
            case "send":
                GameObject target = Find(w[1]);
                if (w.Length < 4) target.SendMessage(w[2]);
                else
                {
                    GameObject other = w[2].StartsWith("OnTrigger") ? GameObject.Find(w[3]) : null;
                    target.SendMessage(w[2], other != null ? other.GetComponent<Collider>() : Value(w[3]));
                }
                return;
        }
        int dot = w[0].LastIndexOf('.');
        if (dot < 1) throw new ArgumentException("unknown command (try help)");
        Call(w[0].Substring(0, dot), w[0].Substring(dot + 1), rest);
    }

    // Calls a public method (or sets a property) on the live component of a type, or on a component
    // of the object of that name.
    static void Call(string who, string member, string arg)
    {
        Type type = new[] { typeof(UIManager).Assembly, typeof(Text).Assembly, typeof(GameObject).Assembly }.Distinct().Select(a => a.GetTypes().FirstOrDefault(t => t.Name == who
            && typeof(Component).IsAssignableFrom(t))).FirstOrDefault(t => t != null);
        IEnumerable<Component> targets;
        if (type != null)
            targets = Host.AllObjects.Select(o => o.GetComponent(type)).Where(c => c != null)
                .OrderBy(c => c.gameObject.activeInHierarchy ? 0 : 1).Take(1);
        else
            targets = Find(who).GetComponents<Component>();
        int n = arg == null ? 0 : 1;
        foreach (Component c in targets)
        {
            MethodInfo m = c.GetType().GetMethods().Where(x => x.Name == member && x.GetParameters().Length <= 1)
                .OrderBy(x => Math.Abs(x.GetParameters().Length - n)).FirstOrDefault();
            if (m != null)
            {
                ParameterInfo[] p = m.GetParameters();
                m.Invoke(c, p.Length == 0 ? null : new[] { Arg(p[0].ParameterType, arg) });
                return;
            }
            PropertyInfo prop = c.GetType().GetProperty(member);
            if (prop != null && prop.CanWrite && arg != null) { prop.SetValue(c, Arg(prop.PropertyType, arg)); return; }
        }
        throw new ArgumentException("no live " + who + " with " + member);
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    }

    static object Arg(Type t, string s)
    {
        if (typeof(BaseEventData).IsAssignableFrom(t)) return new PointerEventData();
        if (s == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(Vector2)) { string[] p = s.Split(','); return new Vector2(float.Parse(p[0]), float.Parse(p[1])); }
        if (t == typeof(GameObject)) return Find(s);
        if (typeof(Component).IsAssignableFrom(t)) return Find(s).GetComponent(t);
        return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    // The popups are shown by animator parameters (no game code reads them back): print those the
    // step set on the popup and lobby animators, then clear them so the next step shows its own.
    static readonly string[] PopupOwners = { "PopupUICtrl", "popupAcquireCtrl", "StagePopupCtrl", "ADSWaitForLoaded" };

    static string Popups()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in Host.AllObjects)
        {
            Animator a = go.GetComponent<Animator>();
            if (a == null || !(go.CompareTag("UI_LOBBY") || go.GetComponents<Component>().Any(c => PopupOwners.Contains(c.GetType().Name))))
                continue;
            Dictionary<string, object> p = Host.Parameters(a);
            string set = string.Join(" ", p.Where(kv => !(kv.Value is bool b) || b).Select(kv => kv.Value is bool ? kv.Key : kv.Key + "=" + kv.Value));
            if (set.Length > 0) sb.Append(" [" + go.name + "] " + set);
            p.Clear();
        }
        return sb.Length > 0 ? "\n  popup:" + sb : "";
    }

    static object Value(string s)
    {
        if (bool.TryParse(s, out bool b)) return b;
        if (int.TryParse(s, out int i)) return i;
        if (float.TryParse(s, out float f)) return f;
        return s;
    }

    // The texts on screen (active objects, enabled Text, not empty) and the balances.
    static string Screen()
    {
        StringBuilder sb = new StringBuilder("  scene " + SceneManager.GetActiveScene().name + ":");
        int width = sb.Length;
        foreach (GameObject go in Host.AllObjects.Where(o => o.activeInHierarchy))
            foreach (Text t in go.GetComponents<Text>())
            {
                if (!t.enabled || string.IsNullOrEmpty(t.text)) continue;
                string item = " [" + (go.name == "Text" && go.transform.parent != null ? go.transform.parent.name : go.name)
                    + "] " + t.text.Replace("\n", " ");
                if (width + item.Length > 110) { sb.Append("\n "); width = 1; }
                sb.Append(item);
                width += item.Length;
            }
        sb.Append(Popups());
        PaymentManager pay = PaymentManager.instance;
        if (pay != null && DataManager.instance != null && DataManager.instance.OnJsonLoad)
            sb.Append("\n  coin " + pay.totalSaveCoin + "  jewel " + pay.totalSaveJewel + "  meat " + pay.totalSaveMeat);
        return sb.ToString();
    }
}
