// The host's part of the game: builds the Menu and Fight scenes in code (in place of Unity's scene files),
// plays one frame for each line typed, and prints what the screen would show.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

Game.Start();
string last = null;
for (string line; !Application.hasQuit && (line = Console.ReadLine()) != null;)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    var count = words.Length > 0 && int.TryParse(words[0], out var held) ? held : 1;
    var keys = words.Where(word => !word.StartsWith("click:") && !int.TryParse(word, out _)).Select(Enum.Parse<KeyCode>).ToArray();
    for (var i = 0; i < count && !Application.hasQuit; i++)
    {
        foreach (var word in words.Where(word => word.StartsWith("click:")))
        {
            Game.Click(word.Substring(6));
        }
        Engine.Frame(keys);
        var screen = Game.Screen();
        if (screen != null && screen != last)
        {
            Console.WriteLine($"frame {Engine.frameCount} {last = screen}");
        }
    }
}
if (Application.hasQuit)
{
    Console.WriteLine("quit");
}

public static class Game
{
    /// <summary>Clears the engine, registers both scenes and loads the Menu.</summary>
    public static void Start()
    {
        Engine.Reset();
        SceneManager.scenes["Menu"] = Menu;
        SceneManager.scenes["Fight"] = Fight;
        SceneManager.LoadScene("Menu", LoadSceneMode.Additive);
    }

    /// <summary>A click reaches a button only while its Image is shown.</summary>
    public static void Click(string name)
    {
        var button = GameObject.Find(name)?.GetComponent<Button>();
        if (button != null && button.GetComponent<Image>().enabled)
        {
            button.onClick.Invoke();
        }
    }

    /// <summary>Both bars, then each object that shows something, once Fight is loaded.</summary>
    public static string Screen()
    {
        var manager = GameObject.Find("GameManager")?.GetComponent<GameManager>();
        if (manager == null)
        {
            return null;
        }
        var shown = Engine.Live()
            .Where(obj => new Behaviour[] { obj.GetComponent<SpriteRenderer>(), obj.GetComponent<Image>(), obj.GetComponent<Text>() }.Any(part => part != null && part.enabled) || obj.GetComponent<Animator>() != null)
            .Select(obj => $" | {obj.name} {(Vector2)obj.transform.position} {obj.GetComponent<Animator>()?.state}".TrimEnd());
        return $"hero={manager._heroLife.value} boss={manager._bossLife.value}" + string.Concat(shown);
    }

    private static void Menu()
    {
        var menu = new GameObject("Menu").AddComponent<MenuManagement>();
        AddButton("Play", 1, menu.ChangeToPlayScene);
        AddButton("Quit", -1, menu.ClickStopGame);
    }

