/*
 * Builds the one scene each time the engine loads it, reading the three static fields that Program
 * sets before Engine.Begin; being static, they hold the same values on every rebuild. Other code
 * reaches objects by name (Program's tables, the GameObject.Find calls below), so names here must
 * match. Levels and effects are prefabs, which MakePrefab keeps out of the scene with their
 * children.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene as the editor would hold it: cameras, player, managers, menu panels,
/// a background and three level prefabs, with blank placeholders for art and sound.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The player's ground mask is 1 &lt;&lt; 8 = 256, with only bit 8 set, so only the platforms
    /// and the ceiling count as ground; obstacles and finish are not put on this layer.
    /// </summary>
    public const int groundLayer = 8;

    public static bool testLevel;

    public static int testLevelNumber;

    public static bool clearAllData;

    public static void Build()
    {
        // The second camera is a child of the main one at local zero, so both share a position;
        // the first camera sits on the same object as CameraManager.
        GameObject main = new GameObject("Main Camera");
        main.transform.position = new Vector3(0f, 1f, -10f);
        CameraManager cameraManager = main.AddComponent<CameraManager>();
        cameraManager.FirstCamera = main.AddComponent<Camera>();
        cameraManager.SecondCamera = Child(main, "SecondCamera", Vector3.zero).AddComponent<Camera>();

        GameObject body = new GameObject("Player") { tag = "Player" };
        body.transform.position = new Vector3(0f, 3f, 0f);
        body.AddComponent<Rigidbody2D>();
        body.AddComponent<Animator>();
        body.AddComponent<BoxCollider2D>();
        Player player = body.AddComponent<Player>();
        player.whatIsGround = 1 << groundLayer;
        player.PlayerImage = Child(body, "PlayerImage", Vector3.zero);
        player.DeadFx = Prefab("DeadFx");
        player.soundJump = new AudioClip("Jump");
        player.soundDead = new AudioClip("Dead");
        player.soundSuccess = new AudioClip("Success");
        player.soundDrop = new AudioClip("Drop");

        GameObject managers = new GameObject("GameManager");
        LevelManager levels = managers.AddComponent<LevelManager>();
        levels.spawnPoint = Child(managers, "SpawnPoint", new Vector3(20f, 0f, 0f)).transform;
        levels.testLevel = testLevel;
        levels.testLevelNumber = testLevelNumber;
        // Obstacles are 0.5 square and the platform spans y -0.25 to 0.25. So one at y 0.5 sits on
        // top, Level2's second at -0.5 hangs beneath it, and Level3's second at 3.75 spans 3.5 to
        // 4.0, touching its ceiling's underside.
        levels.levelList = new[]
        {
            Level("Level1", PlatformLevel.PlayerMode.Jump, PlatformLevel.CameraMode.SwitchCamera, PlatformLevel.CameraRotate.None, 3.6f, new Vector3(8f, 0.5f, 0f), new Vector3(16f, 0.5f, 0f)),
            Level("Level2", PlatformLevel.PlayerMode.Mirror, PlatformLevel.CameraMode.FirstCamera, PlatformLevel.CameraRotate.RotateLeft, 3.6f, new Vector3(8f, 0.5f, 0f), new Vector3(16f, -0.5f, 0f)),
            Level("Level3", PlatformLevel.PlayerMode.Gravity, PlatformLevel.CameraMode.SecondCamera, PlatformLevel.CameraRotate.PingPong, 5f, new Vector3(8f, 0.5f, 0f), new Vector3(16f, 3.75f, 0f)),
        };
        // levelList[2] is Level3, so only that level gets a ceiling: 30 wide like the platform,
        // centred at y 4.25 and on the ground layer.
        Box(levels.levelList[2], "Ceiling", new Vector3(13f, 4.25f, 0f), new Vector2(30f, 0.5f)).layer = groundLayer;
        managers.AddComponent<GameManager>().clearAllData = clearAllData;

        GameObject canvas = new GameObject("Canvas");
        MenuManager menu = canvas.AddComponent<MenuManager>();
        menu.Menu = Panel(canvas, "Menu", "NewGame", "Continue", "Sound", "OpenStoreLink");
        Menu_UI menuUI = menu.Menu.AddComponent<Menu_UI>();
        // These Find calls must follow the Panel call above, which creates the children they look
        // up.
        menuUI.NewGame = GameObject.Find("NewGame");
        menuUI.Continue = GameObject.Find("Continue");
        // Labels are added after the buttons, so Look lists a panel's buttons first.
        menuUI.currentLevel = Label(menu.Menu, "currentLevel");
        menuUI.soundText = Label(menu.Menu, "soundText");
        menu.AskForNewGame = Panel(canvas, "AskForNewGame", "StartNewGame", "BackToMenu");
        menu.UI = Panel(canvas, "UI");
        menu.levelText = Label(menu.UI, "levelText");
        menu.levelText.gameObject.AddComponent<Animator>();
        menu.attemptText = Label(menu.UI, "attemptText");
        menu.CompleteGame = Panel(canvas, "CompleteGame", "Restart");
        menu.attemptTextComplete = Label(menu.CompleteGame, "attemptTextComplete");
        menu.complete_best_attempt = Label(menu.CompleteGame, "complete_best_attempt");
        menu.RateUsPopup = Panel(canvas, "RateUsPopup", "RateBtnYes", "RateBtnNo");

        SoundManager sound = new GameObject("SoundManager").AddComponent<SoundManager>();
        // PlaySfx by name matches these clip names, so the game must ask for exactly these.
        sound.clips = new[] { new AudioClip("Click"), new AudioClip("ShowUp") };
        sound.music = new AudioClip("Music");
        new GameObject("AdsManager").AddComponent<AdsManager>();
        new GameObject("PushNotificationsManager").AddComponent<PushNotificationsManager>();

        FollowObject background = new GameObject("Background").AddComponent<FollowObject>();
        background.target = main;
        background.followY = false;
        background.followZ = false;
    }

    /// <summary>
    /// A level prefab: a solid platform on the ground layer, "Dead" obstacles and a finish trigger.
    /// </summary>
    private static GameObject Level(string name, PlatformLevel.PlayerMode mode, PlatformLevel.CameraMode view, PlatformLevel.CameraRotate turn, float size, params Vector3[] obstacles)
    {
        // Each call makes a fresh prefab root, and its own FinishFX prefab below, so three of each
        // exist.
        GameObject root = Prefab(name);
        PlatformLevel level = root.AddComponent<PlatformLevel>();
        level.playerMode = mode;
        level.cameraMode = view;
        level.cameraRotate = turn;
        level.cameraSize = size;
        // At local x 13 and 30 wide, the platform spans x -2 to 28, past the finish at 24.
        Box(root, "Platform", new Vector3(13f, 0f, 0f), new Vector2(30f, 0.5f)).layer = groundLayer;
        foreach (Vector3 place in obstacles)
        {
            Box(root, "Obstacle", place, new Vector2(0.5f, 0.5f)).tag = "Dead";
        }
        // The finish is 1 wide and 8 tall, spanning x 23.5 to 24.5 and y -2 to 6 in the level, and
        // is made a trigger rather than solid.
        GameObject finish = Box(root, "FinishPoint", new Vector3(24f, 2f, 0f), new Vector2(1f, 8f));
        finish.GetComponent<BoxCollider2D>().isTrigger = true;
        finish.AddComponent<FinishPoint>().finishFX = Prefab("FinishFX");
        return root;
    }

    private static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        Engine.MakePrefab(prefab);
        return prefab;
    }

    /// <summary>
    /// localPosition is set after parenting, so it is measured from the parent rather than from the
    /// world.
    /// </summary>
    private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    /// <summary>
    /// The size is the collider's full width and height, centred on the box's position.
    /// </summary>
    private static GameObject Box(GameObject parent, string name, Vector3 localPosition, Vector2 size)
    {
        GameObject box = Child(parent, name, localPosition);
        box.AddComponent<BoxCollider2D>().size = size;
        return box;
    }

    /// <summary>
    /// Buttons are bare children with no component; clicks reach them by name through Program's
    /// table.
    /// </summary>
    private static GameObject Panel(GameObject canvas, string name, params string[] buttons)
    {
        GameObject panel = Child(canvas, name, Vector3.zero);
        foreach (string button in buttons)
        {
            Child(panel, button, Vector3.zero);
        }
        return panel;
    }

    private static Text Label(GameObject panel, string name)
    {
        return Child(panel, name, Vector3.zero).AddComponent<Text>();
    }
}
