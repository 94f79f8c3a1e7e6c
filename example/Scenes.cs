// The editor's part of the engine: the two scenes built in code with the scripts of src/, every
// public field wired as the inspector would, and registered by name as in the build settings.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>Registers "Intro" and "FollowPath"; the game talks to the server at this address.</summary>
    public static void Register(string server)
    {
        // Both scene builders are passed as delegates, so no object is made here; the lambda
        // captures server, so the FollowPath scene uses the address given at registration.
        SceneManager.AddToBuildSettings("Intro", Intro);
        SceneManager.AddToBuildSettings("FollowPath", () => FollowPath(server));
    }

    static void Intro()
    {
        Text timer = Make("Timer").AddComponent<Text>();
        timer.gameObject.AddComponent<CountdownTimer>().timerText = timer;
    }

    static void FollowPath(string server)
    {
        string socket = "ws" + server.Substring(server.IndexOf(':')) + "socket.io/?EIO=4&transport=websocket";
        GameObject prefabs = Make("Prefabs");
        // Deactivated before anything is put under it, so Coin and JetPrefab stay inactive in the
        // hierarchy. Scene loading wakes neither, and Update, GameObject.Find and FindObjectOfType
        // skip them. Instantiate copies only each object's own active flag and gives the clone no
        // parent, so their clones come out active.
        prefabs.SetActive(false);
        coin coinPrefab = MakeSprite("Coin", prefabs.transform).AddComponent<coin>();
        // The coin refers to its own object; when it is instantiated the reference is remapped, so
        // each clone's bitCoin is that clone.
        coinPrefab.bitCoin = coinPrefab.gameObject;
        GameObject jetPrefab = MakeSprite("JetPrefab", prefabs.transform);

        GameObject manager = Make("GameManager");
        // The user data, both socket clients, GameManager and StarterJet all sit on this one
        // object, so a GetComponent from any of them finds the others.
        GetUserData user = manager.AddComponent<GetUserData>();
        user.liveUrl = server;
        user.displayUser = MakeLabel("UserEmail");
        NuGetWebSocket socketClient = manager.AddComponent<NuGetWebSocket>();
        socketClient.liveURL = server;
        socketClient.socketURL = socket;
        SocketIOManager socketIO = manager.AddComponent<SocketIOManager>();
        socketIO.socketURL = socket;
        manager.AddComponent<GameManager>();

        Path jet = MakeSprite("Jet", null, -6, -3).AddComponent<Path>();
        // Make sets the parent before the world position, so Fire at (-6.6, -3.1) under the jet at
        // (-6, -3) gets the local offset (-0.6, -0.1) and follows the jet.
        jet.fireJet = MakeSprite("Fire", jet.transform, -6.6f, -3.1f);
        jet.crashed = MakeSprite("Crashed", jet.transform, -6, -3);
        // GetComponent may only run on the frame thread; this works because a scene is built
        // inside Engine.Step, which records that thread first.
        jet.fireJet.GetComponent<Renderer>().enabled = false;
        jet.crashed.GetComponent<Renderer>().enabled = false;
        // The starter jet is a separate root sprite placed at the same spot as the jet, not its
        // child.
        manager.AddComponent<StarterJet>().starterJet = MakeSprite("StarterJet", null, -6, -3);
        GameObject camera = Make("Main Camera", null, 0, 0, -10);
        camera.AddComponent<CameraController>().player = jet.gameObject;
        LineUpdater line = Make("Line", null, -8, -4).AddComponent<LineUpdater>();
        line.gameObject.AddComponent<LineRenderer>();
        line.attachedObject = jet.transform;
        TrailLine trail = Make("Trail").AddComponent<TrailLine>();
        trail.line = trail.gameObject.AddComponent<LineRenderer>();
        trail.pos1 = line.transform;
        // The trail's ends are the Line object at (-8, -4) and the jet's Fire child, so only the
        // second end moves with the jet.
        trail.pos2 = jet.fireJet.transform;

        JetSpwaner spawner = Make("JetSpawner", null, -6, 0).AddComponent<JetSpwaner>();
        // The spawner gets the inactive JetPrefab, not the visible Jet.
        spawner.JetPref = jetPrefab;
        PathTest testJet = MakeSprite("TestJet", null, -6, 2).AddComponent<PathTest>();
        // Buttons that a scene's inspector wires to the public methods that no script calls.
        MakeButton("TestJetStart", null).onClick.AddListener(testJet.StartMultiplier);
        MakeButton("TestJetStop", null).onClick.AddListener(testJet.StopMultiplier);
        MakeButton("DelayScreen", null).onClick.AddListener(testJet.StartDelayScreen);
        MakeButton("SpawnJet", null).onClick.AddListener(spawner.SpwanJet);
        MakeButton("DestroySpawner", null).onClick.AddListener(spawner.DestroyJet);
        // A lambda is needed because EmitEvent takes arguments and a click listener takes none.
        MakeButton("Emit", null).onClick.AddListener(() => socketIO.EmitEvent("ping", "hello"));

        GameObject countDown = Animated("CountDown");
        countDown.AddComponent<CountDown>();
        countDown.AddComponent<TimeAnimatorController>();
        GameObject currentPay = Animated("CurrentPay");
        currentPay.AddComponent<CurrentPay>();
        currentPay.AddComponent<PayScaleAnimatorController>();
        PayRecord record = Make("PayRecord").AddComponent<PayRecord>();
        // PayRecord must create numTexts itself, since the loop reads its Length before filling
        // it. That length sets how many RecordN labels are made, and a null array would throw
        // here.
        for (int i = 0; i < record.numTexts.Length; i++) record.numTexts[i] = MakeLabel("Record" + i, record.transform);

        GameObject canvas = Make("Canvas");
        GameObject control = Make("ControlPanel", canvas.transform);
        GameObject board = Make("LeaderboardPanel", canvas.transform);
        AutoOptions tabs = canvas.AddComponent<AutoOptions>();
        (tabs.controlButton, tabs.leaderboardButton) = (MakeButton("ControlTab", canvas.transform), MakeButton("LeaderboardTab", canvas.transform));
        (tabs.controlPanel, tabs.leaderboardPanel) = (control, board);
        Leaderboard leaderboard = canvas.AddComponent<Leaderboard>();
        leaderboard.playerHeader = MakeLabel("PlayersHeader", board.transform);
        leaderboard.playerTexts = new Text[5];
        for (int i = 0; i < leaderboard.playerTexts.Length; i++) leaderboard.playerTexts[i] = MakeLabel("Player" + i, board.transform);

        CashOut cashOut = canvas.AddComponent<CashOut>();
        cashOut.betButton = MakeButton("BetButton", control.transform);
        cashOut.betButton.onClick.AddListener(cashOut.OnCashOutClick);
        cashOut.displayUser = MakeLabel("BetUser", control.transform);
        // spawnObj is the coin under the inactive Prefabs object, not a live coin.
        cashOut.spawnObj = coinPrefab.gameObject;
        Make("BetAmount", control.transform).AddComponent<InputField>().gameObject.AddComponent<NumericInputValidator>();
        MakeLabel("PayAmount", control.transform).gameObject.AddComponent<PayAmount>();

        GameObject manual = Make("ManualPanel", control.transform);
        GameObject auto = Make("AutoPanel", control.transform);
        BetOption betOption = canvas.AddComponent<BetOption>();
        (betOption.manualButton, betOption.autoButton) = (MakeButton("ManualTab", control.transform), MakeButton("AutoTab", control.transform));
        (betOption.manualPanel, betOption.autoPanel) = (manual, auto);
        HalfDoubleMax halfDoubleMax = canvas.AddComponent<HalfDoubleMax>();
        halfDoubleMax.halfButton = MakeButton("Half", manual.transform);
        halfDoubleMax.doubleButton = MakeButton("Double", manual.transform);
        halfDoubleMax.maxButton = MakeButton("Max", manual.transform);
        IncreaseReset increaseReset = canvas.AddComponent<IncreaseReset>();
        (increaseReset.increaseButton, increaseReset.resetButton) = (MakeButton("Increase", auto.transform), MakeButton("Reset", auto.transform));
        // IncreaseReset and InnerButtons each get their own pair of buttons, and all four sit in
        // the auto panel.
        InnerButtons inner = canvas.AddComponent<InnerButtons>();
        (inner.increaseButton, inner.resetButton) = (MakeButton("InnerIncrease", auto.transform), MakeButton("InnerReset", auto.transform));

        LogPanel login = Make("LoginPanel", canvas.transform).AddComponent<LogPanel>();
        login.emailInputField = MakeField("LoginEmail", login.transform);
        login.passwordInputField = MakeField("LoginPassword", login.transform);
        RegPanel register = Make("RegisterPanel", canvas.transform).AddComponent<RegPanel>();
        register.userNameInputField = MakeField("RegUserName", register.transform);
        register.emailInputField = MakeField("RegEmail", register.transform);
        register.passwordInputField = MakeField("RegPassword", register.transform);
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        // The parent is set first, then the position: the position setter converts a world point
        // through the current parent, so the coordinates given are world ones. In the reverse
        // order they would be taken as local.
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static GameObject MakeSprite(string name, Transform parent, float x = 0, float y = 0)
    {
        GameObject go = Make(name, parent, x, y);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static Text MakeLabel(string name, Transform parent = null) => Make(name, parent).AddComponent<Text>();

    static InputField MakeField(string name, Transform parent) => Make(name, parent).AddComponent<InputField>();

    /// <summary>A button with an image and a label inside.</summary>
    static Button MakeButton(string name, Transform parent)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<Image>();
        // The label child is named after the button plus "Label" and shows the button's own name,
        // so the "Half" button reads "Half".
        MakeLabel(name + "Label", go.transform).text = name;
        return go.AddComponent<Button>();
    }

    /// <summary>A text on a RectTransform with an Animator.</summary>
    static GameObject Animated(string name)
    {
        GameObject go = Make(name);
        // Adding a RectTransform replaces the object's Transform and drops the old one. This is
        // harmless here, as these objects are roots at the origin.
        go.AddComponent<RectTransform>();
        go.AddComponent<Text>();
        go.AddComponent<Animator>();
        return go;
    }
}
