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
    const string Help = "commands: tap BUTTON | SLIDER.value X | TOGGLE.isOn true|false | drag chrPanel DX | stick X Y"
        + " | attack down|up | wait SECONDS | frames N | send OBJECT OnTriggerEnter|OnTriggerExit OTHER"
        + " | send OBJECT OnApplicationPause true|false | send OBJECT OnApplicationQuit | send OBJECT EVENT [arg]"
        + " (an animation event of the player, a monster, a boss or a trap) | key Escape | help | quit";

    // The events the in-game animations call on the objects that play them.
    static readonly HashSet<string> AnimationEvents = new HashSet<string>
    {
        "NormalColliderCheck", "SpecialNormalColliderCheck", "Skill01ColliderCheck", "Skill02ColliderCheck", "SkillSpColliderCheck",
        "SkillSpStartEndColliderCheck", "CharacterMoving", "MovingPower", "AttackShaking", "AttackTimeScale", "ProjectileFire",
        "RandomTransformColliderStart", "ForwardTransformStart", "SkillCancel", "AttackSoundPlay", "AttackNormalSoundPlay",
        "AttackReadySoundPlay", "OnNormalAttackEffect", "OnSkill01AttackEffect", "OnSkill02AttackEffect", "OnSkillSpAttackEffect",
        "OnDashEffect", "OffSkill01Effect", "OffSkill02Effect", "OffSkillSpEffect", "monsterAttackOn", "monsterAttackOff",
        "monsterDownOn", "monsterDownOff", "monsterSkill01AttackOn", "monsterSkill01AttackOff", "monsterSkill02AttackOn", "monsterSkill02AttackOff",
        "MonsterSoundPlay", "MonsterDieAnimationEnd", "BossSkillReadySoundPlay", "BossSkillReadySoundStop", "OnMobProjectile",
        "OnBossProjectile", "OnBossSkillProjectile", "MobEffectAttackStart", "MobEffectAttackStop", "MobStunEffectStart",
        "AttackCastingOn", "AttackCastingOff", "SkillCastingOff", "Skill01CastingOff", "Skill02CastingOff"
    };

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
            Console.WriteLine(line == "help" ? Help + "\n  can tap: " + string.Join(" ", Tappable().Select(b => b.name)) : Step(line));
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
        catch (ArgumentException e) { error = e.Message + "\n"; } // a line the player can't do: nothing changes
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
        switch (w[0])
        {
            case "wait": Host.RunSeconds(float.Parse(w[1])); return;
            case "frames": Host.RunFrames(int.Parse(w[1])); return;
            case "key": // held for a few frames, then let go
                KeyCode key = Enum.Parse<KeyCode>(w[1], true);
                Host.KeysHeld.Add(key);
                try { Host.RunFrames(3); } finally { Host.KeysHeld.Remove(key); }
                return;
            case "tap": // a touch reaches a button only where the player sees it
                Button button = Tappable().FirstOrDefault(b => b.name == w[1]) ?? throw new ArgumentException("nothing to tap at " + w[1]);
                button.onClick.Invoke();
                return;
            case "drag": // a finger on the carousel: begin drag, move, end drag
                GameObject panel = Find(w[1]);
                EventTrigger drag = panel.GetComponent<EventTrigger>() ?? throw new ArgumentException(w[1] + " can't be dragged");
                drag.OnBeginDrag(new PointerEventData());
                RectTransform rect = panel.GetComponent<RectTransform>();
                rect.anchoredPosition = new Vector2(rect.anchoredPosition.x + float.Parse(w[2]), rect.anchoredPosition.y);
                drag.OnEndDrag(new PointerEventData());
                return;
            case "stick": // the on-screen joystick
                Find("Player").GetComponent<PlayerMovement>().OnStickChanged(new Vector2(float.Parse(w[1]), float.Parse(w[2])));
                return;
            case "attack": // the attack button's pointer, through the EventTrigger the player wired on it
                EventTrigger trigger = Find("btnAttack").GetComponent<EventTrigger>();
                if (w[1] == "up") trigger.OnPointerUp(new PointerEventData()); else trigger.OnPointerDown(new PointerEventData());
                return;
            case "send": Send(Find(w[1]), w[2], w.Length > 3 ? w[3] : null); return;
        }
        // A control keeps its typed value: a slider's value, a toggle's isOn.
        int dot = w[0].LastIndexOf('.');
        GameObject control = dot > 0 && w.Length > 1 ? Find(w[0].Substring(0, dot)) : throw new ArgumentException("unknown command (try help)");
        string member = w[0].Substring(dot + 1);
        if (member == "value" && control.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(w[1]);
        else if (member == "isOn" && control.GetComponent<Toggle>() is Toggle toggle) toggle.isOn = bool.Parse(w[1]);
        else throw new ArgumentException("unknown command (try help)");
    }

    // The buttons a touch reaches: active, enabled, and with their image (where they have one) shown.
    static IEnumerable<Button> Tappable()
    {
        return Host.AllObjects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Button>())
            .Where(b => b != null && b.enabled && (b.image == null || b.image.enabled));
    }

    // What the engine delivers: physics, application pause and quit, and the animation events of
    // the objects that play animations in a stage.
    static void Send(GameObject target, string message, string arg)
    {
        if (message == "OnTriggerEnter" || message == "OnTriggerExit")
            target.SendMessage(message, Find(arg).GetComponent<Collider>());
        else if (message == "OnApplicationPause") target.SendMessage(message, bool.Parse(arg));
        else if (message == "OnApplicationQuit") target.SendMessage(message);
        else if (AnimationEvents.Contains(message) && target.GetComponent<Animator>() != null
            && (target.CompareTag("PLAYER") || target.CompareTag("Monster") || target.tag.StartsWith("TRAP")))
            target.SendMessage(message, arg == null ? null : Value(arg));
        else throw new ArgumentException("the engine delivers no " + message + " to " + target.name);
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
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
