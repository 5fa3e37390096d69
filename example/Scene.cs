/*
 * Builds the game's scene in code: Make creates objects inactive and queues them, Add attaches
 * components and sets their serialized fields by name, and Load then activates the queue, so each
 * Awake sees its fields already set. The constructor wires the objects, clones one ball and builds
 * a block, and Drag and Release drive the stub Input over engine frames.
 */
using System.Collections.Generic;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// builds in code the scene that unity would load, as the host does
public class Scene
{
    public GameObject ballPrefab;
    public Collider2D deadZone;
    public Transform guides;
    public BallLauncher launcher;
    public Block block;
    public Animator hype;
    public AudioSource[] sounds;
    public GameObject speedUpButton;
    public Sprite[] speedUpSprites = { new Sprite(), new Sprite(), new Sprite() };
    public Text bankText;
    public SpeedUpController speedUp;
    public PiggyBank piggyBank;

    private List<GameObject> loading = new List<GameObject>();
    /// <summary>
    /// Green at 0 to red at 1, shared by the launcher and each block; health 3 of maxHealth 10
    /// reads it at 0.3, which blends to red 0.3 and green 0.7.
    /// </summary>
    private Gradient gradient = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(0, 1, 0), 0), new GradientColorKey(new Color(1, 0, 0), 1) } };

    public Scene()
    {
        // Size 10 over 1920 pixels makes a pixel 20/1920 units, so screen point (540, 400) maps to
        // world (0, -5.8), inside the input target.
        Add<Camera>(Make("Main Camera", "MainCamera"), "orthographicSize", 10f);

        // The template never goes through Load, so it stays inactive and its Ball wakes only in
        // copies.
        ballPrefab = Sprite("Ball");
        Add<Rigidbody2D>(ballPrefab);
        Add<BoxCollider2D>(ballPrefab);
        Add<Ball>(ballPrefab);
        Add<GravityOverTime>(ballPrefab);
        GameObject ballWrapper = Make("BallWrapper", "BallWrapper");
        Transform levelStartPoint = Make("LevelStartPoint").transform;
        levelStartPoint.position = new Vector3(0, -8, 0);

        // the button starts hidden
        speedUpButton = Prefab("SpeedUpButton");
        Add<Image>(speedUpButton);
        speedUp = Add<SpeedUpController>(Make("SpeedUpController"), "speedUpButton", speedUpButton, "speedUpSprites", speedUpSprites, "stickySpeedToggle", Add<Toggle>(Make("StickySpeedToggle")));
        Add<GameController>(Make("GameController"), "ballPrefab", ballPrefab, "ballWrapper", ballWrapper, "levelStartPoint", levelStartPoint, "ballSpeed", 20f, "speedUpController", speedUp);

        GameObject deadZoneObject = Make("DeadZone", "DeadZone");
        deadZoneObject.transform.position = new Vector3(0, -11, 0);
        // Tagged DeadZone, which is what Ball's trigger handler checks; it spans 20 by 1 at y -11.
        deadZone = Add<BoxCollider2D>(deadZoneObject, "size", new Vector2(20, 1));
        // the lower half of the screen
        GameObject inputTarget = Make("InputTarget");
        inputTarget.transform.position = new Vector3(0, -5, 0);
        // Centred at y -5 with height 10, it covers y -10 to 0 and x -10 to 10.
        Add<BoxCollider2D>(inputTarget, "size", new Vector2(20, 10));

        GameObject launcherObject = Make("Launcher");
        Add<MobileInput>(launcherObject);
        guides = Make("GuideWrapper").transform;
        Add<BallGuide>(launcherObject, "guidePrefab", Sprite("Guide"), "guideArrowPrefab", Sprite("GuideArrow"), "guideWrapper", guides);
        launcher = Add<BallLauncher>(launcherObject, "inputTarget", inputTarget, "ballPrefab", ballPrefab, "ballGradient", gradient);

        hype = Add<Animator>(Make("Hype"));
        Add<BlockController>(Make("BlockController"), "blockParticles", Prefab("BlockParticles"), "hypeAnimator", hype);
        GameObject audio = Make("AudioManager");
        sounds = new[] { Sound(audio, "Block"), Sound(audio, "Clone") };
        Add<AudioManager>(audio, "sounds", sounds);
        GameObject piggyBankObject = Make("PiggyBank");
        Add<Animator>(piggyBankObject);
        piggyBank = Add<PiggyBank>(piggyBankObject, "bankText", bankText = Add<Text>(Make("BankText")));
        Load();

        // Cloned after Load and parented to the wrapper so Ballz lists it; Instantiate activates
        // the copy, which wakes its Ball.
        Object.Instantiate(ballPrefab, levelStartPoint.position, Quaternion.identity, ballWrapper.transform);
        block = MakeBlock(3, new Vector3(0, 5, 0));
    }

    // a block with its health text as first child
    public Block MakeBlock(int health, Vector3 position)
    {
        GameObject blockObject = Make("Block");
        blockObject.transform.position = position;
        // Made right after the block, so it is the block's first child; Load wakes it after the
        // block, since the block's wake skips children that are still inactive.
        Add<TextMeshPro>(Make("HealthText")).transform.SetParent(blockObject.transform);
        Add<SpriteRenderer>(blockObject);
        Add<ColourShift>(blockObject, "gradient", gradient, "maxHealth", 10f);
        Block newBlock = Add<Block>(blockObject, "health", health);
        Load();
        return newBlock;
    }

    public int GuidesShown()
    {
        int shown = 0;
        foreach (Transform guide in guides)
        {
            shown += guide.GetComponent<Renderer>().enabled ? 1 : 0;
        }
        return shown;
    }

    // the host's pointer: a press at one screen point dragged to another, then the release
    public static void Drag(Vector3 from, Vector3 to)
    {
        // The first frame presses with the button not held before, so MobileInput stores from as
        // its start; the next two hold at to, giving (540, 400) to (560, 300) a delta of (20,
        // -100).
        Input.mousePosition = from;
        Input.mouseHeld = true;
        Engine.Frame(0.02f);
        Input.mousePosition = to;
        Engine.Frame(0.02f);
        Engine.Frame(0.02f);
    }

    public static void Release()
    {
        // The first frame reports the release with the last delta; the second sees neither hold
        // nor release, so the delta is zero.
        Input.mouseHeld = false;
        Engine.Frame(0.02f);
        Engine.Frame(0.02f);
    }

    // a scene object is built inactive and activated once its fields are set
    public GameObject Make(string name, string tag = "Untagged")
    {
        GameObject made = Prefab(name);
        made.tag = tag;
        loading.Add(made);
        return made;
    }

    public void Load()
    {
        // Clearing keeps a later Load, as in MakeBlock, from reactivating these objects.
        loading.ForEach(made => made.SetActive(true));
        loading.Clear();
    }

    // a prefab is an inactive object
    public static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    // sets serialized fields by name, as unity's loader does
    public static T Add<T>(GameObject owner, params object[] fields) where T : Component, new()
    {
        T component = owner.AddComponent<T>();
        // Arguments are name, value pairs; an unknown name leaves GetField null so SetValue
        // throws, and an odd count runs past the array.
        for (int i = 0; i < fields.Length; i += 2)
        {
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        }
        return component;
    }

    private GameObject Sprite(string name)
    {
        GameObject prefab = Prefab(name);
        Add<SpriteRenderer>(prefab);
        return prefab;
    }

    private AudioSource Sound(GameObject owner, string clipName)
    {
        return Add<AudioSource>(owner, "clip", new AudioClip { name = clipName });
    }
}
