/*
 * Checks the edge cases the jobs rest on: leaderboard parsing, the payout colour threshold,
 * joining mid-round, a refused token, and flight held inside the view.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    [Fact]
    public void LeaderboardSkipsEntriesWithoutIdAndKeepsItsTableOnAnEmptyList()
    {
        using var game = new Game(serve: false);
        Leaderboard board = UnityEngine.Object.FindObjectOfType<Leaderboard>();
        // The entry without an id is skipped, giving 2 players and 10 + 20 = 30. The empty list
        // then leaves the table as it was, and only StartingBettingPhase clears it.
        board.UpdateLiveTable("[{\"id\":\"a\",\"betAmount\":10},{\"betAmount\":5},{\"id\":\"b\",\"betAmount\":20}]");
        board.UpdateLiveTable("[]");
        Engine.Step(0);
        Assert.Equal("2 Players                              30", TextOf("PlayersHeader"));
        Assert.Equal(("a:                              10", "b:                              20", ""), (TextOf("Player0"), TextOf("Player1"), TextOf("Player2")));
        board.StartingBettingPhase();
        Engine.Step(0);
        Assert.Equal("0 Players                              0", TextOf("PlayersHeader"));
        board.UpdateLiveTable("[{\"id\":\"c\",\"betAmount\":5}]");
        Assert.Equal(("c:                              5", ""), (TextOf("Player0"), TextOf("Player1")));
    }

    [Fact]
    public void PayoutStopsRedUpToTwoAndGreenAboveEvenWithNoCoin()
    {
        using var game = new Game(serve: false);
        var manager = UnityEngine.Object.FindObjectOfType<GameManager>();
        // Threshold: 2000 shows 2.00x and stops red, while 2010 shows 2.01x and stops green, with
        // no bet placed.
        foreach ((float start, Color colour) in new[] { (2000f, Color.red), (2010f, Color.green) })
        {
            manager.StartMultiplier(start);
            Engine.Step(0);
            Assert.Equal((start / 1000f).ToString("F2") + "x", TextOf("CurrentPay"));
            manager.StopMultiplier();
            Assert.Equal(colour, Get<Text>("CurrentPay").color);
            Assert.True(Get<Renderer>("Crashed").enabled && !Get<Renderer>("Fire").enabled);
        }
    }

    [Fact]
    public void GamePhaseStatusResumesTheRoundMidFlight()
    {
        using var game = new Game(scene: "Intro", betting: 0.05);
        // With 0.05 s of betting, a 0.6 s wait in Intro means the game scene connects while a
        // flight is already running.
        Thread.Sleep(600);
        SceneManager.LoadScene("FollowPath");
        Engine.Step(0);
        Until(() => TextOf("CurrentPay").EndsWith("x"));
        Assert.InRange(float.Parse(TextOf("CurrentPay").TrimEnd('x'), CultureInfo.InvariantCulture), 0.5f, 5f);
        Assert.InRange(PositionOf("Jet").x, -4.9f, 4f);
    }

    [Fact]
    public void RefusedTokenShowsNoEmail()
    {
        string users = System.IO.Path.GetTempFileName();
        // The stored token differs from the one the game sends, so the profile is refused; one
        // real second gives the request time.
        File.WriteAllText(users, "[{\"id\":\"YOUR_USER_ID\",\"token\":\"Bearer another\",\"status\":1,\"email\":\"player@example.com\"}]");
        using var game = new Game(users: users);
        DateTime end = DateTime.UtcNow.AddSeconds(1);
        Until(() => DateTime.UtcNow > end);
        Assert.Equal("", TextOf("UserEmail"));
        Click("BetButton");
        Assert.Equal("", TextOf("BetUser"));
        File.Delete(users);
    }

    [Fact]
    public void FlightIsHeldInsideTheView()
    {
        using var game = new Game(serve: false);
        // A multiplier of 100000 would carry the jet far off; after 0.1 s it is held at (8.5, 4).
        UnityEngine.Object.FindObjectOfType<Path>().StartMul(100000);
        Engine.Step(0.1f);
        Assert.Equal(new Vector3(8.5f, 4f), PositionOf("Jet"));
    }
}
