// The host's part: builds the scenes from the game's scripts and plays 0.02 s frames on typed lines.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// orc and slash are prefabs. They are built on the first call only, while no scene has been built
/// and Engine.objects is still null, so they belong to no scene, get no frames and are never found
/// by FindObjectsOfType.
/// </summary>
public static class Program
{
    static GameObject orc, slash;

    public static void Main()
    {
        Console.WriteLine(Open());
        // Each typed line is split on single spaces and answered with one reply line, until input
        // ends; a malformed move or any unknown command prints the usage text.
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(line.Split(' ') switch
            {
                ["click"] => Click(),
                ["move", var x, var y, var seconds] when int.TryParse(x, out int h) && int.TryParse(y, out int v)
                    && double.TryParse(seconds, out double s) => Move(h, v, s),
                _ => "click\nmove X Y SECONDS",
            });
    }

    public static string Open()
    {
        if (orc is null) // the prefabs, made once outside every scene
        {
            orc = new GameObject("Orc") { tag = "Orc" };
            orc.AddComponent<Orc>();
            orc.AddComponent<Collider2D>();
            slash = new GameObject("Slash");
            Add<Slash>(slash, "audioSource", slash.AddComponent<AudioSource>());
            slash.AddComponent<Collider2D>().size = new Vector2(3, 3);
        }
        Engine.build = Build;
        SceneManager.LoadScene("Menu");
        // One frame applies the pending "Menu" load, which runs Build and then Awake and Start, so
        // the reply already shows the new scene.
        return Move(0, 0, 0.02);
    }

    public static string Click()
    {
        // Every button in the loaded scene is pressed, and each scene built below has at most one;
        // the frame after it applies any scene load its listener asked for.
        foreach (var button in Object.FindObjectsOfType<Button>())
            button.onClick.Invoke();
        return Move(0, 0, 0.02);
    }

    public static string Move(float x, float y, double seconds)
    {
        // The axes stay set after Move returns, until the next Move overwrites them.
        Input.axes["Horizontal"] = x;
        Input.axes["Vertical"] = y;
        var scene = Engine.scene;
        // Math.Round gives 95 frames for 1.9 s, and 0 frames for 0.01 s because it rounds 0.5 to
        // even. The loop stops early once Engine.scene changes, so a scene change ends a long Move
        // after the new scene's first frame.
        for (int i = 0; i < Math.Round(seconds / 0.02) && Engine.scene == scene; i++)
            Engine.Frame(0.02f);
        // The reply starts with the scene name, followed by every text label with its line breaks
        // turned into spaces, for example "Gameplay | Score: 0 | Life: 100".
        var text = string.Join(" | ", Object.FindObjectsOfType<TMP_Text>().Select(label => label.text.Replace('\n', ' ')).Prepend(Engine.scene));
        if (Engine.scene != "Gameplay")
            return text;
        var hero = Hero.instance.transform.position;
        return text + $" | hero ({hero.x:0.00}, {hero.y:0.00}) | orcs {Object.FindObjectsOfType<Orc>().Length}";
    }

    /// <summary>
    /// Engine.Frame calls Build after it starts a fresh object list. Any name other than "Menu" and
    /// "Gameover" builds the gameplay scene.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "Menu")
            Add<MenuController>(null, "btnRestart", Add<Button>());
        else if (scene == "Gameover")
            Add<GameoverController>(null, "txtScore", Add<TMP_Text>(), "btnRestart", Add<Button>());
        else
        {
            Add<CameraFollow>().gameObject.AddComponent<Camera>().orthographicSize = 5;
            var hero = Add<Rigidbody2D>().gameObject;
            hero.AddComponent<Animator>();
            hero.AddComponent<Collider2D>();
            // The hero's attack field takes the slash prefab, not a scene object.
            Add<Hero>(hero, "attack", slash, "audioSource", hero.AddComponent<AudioSource>());
            Add<GameController>(null, "Enemy", orc, "txtScore", Add<TMP_Text>(), "txtLife", Add<TMP_Text>());
            // Side walls at x = ±30 are 1 wide and 40 tall. The walls at y = 16 and y = -15 are 70
            // wide and 1 tall, so their inner faces lie at x = ±29.5, y = 15.5 and y = -14.5.
            foreach (var (x, y) in new[] { (30, 0), (-30, 0), (0, 16), (0, -15) }) // just outside the hero's bounds
            {
                var wall = Add<Collider2D>();
                wall.gameObject.tag = "Wall";
                wall.transform.position = new Vector3(x, y);
                wall.size = x == 0 ? new Vector2(70, 1) : new Vector2(1, 40);
            }
        }
    }

    // Fills [SerializeField] fields by name, as Unity's serializer does.
    static T Add<T>(GameObject gameObject = null, params object[] fields) where T : Component, new()
    {
        // fields alternates names and values. Each name must be a non-public instance field that
        // GetField finds on T, or SetValue is called on null and throws.
        var script = (gameObject ?? new GameObject(typeof(T).Name)).AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
        return script;
    }
}
