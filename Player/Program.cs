/*
 * The start: does Unity's part and no more. It registers the scenes and the few prefab facts a
 * placeholder cannot guess, loads "Main", ticks frames and reads typed commands:
 *   Type.Method [N]  presses the button that calls that public method on the active component of
 *                    that type (the Nth one, counted from 1, where several are shown)
 *   wait SECONDS     runs frames
 *   drag DX          drags on the play screen's DragVector
 *   quit
 * After each command it prints the current screen, open popups and shown elements, with the text
 * of their active Text components.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    public static void Setup(string dataPath)
    {
        Engine.Reset();
        Application.persistentDataPath = dataPath;
        SceneManager.Register("Main", typeof(GameController), typeof(UIController), typeof(AudioManager));
        // The test panel lies on the UI canvas, which outlives the scene loads.
        Prefabs.Fact<UIController>(ui => Prefabs.Make(typeof(TestPanelElement), ui.transform, 0));
        SceneManager.Register("Play", typeof(PlayController), typeof(WaveControl), typeof(CarControl), typeof(CarSelectController),
            typeof(CurvedControl), typeof(PatternLoop), typeof(SkyControl));
        Prefabs.Fact<AudioManager>(audio =>
        {
            audio.SoundList = Keys(typeof(SoundDefine));
            audio.MusicList = Keys(typeof(MusicDefine));
        });
        Prefabs.Fact<StageScreen>(screen => screen.listIcon.itemPrefab = Prefabs.Make<StageIcon>());
        Prefabs.Fact<WaveControl>(wave => wave.transform.position = new Vector3(0, 0, 100));
        Prefabs.Fact<EnemyControl>(enemy =>
        {
            enemy.gameObject.AddComponent<BoxCollider>();
            enemy.gameObject.AddComponent<Rigidbody>();
        });
        Prefabs.Fact<CoinControl>(coin =>
        {
            coin.gameObject.AddComponent<BoxCollider>();
            coin.tag = GameConst.TAG_COIN;
        });
        Prefabs.Fact<RocketControl>(rocket =>
        {
            rocket.gameObject.AddComponent<BoxCollider>();
            rocket.tag = GameConst.TAG_ROCKET;
        });
        SceneManager.LoadScene("Main");
    }

    static System.Collections.Generic.List<AudioKey> Keys(Type defines)
    {
        return defines.GetFields().Select(f => new AudioKey { Key = (string)f.GetValue(null), AudioClip = new AudioClip() }).ToList();
    }

    /// <summary>Carries out one typed command; false for quit.</summary>
    public static bool Do(string command)
    {
        var words = command.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        if (words[0] == "quit") return false;
        if (words[0] == "wait")
        {
            Run(float.Parse(words[1]));
            return true;
        }
        if (words[0] == "drag")
        {
            Drag(float.Parse(words[1]));
            return true;
        }
        var parts = words[0].Split('.');
        var type = typeof(GameController).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0]);
        var target = type == null ? null : Engine.All<MonoBehaviour>().Where(b => type.IsInstanceOfType(b) && b.isActiveAndEnabled)
            .Skip(words.Length > 1 ? int.Parse(words[1]) - 1 : 0).FirstOrDefault();
        var method = type == null ? null : type.GetMethods().FirstOrDefault(m => m.Name == parts.Last() && m.GetParameters().All(p => p.IsOptional));
        if (target == null || method == null)
        {
            Console.WriteLine("No button for " + words[0] + " on screen");
            return true;
        }
        if (UIController.Instance != null && UIController.Instance.IsLocked)
        {
            Console.WriteLine("Input is locked");
            return true;
        }
        var button = target.gameObject.AddComponent<ButtonExt>();
        button.onClick.AddListener(() => method.Invoke(target, method.GetParameters().Select(p => p.DefaultValue).ToArray()));
        button.OnPointerClick(new PointerEventData());
        UnityEngine.Object.Destroy(button);
        Run(0.5f);
        return true;
    }

    /// <summary>Runs frames in real time, as a device does, so that the data thread keeps up.</summary>
    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Engine.FrameTime)
        {
            Engine.Step();
            System.Threading.Thread.Sleep((int)(Engine.FrameTime * 1000));
        }
    }

    static void Drag(float dx)
    {
        var drag = Engine.All<DragVector>().FirstOrDefault(d => d.isActiveAndEnabled);
        if (drag == null)
        {
            Console.WriteLine("No play screen to drag on");
            return;
        }
        drag.OnPointerDown(new PointerEventData());
        drag.OnDrag(new PointerEventData { position = new Vector2(dx, 0) });
        Engine.RunUntil(() => !drag.IsLeft && !drag.IsRight, 2);
        drag.OnPointerUp(new PointerEventData());
    }

    /// <summary>What is on screen: the current screen, open popups and shown elements, with their texts.</summary>
    public static string Show()
    {
        var ui = UIController.Instance;
        if (ui == null) return "(nothing on screen)";
        var current = ui.GetCurrentScreen();
        var lines = ui.transform.Cast<Transform>().Select(t => t.GetComponent<UI.View>())
            .Where(v => v != null && v.gameObject.activeSelf && (v == current || !(v is UI.Screen)))
            .Select(v => (v is UI.Screen ? "screen " : v is UI.Popup ? "popup " : "element ") + v.GetType().Name + ": "
                + string.Join(" | ", v.GetComponentsInChildren<Text>().Where(t => t.isActiveAndEnabled && t.text != "").Select(t => t.text)));
        return string.Join(Environment.NewLine, lines);
    }

    static void Main(string[] args)
    {
        Setup(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "data"));
        Engine.RunUntil(() => UIController.Instance != null && UIController.Instance.GetCurrentScreen() is UI.HomeScreen, 10);
        Run(0.5f);
        Console.WriteLine(Show());
        string line;
        while ((line = Console.ReadLine()) != null && Do(line))
        {
            Console.WriteLine(Show());
            Console.WriteLine();
        }
    }
}