    private static void Fight()
    {
        var manager = new GameObject("GameManager").AddComponent<GameManager>();
        manager._heroLife = Make("HeroLife", null, -5, 4).AddComponent<Slider>();
        manager._bossLife = Make("BossLife", null, 5, 4).AddComponent<Slider>();
        manager._heroLife.maxValue = manager._bossLife.maxValue = 100;
        manager.redWin = Make("RedWin", null, 0, 2).AddComponent<Image>();
        manager.blueWin = Make("BlueWin", null, 0, 2).AddComponent<Image>();
        manager.endbutton = AddButton("End", 0, manager.EndGame);
        manager.redWin.enabled = manager.blueWin.enabled = manager.endbutton.GetComponent<Image>().enabled = false;
        Make("EndText", manager.endbutton.transform, 0, 0).AddComponent<Text>().enabled = false;
        manager._plateformeObject = Make("Plateformes", null, 0, 0);
        for (var i = 1; i <= 4; i++)
        {
            var peluche = Make("Peluche" + i, Make("Plateforme" + i, manager._plateformeObject.transform, 0, 0).transform, i * 4 - 10, -2, "Peluche");
            peluche.AddComponent<SpriteRenderer>().enabled = false;
            Box<PolygonCollider2D>(peluche, 1, 1, true).enabled = false;
        }

        var arena = manager.transform;
        var ground = Make("Ground", arena, 0, -3);
        Box<Collider2D>(ground, 20, 1, false);
        Box<Collider2D>(Make("GroundSurface", ground.transform, 0, -2.5f, "GroundSurface"), 20, 0.2f, true);
        Box<Collider2D>(Make("WallLeft", arena, -10.5f, 0, "Wall"), 1, 10, false);
        Box<Collider2D>(Make("WallRight", arena, 10.5f, 0, "Wall"), 1, 10, false);

        var arrow = Make("Arrow", null, 0, 0);
        arrow.AddComponent<ArrowManagementScript>();
        arrow.AddComponent<SpriteRenderer>();
        Box<Collider2D>(arrow, 2, 0.2f, true);
        AddPlayer("Heros", arena, -4, true, arrow);
        AddPlayer("Heros_2", arena, 4, false, arrow);

        var boss = Make("Boss", Make("BossZone", arena, 0, 0).transform, 8, -2, "BadGuy");
        Box<Collider2D>(boss, 1, 1, true);
        var behavior = boss.AddComponent<TestBehavior>();
        behavior.waterSpray = Make("WaterSpray", null, 0, 0);
        var spray = Make("Spray", behavior.waterSpray.transform, 0, 0, "BossAttack");
        Box<Collider2D>(spray, 1, 2, true);
        Animate(spray, ("Wait", 0, new SpawningEnd()), ("SpawningFromBottom", 0.5f, null), ("SpawningFromHigh", 0.5f, null));
        behavior.waterLine = Make("WaterLine", null, 0, 0);
        behavior.plateformPhase2 = Make("PlateformPhase2", null, 0, 0);
        behavior.plateformPhase2.AddComponent<SpriteRenderer>();
        Box<Collider2D>(behavior.plateformPhase2, 2, 0.2f, false);
        Box<Collider2D>(Make("GroundSurface", behavior.plateformPhase2.transform, 0, 0.1f, "GroundSurface"), 2, 0.2f, true);
        behavior.attackTissu = Make("AttackTissu", null, 0, 0, "BossAttack");
        behavior.attackTissu.AddComponent<SpriteRenderer>();
        Box<Collider2D>(behavior.attackTissu, 20, 0.5f, true);
        foreach (var prefab in new[] { arrow, behavior.waterSpray, behavior.waterLine, behavior.plateformPhase2, behavior.attackTissu })
        {
            Engine.roots.Remove(prefab.transform);
        }
    }

    private static void AddPlayer(string name, Transform parent, float x, bool primary, GameObject arrow)
    {
        var obj = Make(name, parent, x, -2);
        obj.AddComponent<Rigidbody2D>();
        Box<Collider2D>(obj, 1, 1, true);
        obj.AddComponent<SpriteRenderer>();
        Animate(obj, ("Idle", 0, null), ("Run", 0, null), ("Jump", 0.2f, new Jump()), ("MeleeAttack", 0.6f, new MeleeAtack()), ("DistantAttack", 0.4f, new DistantAttack()));
        obj.GetComponent<Animator>().states["Jump"].eventName = "JumpAnim";
        var player = obj.AddComponent<PlayerMangament>();
        player.IsPrimaryPlayer = primary;
        player.DistantWeaponPrefab = arrow;
    }

    /// <summary>The first state is the default; a state that ends goes back to it.</summary>
    private static void Animate(GameObject obj, params (string name, float length, StateMachineBehaviour behaviour)[] states)
    {
        var animator = obj.AddComponent<Animator>();
        animator.state = states[0].name;
        foreach (var (name, length, behaviour) in states)
        {
            animator.states[name] = new AnimatorState { length = length, next = animator.state, behaviours = behaviour == null ? new StateMachineBehaviour[0] : new[] { behaviour } };
        }
    }

    private static Button AddButton(string name, float y, Action click)
    {
        var obj = Make(name, null, 0, y);
        obj.AddComponent<Image>();
        var button = obj.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    private static T Box<T>(GameObject obj, float width, float height, bool trigger) where T : Collider2D, new()
    {
        var box = obj.AddComponent<T>();
        box.size = new Vector2(width, height);
        box.isTrigger = trigger;
        return box;
    }

    private static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged")
    {
        var obj = new GameObject(name) { tag = tag };
        obj.transform.parent = parent;
        obj.transform.position = new Vector3(x, y);
        return obj;
    }
}
