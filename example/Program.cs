// The start: does the engine's part for the one scene "NewGame". It builds the scene in code as the
// editor would have wired it, runs the frames, turns typed commands into clicks, keys and waiting,
// and shows the screen as text. Sprites and meshes are blank placeholders with names.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using utilities;

public static class NewGame
{
    /// <summary>
    /// This is the game time of one simulated frame. Player.Do turns a wait into whole frames of
    /// this length, so "wait 0.5" runs Math.Round(0.5 / 0.1) = 5 frames, and Time.time grows by 0.1
    /// each frame.
    /// </summary>
    public const float Step = 0.1f;

    /// <summary>
    /// These colors are handed to the cost labels by resource type, and the tests compare label
    /// colors against these same fields.
    /// </summary>
    public static readonly Color woodColor = new Color(0.6f, 0.4f, 0.2f), fishColor = new Color(0.2f, 0.6f, 1f), coinColor = new Color(1f, 0.8f, 0f);
    /// <summary>
    /// These are the sprites shared by all buttons and shop items. Tests and Look tell sprites
    /// apart only by name, such as "wood".
    /// </summary>
    public static readonly Sprite woodSprite = Blank("wood"), fishSprite = Blank("fish"), coinSprite = Blank("coin");

    /// <summary>
    /// Clearing quit first lets a new run or test go on after an earlier "key escape". LoadScene
    /// then marks every object left from an earlier scene destroyed, runs Build, wakes the new
    /// roots and starts them.
    /// </summary>
    public static void Start()
    {
        Engine.quit = false;
        Engine.RegisterScene("NewGame", Build);
        Engine.LoadScene("NewGame");
    }

    /// <summary>
    /// Nothing built here is awoken yet. LoadScene wakes the roots only after Build returns, and
    /// Engine.Awake skips inactive objects, so everything left hidden here (shop, panels, timers,
    /// templates) wakes only when it is first shown.
    /// </summary>
    static void Build()
    {
        // This is created first, so Camera.main, which takes the first active object with a
        // Camera, returns this one.
        Make("Main Camera", null, new Vector3(0, 10, -10)).AddComponent<Camera>();

        GameObject bar = Make("Bar");
        UIManager ui = bar.AddComponent<UIManager>();
        Set(ui, "woodText", Label("WoodText", bar), "fishText", Label("FishText", bar), "coinText", Label("CoinText", bar));
        // The starting stock is 10 wood, 5 fish and 15 coin, which the tests read back as "10 5
        // 15".
        Set(Make("PlayerManager").AddComponent<PlayerManager>(), "uiManager", ui, "initialWoodResources", new Resource(10, ResourceType.Wood),
            "initialFishResources", new Resource(5, ResourceType.Fish), "initialCoinResources", new Resource(15, ResourceType.Coin));

        GameManager gm = Make("GameManager").AddComponent<GameManager>();
        GameObject prefabs = Make("Prefabs");
        // The dragon templates sit under this inactive object, so they never wake, start or
        // update, and Find cannot reach them. Instantiate copies each object's own activeSelf, so
        // a copy of the active template root placed under Dragons does run.
        prefabs.SetActive(false);
        string[] ids = { "1", "2" };
        // Nests and templates are both built from ids in the same order, so index 0 holds nest 1
        // and dragon 1. ToArray creates the objects right here rather than when the arrays are
        // first read.
        Set(gm, "nests", ids.Select(id => NestAt(id)).ToArray(), "dragonsData", ids.Select(id => DragonPrefab(id, prefabs)).ToArray(),
            "dragonsParent", Make("Dragons").transform);
        gm.victory = Panel("Victory", gm);
        gm.gameover = Panel("GameOver", gm);

        // The arguments are type, quantity, cooldown in seconds and upgrade cost. Forest rank 0
        // gives 5 wood every 60 s and costs 10 wood to upgrade; rank 1 gives 10 wood every 30 s
        // and shows a cost of 20.
        StructureAt("Forest", -6, StructureRank(ResourceType.Wood, 5, 60, 10), StructureRank(ResourceType.Wood, 10, 30, 20));
        // The Lake gives 10 fish every 5 s at rank 0 and 20 at rank 1. Its upgrade is also paid in
        // wood, because StructureRank fixes the cost type.
        StructureAt("Lake", 6, StructureRank(ResourceType.Fish, 10, 5, 10), StructureRank(ResourceType.Fish, 20, 5, 20));

        GameObject shop = Make("Shop");
        GoShop goShop = Make("ShopButton").AddComponent<GoShop>();
        goShop.yourButton = ButtonOn(goShop.gameObject, goShop.OpenShop);
        // CloseShop is a child of the shop, so it is on screen only while the shop is open.
        GoToScene close = Make("CloseShop", shop).AddComponent<GoToScene>();
        close.yourButton = ButtonOn(close.gameObject, close.CloseShop);
        // GoShop and GoToScene receive the same shop object: one shows it and the other hides it.
        Set(goShop, "panel", shop);
        Set(close, "panel", shop);
        foreach (string id in ids)
        {
            BuyEgg egg = Make("Egg" + id, shop).AddComponent<BuyEgg>();
            // Each iteration's lambda captures its own id and egg, so Egg1 calls Buy("1") and Egg2
            // calls Buy("2").
            ButtonOn(egg.gameObject, () => egg.Buy(id));
            Set(egg, "resourceCostEgg", new Resource(10, ResourceType.Coin), "textMeshPro", egg.gameObject.AddComponent<TextMeshProUGUI>());
            Style(egg);
            egg.icona = Icon("Egg" + id + "Icon", egg.gameObject);
        }
        Pack1 pack = Make("Pack", shop).AddComponent<Pack1>();
        ButtonOn(pack.gameObject, pack.BuyPack);
        // The pack trades 5 fish for 10 coin, so the starting 5 fish and 15 coin become 0 fish and
        // 25 coin.
        Set(pack, "resourceBill", new Resource(5, ResourceType.Fish), "resourceChange", new Resource(10, ResourceType.Coin),
            "textMeshPro", pack.gameObject.AddComponent<TextMeshProUGUI>(), "textMeshProC", Label("PackProduct", pack.gameObject),
            "woodSpriteP", Blank("wood pack"), "fishSpriteP", Blank("fish pack"), "coinSpriteP", Blank("coin pack"));
        Style(pack);
        pack.icona = Icon("PackIcon", pack.gameObject);
        pack.immagineProdotto = Icon("PackProductImage", pack.gameObject);
        // The shop is hidden only after all its children exist. Its items wake when ShopButton
        // first shows it, and because that click runs as frame input, their Start runs later in
        // the same frame, before any Update.
        shop.SetActive(false);
    }

