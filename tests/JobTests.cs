/*
 * Each test builds a Game on one scene and drives it as a player or server would: clicks, typed
 * input fields, direct calls on the scene's scripts, and frames of chosen length. Where the
 * Server's phases set the pace, it waits in real time through Until. It then reads back texts,
 * colours, positions and enabled flags by object name. With serve: false nothing answers, so those
 * tests start rounds by calling GameManager.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>One test a job of shared/JOBS.md, through the scenes that the start builds.</summary>
public class JobTests
{
    internal static readonly Color Gold = Hex("#FFC638"), Selected = Hex("#4A463A");

    internal static Color Hex(string html)
    {
        ColorUtility.TryParseHtmlString(html, out Color color);
        return color;
    }

    [Fact]
    public void IntroCountsDownThenLoadsTheGame()
    {
        using var game = new Game(serve: false, scene: "Intro");
        var shown = new List<string>();
        // At most 22 frames of 0.25 s, 5.5 s of game time, stopping once a GameManager exists;
        // each Timer text is recorded once when it changes.
        for (int i = 0; i < 22 && Object.FindObjectOfType<GameManager>() == null; i++)
        {
            if (shown.LastOrDefault() != TextOf("Timer")) shown.Add(TextOf("Timer"));
            Engine.Step(0.25f);
        }
        Assert.Equal(new[] { "5", "4", "3", "2", "1" }, shown);
        Assert.NotNull(Object.FindObjectOfType<GameManager>());
    }

    [Fact]
    public void ProfileShowsTheUsersEmail()
    {
        using var game = new Game();
        Until(() => TextOf("UserEmail") == "player@example.com");
    }

    [Fact]
    public async Task StartupSyncFillsTheLeaderboardAndStartsTheBettingPhase()
    {
        // Starting in Intro lets the bet reach the server before the game scene connects, so the
        // leaderboard row must come from the sync on startup.
        using var game = new Game(scene: "Intro");
        using (var client = new HttpClient())
        {
            var bet = new StringContent("{\"userId\":\"tester\",\"username\":\"T\",\"amount\":100}", Encoding.UTF8);
            (await client.PostAsync(game.Address + "send_bet", bet)).EnsureSuccessStatusCode();
        }
        SceneManager.LoadScene("FollowPath");
        Engine.Step(0);
        Until(() => TextOf("Player0") == "tester:                              100" && TextOf("CountDown").StartsWith("Starting in : "));
        Assert.Equal("Bet (Next Round)", TextOf("BetButtonLabel"));
        // Five one-second frames run without any real wait, so the switch to "Current Payout"
        // comes from the client's own countdown.
        for (int i = 0; i < 5; i++) Engine.Step(1f);
        Assert.Equal("Current Payout", TextOf("CountDown"));
    }

    [Fact]
    public void RoundsFollowTheSocketRoundAfterRound()
    {
        // Phases of 0.5 s betting, 1 s flight and 2.2 s rest let two whole rounds run; each Until
        // waits for one stage of a round.
        using var game = new Game(betting: 0.5, flight: 1, rest: 2.2);
        for (int round = 0; round < 2; round++)
        {
            Until(() => TextOf("BetButtonLabel") == "Bet (Next Round)" && TextOf("CurrentPay") == "Starting..."
                && Get<Text>("CurrentPay").color.Equals(new Color(1f, 0.78f, 0.22f)) && Get<Renderer>("StarterJet").gameObject.activeInHierarchy);
            Until(() => TextOf("BetButtonLabel") == "Cash Out" && !Get<Renderer>("StarterJet").gameObject.activeInHierarchy
                && Get<Renderer>("Fire").enabled && Get<Animator>("CountDown").enabled && Get<Animator>("CurrentPay").enabled);
            // The jet rests at x = -6, as the reset stage shows, so x above -5.8 means it has left
            // its start.
            Until(() => PositionOf("Jet").x > -5.8f && PositionOf("Jet").y > -3f && TextOf("CurrentPay").EndsWith("x") && TextOf("CurrentPay") != "0.00x");
            // Either colour is accepted because the crash point comes from the server: red up to
            // 2.00x, green above.
            Until(() => TextOf("BetButtonLabel") == "Bet" && Get<Renderer>("Crashed").enabled && !Get<Renderer>("Fire").enabled
                && (Get<Text>("CurrentPay").color.Equals(Color.red) || Get<Text>("CurrentPay").color.Equals(Color.green)));
            Assert.Equal(Vector3.one, Get<Transform>("Crashed").localScale);
            // At least one result is recorded, while the tenth slot still holds "0".
            Until(() => TextOf("Record0") != "0" && TextOf("Record9") == "0");
            Until(() => TextOf("CurrentPay") == "0.00x" && PositionOf("Jet").x == -6f);
            Assert.Equal(Vector3.zero, Get<Transform>("Crashed").localScale);
        }
        Object.FindObjectOfType<PayRecord>().UpdateFloatArray("[1.5]");
        Engine.Step(0);
        Assert.Equal("1.5", TextOf("Record0"));
    }

    [Fact]
    public void PayoutIsTheBetTimesTheMultiplier()
    {
        using var game = new Game(serve: false);
        // Worked case: a bet of 10 at StartMultiplier(1500), shown as 1.50x, pays 10 × 1.5 =
        // 15.00; text that is not a number pays 0.00.
        Get<InputField>("BetAmount").text = "10";
        Object.FindObjectOfType<GameManager>().StartMultiplier(1500);
        Engine.Step(0);
        Engine.Step(0);
        Assert.Equal("15.00", TextOf("PayAmount"));
        Get<InputField>("BetAmount").text = "ten";
        Engine.Step(0);
        Assert.Equal("0.00", TextOf("PayAmount"));
    }

    [Fact]
    public void CashOutInFlightDropsACoinThatDriftsAway()
    {
        using var game = new Game();
        CashOut cashOut = Object.FindObjectOfType<CashOut>();
        // res starts null and is set only while frames run against the server, so the cash-out
        // waits for it.
        Until(() => cashOut.res != null);
        var manager = Object.FindObjectOfType<GameManager>();
        manager.StartMultiplier(0);
        Engine.Step(0.5f);
        Click("BetButton");
        coin dropped = Object.FindObjectOfType<coin>();
        Assert.Equal(PositionOf("Jet"), dropped.transform.position);
        Assert.False(Get<Button>("BetButton").interactable);
        Assert.Equal("player@example.com", TextOf("BetUser"));
        Vector3 start = dropped.transform.position;
        // Ten seconds carry the coin down and left of its drop point; after 300 s more it has
        // removed itself.
        Engine.Step(10f);
        Assert.True(dropped.transform.position.x < start.x && dropped.transform.position.y < start.y);
        Engine.Step(300f);
        Assert.Null(Object.FindObjectOfType<coin>());
        manager.StartBettingPhase();
        Engine.Step(0);
        Click("BetButton");
        Assert.Equal("Cancel", TextOf("BetButtonLabel"));
    }

    [Fact]
    public void TabsShowTheirPanelAndColourTheChosenTab()
    {
        // Panel tabs mark the chosen image blue, and bet-mode tabs mark the chosen label gold;
        // each pair is checked both ways.
        using var game = new Game(serve: false);
        Click("LeaderboardTab");
        Assert.True(Get<Transform>("LeaderboardPanel").gameObject.activeInHierarchy && !Get<Transform>("ControlPanel").gameObject.activeInHierarchy);
        Assert.Equal((Hex("#0066FF"), Color.white), (Get<Image>("LeaderboardTab").color, Get<Image>("ControlTab").color));
        Click("ControlTab");
        Assert.True(!Get<Transform>("LeaderboardPanel").gameObject.activeInHierarchy && Get<Transform>("ControlPanel").gameObject.activeInHierarchy);
        Assert.Equal((Color.white, Hex("#0066FF")), (Get<Image>("LeaderboardTab").color, Get<Image>("ControlTab").color));
        Click("AutoTab");
        Assert.True(Get<Transform>("AutoPanel").gameObject.activeInHierarchy && !Get<Transform>("ManualPanel").gameObject.activeInHierarchy);
        Assert.Equal((Gold, Color.white), (Get<Text>("AutoTabLabel").color, Get<Text>("ManualTabLabel").color));
        Click("ManualTab");
        Assert.True(!Get<Transform>("AutoPanel").gameObject.activeInHierarchy && Get<Transform>("ManualPanel").gameObject.activeInHierarchy);
        Assert.Equal((Color.white, Gold), (Get<Text>("AutoTabLabel").color, Get<Text>("ManualTabLabel").color));
    }

    [Theory]
    [InlineData(false, "Half", "Double", "Max")]
    [InlineData(true, "Increase", "Reset")]
    [InlineData(true, "InnerIncrease", "InnerReset")]
    public void TheLastClickedOptionIsHighlighted(bool auto, params string[] options)
    {
        using var game = new Game(serve: false);
        // Button.Click does nothing on an inactive button, so auto options respond only once
        // AutoTab has shown their panel.
        if (auto) Click("AutoTab");
        foreach (string clicked in options)
        {
            Click(clicked);
            foreach (string option in options)
            {
                bool on = option == clicked;
                Assert.Equal(on ? Gold : Color.white, Get<Text>(option + "Label").color);
                Assert.Equal(on ? Selected : Color.white, Get<Image>(option).color);
            }
        }
    }

    [Fact]
    public void LoginAndRegistrationPanelsKeepTheTypedValues()
    {
        using var game = new Game(serve: false);
        // Setting text raises onValueChanged, so the panels hold the values without any frame
        // being run.
        Get<InputField>("LoginEmail").text = "a@example.com";
        Get<InputField>("LoginPassword").text = "secret";
        Get<InputField>("RegUserName").text = "ann";
        Get<InputField>("RegEmail").text = "b@example.com";
        Get<InputField>("RegPassword").text = "hidden";
        LogPanel login = Object.FindObjectOfType<LogPanel>();
        RegPanel register = Object.FindObjectOfType<RegPanel>();
        Assert.Equal(("a@example.com", "secret"), (login.eMail, login.password));
        Assert.Equal(("ann", "b@example.com", "hidden"), (register.UserName, register.eMail, register.password));
    }

    [Fact]
    public void CameraFollowsTheJetAndLinesStretchToIt()
    {
        using var game = new Game(serve: false);
        Object.FindObjectOfType<GameManager>().StartMultiplier(3000);
        Engine.Step(0.5f);
        Vector3 jet = PositionOf("Jet"), camera = PositionOf("Main Camera");
        Assert.Equal((jet.x, jet.y, -10f), (camera.x, camera.y, camera.z));
        LineRenderer line = Get<LineRenderer>("Line");
        Assert.Equal((PositionOf("Line"), jet), (line.GetPosition(0), line.GetPosition(1)));
        // The width is a tenth of the line's length, so a 5-unit line is 0.5 wide; it is compared
        // to five decimals.
        Assert.Equal(Vector3.Distance(PositionOf("Line"), jet) * 0.1f, line.startWidth, 5);
        LineRenderer trail = Get<LineRenderer>("Trail");
        Assert.Equal((PositionOf("Line"), PositionOf("Fire")), (trail.GetPosition(0), trail.GetPosition(1)));
    }

    [Fact]
    public void SpaceAndEmitEventSendOnTheSocket()
    {
        using var game = new Game();
        // Press only queues the key; it shows as GetKeyDown during the next frame, which this step
        // runs.
        Input.Press(KeyCode.Space);
        Engine.Step(0.1f);
        Click("Emit");
        // Arrival order on the server is not fixed, so the three messages are sorted ordinally
        // before they are compared.
        Until(() => game.Received.Count >= 3);
        Assert.Equal(new[] { "SocketIO Manager Script ... ", "{\"event\": \"ping\", \"data\": \"hello\"}", "{\"type\":\"NuGet\",\"data\":\"NuGetWebSocket\"}" },
            game.Received.OrderBy(m => m, System.StringComparer.Ordinal));
    }

    [Fact]
    public void TestJetFliesComesBackAndBlastsIntoAReload()
    {
        using var game = new Game(serve: false);
        Click("TestJetStart");
        Engine.Step(1f);
        Assert.Equal(-4f, PositionOf("TestJet").x, 3);
        Click("TestJetStop");
        Engine.Step(0.1f);
        Assert.Equal(new Vector3(-6, 2), PositionOf("TestJet"));
        Click("DelayScreen");
        // Time pauses (timeScale 0) after 19 s of game time and runs again by 20.5 s.
        Engine.Step(19f);
        Assert.Equal(0f, Time.timeScale);
        Engine.Step(1.5f);
        Assert.Equal(1f, Time.timeScale);
        PathTest first = Object.FindObjectOfType<PathTest>();
        // A 2001 s frame ends the flight in a blast, and the scene reloads with a new PathTest.
        // The sprite check needs Blast.png in the Resources folder beside the build, since
        // Resources.Load gives null without it.
        Engine.Step(2001f);
        Assert.Equal("Blast", first.GetComponent<SpriteRenderer>().sprite.name);
        Assert.NotSame(first, Object.FindObjectOfType<PathTest>());
    }

    [Fact]
    public void SpawnerAddsJetCopiesAndRemovesItself()
    {
        using var game = new Game(serve: false);
        Click("SpawnJet");
        Click("SpawnJet");
        Assert.Equal(2, Engine.Objects.Count(o => o.name == "JetPrefab" && o.activeInHierarchy && o.transform.position.Equals(PositionOf("JetSpawner"))));
        Click("DestroySpawner");
        // The spawner is looked for only after a frame, as in Unity, where Destroy takes effect at
        // the end of a frame.
        Engine.Step(0);
        Assert.Null(GameObject.Find("JetSpawner"));
    }
}
