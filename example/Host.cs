using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part, which Unity and its scene play in the game: builds in code the objects a scene
/// would hold, sets their fields as an inspector would, then reads the player's commands, one a
/// line, and runs a frame after each.
/// </summary>
public static class Host
{
    public const float Frame = 0.02f;

    public static void Main()
    {
        BuildScene();
        for (string line; (line = Console.ReadLine()) != null;)
            Run(line);
    }

    public static void BuildScene()
    {
        // Clear destroys whatever an earlier build left and forgets which components got Awake and
        // Start, so calling BuildScene again starts from an empty scene.
        Frames.Clear();
        GameObject panelFood = Panel("PanelFood"), panelBarn = Panel("PanelBarn"), panelFeed = Panel("PanelFeed");
        Add<GameManager>("GameManager");
        UIcontroller ui = Add<UIcontroller>("UIcontroller");
        ui.panelFood = panelFood;
        ui.panelBarn = panelBarn;
        ui.panelFeed = panelFeed;
        AudioManager audio = Add<AudioManager>("AudioManager");
        audio.audioSource = audio.gameObject.AddComponent<AudioSource>();
        audio.hetVang = new AudioClip { name = "hetvang" };
        audio.startPlant = new AudioClip { name = "startplant" };
        audio.havert = new AudioClip { name = "havert" };
        Add<EffectSprite>("EffectSprite");
        DialogTime dialog = Add<DialogTime>("DialogTime");
        // The time label starts inactive, so DialogTime.Update does nothing until SetTime turns it
        // on.
        dialog.text = Make("Text", dialog.gameObject, false).AddComponent<Text>();
        Add<Harvest>("Harvest");
        Add<Decorate>("Decorate").decorates = Sprites("decorate", 47);
        Add<ShopPlant>("ShopPlant");
        ShopBreed breed = Add<ShopBreed>("ShopBreed");
        breed.panelFeed = Enumerable.Range(0, 6).Select(i => Button(panelFeed, "" + i, "Cover", true)).ToArray();
        breed.dialogmessage = Make("DialogMessage", null, false);
        GameObject shop = Make("Shop");
        ShowBoardShop board = Add<ShowBoardShop>("ShowBoardShop");
        board.decorateShop = Enumerable.Range(0, 47).Select(i => Button(shop, "decorate" + i, "Panel", false)).ToArray();
        board.foodShop = Enumerable.Range(0, 8).Select(i => Button(shop, "food" + i, "Panel", false)).ToArray();
        board.fruitShop = Enumerable.Range(0, 5).Select(i => Button(shop, "fruit" + i, "Panel", false)).ToArray();
        board.barnShop = Enumerable.Range(0, 6).Select(i => Button(shop, "barn" + i, "Panel", false)).ToArray();
        // Two groups named 0 and 1 hold four plots each, named 0 to 3. Patch/1/3 is the last plot
        // of the second group, placed at (3, -1, 0), and Load's keys i.j follow the same indices.
        GameObject patch = Make("Patch");
        for (int i = 0; i < 2; i++)
        {
            GameObject group = Make("" + i, patch);
            for (int j = 0; j < 4; j++)
            {
                GameObject plot = Make("" + j, group);
                plot.transform.position = new Vector3(j, -i, 0);
                plot.AddComponent<SpriteRenderer>().enabled = false;
                Pacth pacth = plot.AddComponent<Pacth>();
                // Every public Sprite[] field of Pacth gets three sprites named after the field: a
                // field f gets f0, f1 and f2.
                foreach (FieldInfo field in typeof(Pacth).GetFields().Where(f => f.FieldType == typeof(Sprite[])))
                    field.SetValue(pacth, Sprites(field.Name, 3));
            }
        }
        GameObject barn = Make("Barn");
        for (int i = 0; i < 3; i++)
        {
            GameObject pen = Make("" + i, barn);
            pen.transform.position = new Vector3(i, 2, 0);
            pen.AddComponent<SpriteRenderer>().enabled = false;
            pen.AddComponent<Barn>();
        }
        // Save and Load get the Barn and Patch roots made above. Load reads the saved game in its
        // Awake, which first runs in the Step at the end of this method, after every object
        // exists.
        Save save = Add<Save>("Save");
        save.Barn = barn;
        save.Patch = patch;
        Load load = Add<Load>("Load");
        load.Barn = barn;
        load.Patch = patch;
        StartGame start = Add<StartGame>("StartGame");
        start.button = Add<Button>("StartButton");
        start.panelStart = Add<Animator>("PanelStart").gameObject;
        start.cameraB = Make("Camera");
        start.cameraB.AddComponent<Camera>().orthographicSize = 1;
        ShowItem items = Add<ShowItem>("Items");
        foreach (string name in new[] { "Item1", "Item2", "Item3", "Count", "Next", "Back", "Close" })
            Make(name, items.gameObject);
        items.txCount = items.transform.FindChild("Count").gameObject.AddComponent<Text>();
        // One frame, so that every component built above has had Awake and then Start before the
        // first command.
        Frames.Step(Frame);
    }