    static Nest NestAt(string id)
    {
        // Nest "1" sits at x -2 and any other id at x 2, the same offsets as the matching dragon
        // template.
        Nest nest = Make("Nest" + id, null, new Vector3(id == "1" ? -2 : 2, 0, 4)).AddComponent<Nest>();
        nest.id = id;
        return nest;
    }

    // Rank 0 is the egg, 1 young, 2 adult: food, patience, cooldown, threshold.
    static Dragon DragonPrefab(string id, GameObject prefabs)
    {
        GameObject go = Make("Dragon" + id, prefabs, new Vector3(id == "1" ? -2 : 2, 0, 4));
        Dragon dragon = go.AddComponent<Dragon>();
        dragon.id = id;
        // Each of these lines makes the mesh object, stores it in the mesh field, and stores its
        // new Animator in the matching animator field.
        dragon.eggAnimator = (dragon.eggMesh = Make("EggMesh" + id, go)).AddComponent<Animator>();
        dragon.youngAnimator = (dragon.youngMesh = Make("YoungMesh" + id, go)).AddComponent<Animator>();
        dragon.adultAnimator = (dragon.adultMesh = Make("AdultMesh" + id, go)).AddComponent<Animator>();
        // Only the egg mesh shows at first; the young and adult meshes start hidden.
        dragon.youngMesh.SetActive(false);
        dragon.adultMesh.SetActive(false);
        GameObject patience = Make("Patience" + id, go);
        PatienceDragonTimer timer = patience.AddComponent<PatienceDragonTimer>();
        UnityEvent ended = new UnityEvent();
        // The listener is bound to this template's Dragon. When Instantiate copies the template,
        // UnityEvent.Copy rebinds it through the copy map, so each copy's timer calls its own
        // dragon.
        ended.AddListener(dragon.AfterPatienceEnded);
        Set(timer, "timeText", patience.AddComponent<TextMeshProUGUI>(), "OnPatienceEnded", ended);
        patience.SetActive(false);
        UpgradeButton feed = CostButton("Feed" + id, go, dragon.GiveFood);
        feed.gameObject.SetActive(false);
        // Make adds the parent's position, so Label1 starts at (-2, 0, 4) + (0, 2, 0) = (-2, 2,
        // 4).
        GameObject label = Make("Label" + id, go, new Vector3(0, 2, 0));
        label.AddComponent<TextMeshProUGUI>().text = "Drago " + id;
        label.AddComponent<UILookAt>();
        // The young rank asks for 5 food with 20 s patience, a 10 s cooldown and threshold 10. The
        // adult rank asks for 10 food with threshold 30.
        Set(dragon, "myUpgrades", Data(DragonRank(0, 0, 0, 0), DragonRank(5, 20, 10, 10), DragonRank(10, 20, 10, 30)), "patienceTimer", timer, "hungryButton", feed);
        return dragon;
    }

    static void StructureAt(string name, float x, params IdSO[] ranks)
    {
        Structure structure = Make(name, null, new Vector3(x, 0, 0)).AddComponent<Structure>();
        GameObject timerObject = Make(name + "Timer", structure.gameObject);
        StructureTimer timer = timerObject.AddComponent<StructureTimer>();
        // The timer is a hidden child named after its structure, so Forest gets ForestTimer.
        Set(timer, "timeText", timerObject.AddComponent<TextMeshProUGUI>(), "structure", structure);
        timerObject.SetActive(false);
        structure.vfx = Make(name + "VFX", structure.gameObject).AddComponent<ParticleSystem>();
        // The timer's two events drive the structure's particles: they play when resources can be
        // collected and stop when they cannot.
        timer.resourcesRetrievable.AddListener(structure.PlayVFX);
        timer.resourcesNotRetrievable.AddListener(structure.StopVFX);
        // The upgrade button is named after the structure, for example ForestUpgrade with the icon
        // ForestUpgradeIcon.
        Set(structure, "myUpgrades", Data(ranks), "timer", timer, "upgradeButton", CostButton(name + "Upgrade", structure.gameObject, structure.UpgradeStructure));
    }

    static GameObject Panel(string name, GameManager gm)
    {
        GameObject panel = Make(name);
        // The replay button is named after its panel, so the tests click GameOverPlayAgain.
        ButtonOn(Make(name + "PlayAgain", panel), gm.PlayAgain);
        panel.SetActive(false);
        return panel;
    }

    /// <summary>
    /// A cost button carries both a Button, which Player.Click invokes, and an UpgradeButton that
    /// writes the cost to the same object's text and to a child icon. Only the wood and fish colors
    /// and sprites are given to it.
    /// </summary>
    static UpgradeButton CostButton(string name, GameObject parent, UnityAction click)
    {
        GameObject go = Make(name, parent);
        ButtonOn(go, click);
        UpgradeButton button = go.AddComponent<UpgradeButton>();
        Set(button, "costText", go.AddComponent<TextMeshProUGUI>(), "icon", Icon(name + "Icon", go));
        button.woodColor = woodColor;
        button.fishColor = fishColor;
        button.wood = woodSprite;
        button.fish = fishSprite;
        return button;
    }

    static void Style(MonoBehaviour item)
    {
        Set(item, "woodColor", woodColor, "fishColor", fishColor, "coinColor", coinColor, "woodSprite", woodSprite, "fishSprite", fishSprite, "coinSprite", coinSprite);
    }

    static Structure_SO StructureRank(ResourceType type, int quantity, float coolDown, int upgradeCost)
    {
        Structure_SO rank = ScriptableObject.CreateInstance<Structure_SO>();
        rank.resourcesProducedType = type;
        rank.resourcesProducedQuantity = quantity;
        rank.coolDown = coolDown;
        rank.upgradeCostQuantity = upgradeCost;
        // Every structure rank is paid for in wood, whatever it produces.
        rank.upgradeCostType = ResourceType.Wood;
        return rank;
    }

    static Dragon_SO DragonRank(int food, float patience, float coolDown, int threshold)
    {
        Dragon_SO rank = ScriptableObject.CreateInstance<Dragon_SO>();
        rank.foodQuantity = food;
        rank.patience = patience;
        rank.coolDown = coolDown;
        rank.upgradeThreshold = threshold;
        return rank;
    }

    static UpgradeDataSO Data(params IdSO[] ranks)
    {
        UpgradeDataSO data = ScriptableObject.CreateInstance<UpgradeDataSO>();
        // The ranks keep their argument order, so the first one passed becomes rank 0.
        data.myList.AddRange(ranks);
        return data;
    }

    static GameObject Make(string name, GameObject parent = null, Vector3 offset = default)
    {
        GameObject go = new GameObject(name);
        // A null parent makes the object a root, which Engine.Roots and Look list at the top
        // level.
        go.transform.SetParent(parent?.transform);
        Vector3 origin = parent?.transform.position ?? default;
        // The position is fixed once, at creation, as the parent's position plus the offset. With
        // no parent, the origin is (0, 0, 0).
        go.transform.position = new Vector3(origin.x + offset.x, origin.y + offset.y, origin.z + offset.z);
        return go;
    }

    static TextMeshProUGUI Label(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<TextMeshProUGUI>();
    }

    static GameObject Icon(string name, GameObject parent)
    {
        GameObject icon = Make(name, parent);
        icon.AddComponent<Image>();
        return icon;
    }

    static Button ButtonOn(GameObject go, UnityAction click)
    {
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button;
    }

    static Sprite Blank(string name)
    {
        return new Sprite { name = name };
    }