    /// <summary>
    /// Runs one command: tap PATH, PATH METHOD [ARG] (a button press), wait SECONDS or show PATH;
    /// then one frame.
    /// </summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            // The tap, wait and show forms are tested first, so two words starting with one of
            // those keywords are never taken as a press. GameManager ConfirmSprite, for example,
            // calls that method with no argument.
            if (words.Length == 2 && words[0] == "tap")
                Find(words[1]).SendMessage("OnMouseUp");
            else if (words.Length == 2 && words[0] == "wait")
                Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
            else if (words.Length == 2 && words[0] == "show")
                Show(words[1]);
            else if (words.Length == 2 || words.Length == 3)
                Press(Find(words[0]), words[1], words.Skip(2).FirstOrDefault());
            else if (words.Length > 0)
                throw new ArgumentException("unknown command: " + line);
        }
        catch (Exception e)
        {
            // A method run through MethodInfo.Invoke throws its error wrapped in a
            // TargetInvocationException, so the inner message is the game's own.
            Console.WriteLine("error: " + (e.InnerException ?? e).Message);
        }
        Frames.Step(Frame);
    }

    /// <summary>The object at a path of names from a root object down, split by '/'.</summary>
    public static GameObject Find(string path)
    {
        string[] names = path.Split('/');
        // Among roots with the same name, the one made first wins, and each later name picks the
        // first child with that name. A missing step stays null until the throw. Patch/1/3 goes to
        // root Patch, then child 1, then child 3.
        Transform found = Frames.roots.FirstOrDefault(go => go.name == names[0])?.transform;
        foreach (string name in names.Skip(1))
            found = found?.FindChild(name);
        return found?.gameObject ?? throw new ArgumentException("no object at " + path);
    }

    static void Press(GameObject go, string methodName, string arg)
    {
        Component target = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethod(methodName) != null)
            ?? throw new ArgumentException("no method " + methodName + " on " + go.name);
        MethodInfo method = target.GetType().GetMethod(methodName);
        // Every parameter is built from the same single argument. A GameObject parameter takes it
        // as a path for Find, and any other type is converted, so X M 3 passes the number 3 to
        // M(int) and the object at path 3 to M(GameObject).
        object[] args = method.GetParameters().Select(p => p.ParameterType == typeof(GameObject) ? Find(arg)
            : Convert.ChangeType(arg, p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(target, args);
    }

    /// <summary>Runs frames for that many seconds of real time.</summary>
    static void Wait(float seconds)
    {
        Stopwatch clock = Stopwatch.StartNew();
        // Scene time follows the wall clock: each frame is stepped by the real time since the
        // last, about 20 ms. The game's timers compare DateTime.Now, so they only run down if real
        // time passes. The loop stops once the total reaches seconds, so wait 0.05 runs about
        // three frames before Run adds its own.
        for (double last = 0, now; last < seconds; last = now)
        {
            Thread.Sleep(20);
            now = clock.Elapsed.TotalSeconds;
            Frames.Step((float)(now - last));
        }
    }

    /// <summary>Prints whether the object is active, then its components' public fields and
    /// properties, arrays left out.</summary>
    static void Show(string path)
    {
        GameObject go = Find(path);
        Console.WriteLine(path + " active=" + go.activeSelf);
        foreach (Component component in go.GetComponents<Component>())
            foreach (MemberInfo member in component.GetType().GetMembers(BindingFlags.Public | BindingFlags.Instance))
            {
                // Methods give no type and are skipped, as are arrays and the members that
                // Component and Object declare, such as gameObject, transform and name. A member
                // declared on Behaviour, such as enabled, is still listed.
                Type type = (member as FieldInfo)?.FieldType ?? (member as PropertyInfo)?.PropertyType;
                if (type != null && !type.IsArray && member.DeclaringType != typeof(Component) && member.DeclaringType != typeof(UnityEngine.Object))
                    Console.WriteLine(component.GetType().Name + "." + member.Name + " = "
                        + ((member as FieldInfo)?.GetValue(component) ?? (member as PropertyInfo)?.GetValue(component)));
            }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name) where T : Component, new()
    {
        return Make(name).AddComponent<T>();
    }

    static GameObject Panel(string name)
    {
        GameObject panel = Make(name, null, false);
        panel.AddComponent<ScalePanelShop>();
        return panel;
    }

    /// <summary>A button with a cover child, shown while the button is locked.</summary>
    static GameObject Button(GameObject parent, string name, string cover, bool enabled)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Button>().enabled = enabled;
        Make(cover, button);
        return button;
    }

    static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }
}