    // As the serializer sets [SerializeField] fields: name, value, name, value...
    static void Set(object target, params object[] fields)
    {
        // Names are read as name, value pairs. A name that is not an instance field of the
        // target's own type (private fields of base classes are not found) makes GetField return
        // null, and SetValue then throws. An odd count throws at fields[i + 1].
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}

/// <summary>
/// The player's commands: click NAME, wait SECONDS, key escape, look.
/// </summary>
public static class Player
{
    public static void Do(string line)
    {
        // Only the first space splits the line, so "click Main Camera" keeps the whole name "Main
        // Camera".
        string[] words = line.Trim().Split(' ', 2);
        string argument = words.Length > 1 ? words[1] : "";
        if (words[0] == "click")
        {
            Click(argument);
        }
        else if (words[0] == "wait" && float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // The wait rounds to whole frames and stops early once quit is set. A negative wait
            // runs no frames, and a wait that fails to parse falls through to the help line.
            for (int frame = (int)Math.Round(seconds / NewGame.Step); frame > 0 && !Engine.quit; frame--)
            {
                Engine.Frame(NewGame.Step);
            }
        }
        else if (line.Trim() == "key escape")
        {
            // The key is released as the frame's input, so Input.GetKeyUp(Escape) holds through
            // that frame's Update and is cleared at its end.
            Engine.Frame(NewGame.Step, () => Engine.ReleaseKey(KeyCode.Escape));
        }
        else if (words[0] == "look")
        {
            // Printing the screen passes no game time.
            Console.Write(Look());
        }
        else if (words[0] != "")
        {
            // An empty line is ignored without printing the help text.
            Console.WriteLine("commands: click NAME, wait SECONDS, key escape, look");
        }
    }

    /// <summary>
    /// The mouse on an object on screen: its Button's onClick, else its OnMouseDown.
    /// </summary>
    public static void Click(string name)
    {
        // Find sees only active objects, so clicking a hidden button reports it as not on screen,
        // and no frame runs.
        GameObject target = GameObject.Find(name);
        if (target == null)
        {
            Console.WriteLine(name + " is not on screen");
            return;
        }
        Button button = target.GetComponent<Button>();
        // The click runs as one frame's input, before that frame's Start and Update calls. Without
        // a Button, as with Forest and Lake, every MonoBehaviour on the object that has a
        // parameterless OnMouseDown gets that call.
        Engine.Frame(NewGame.Step, () =>
        {
            if (button != null)
            {
                button.onClick.Invoke();
            }
            else
            {
                target.SendMessage("OnMouseDown");
            }
        });
    }

    public static string Look()
    {
        StringBuilder screen = new StringBuilder();
        // The roots are copied to a list first and printed in creation order.
        foreach (GameObject root in Engine.Roots.ToList())
        {
            Show(root, 0, screen);
        }
        return screen.ToString();
    }

    static void Show(GameObject o, int depth, StringBuilder screen)
    {
        // A hidden object also hides its whole subtree from the screen.
        if (!o.activeSelf)
        {
            return;
        }
        screen.Append(new string(' ', depth * 2)).Append(o.name);
        TextMeshProUGUI text = o.GetComponent<TextMeshProUGUI>();
        if (text != null)
        {
            // Each color channel becomes two hex digits by truncation, so woodColor prints
            // #996633: 0.6 × 255 = 153 = 0x99, 0.4 gives 102 = 0x66, and 0.2 gives 51 = 0x33.
            screen.Append($" \"{text.text}\" #{(int)(text.color.r * 255):X2}{(int)(text.color.g * 255):X2}{(int)(text.color.b * 255):X2}");
        }
        Image image = o.GetComponent<Image>();
        if (image != null)
        {
            screen.Append(" [" + (image.sprite == null ? "" : image.sprite.name) + "]");
        }
        Animator animator = o.GetComponent<Animator>();
        // Only these two Animator flags are printed, and each only while it is true.
        foreach (string parameter in new[] { "AnimationStart", "IsAngry" }.Where(p => animator != null && animator.GetBool(p)))
        {
            screen.Append(" " + parameter);
        }
        ParticleSystem particles = o.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            screen.Append(particles.isPlaying ? " particles playing" : " particles stopped");
        }
        if (o.GetComponent<UILookAt>() != null)
        {
            // This prints the direction set by the last LookAt, in Vector3's two-decimal form.
            screen.Append(" faces " + o.transform.forward);
        }
        screen.AppendLine();
        foreach (Transform child in o.transform)
        {
            Show(child.gameObject, depth + 1, screen);
        }
    }
}

public static class Program
{
    public static void Main()
    {
        NewGame.Start();
        Console.Write(Player.Look());
        string line;
        // Input is read until it ends or until a frame sets quit.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
        {
            Player.Do(line);
        }
    }
}
