/*
 * Drives the host with Host.Start, Host.Do and Host.Under, then checks the printed screens, the
 * static fields of the game's scripts, PlayerPrefs, and ad lines captured from Console. The
 * constructor gives each test a fresh menu and wipes saved values, then resets the Advertisement
 * settings that some tests change. Helpers step one frame at a time until the pointer's tip is
 * over a wanted segment and then tap. They measure turning from the z part of rotations.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;

// The stand-in's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the console host's own scene builders, as a player would.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Console output is redirected here so that the "Ad: " lines printed while showing ads can be
    /// searched.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Leaves the last test's scene for one that saves nothing as it unloads, then clears what was saved.
        Host.Start();
        SceneManager.LoadScene("Scene_Challanges");
        Host.Do("wait");
        PlayerPrefs.DeleteAll();
        // Some tests set these to Skipped, Failed or not ready, and the values are static, so each
        // test must restore them.
        Advertisement.result = ShowResult.Finished;
        Advertisement.ready = true;
        // The redirect comes last, so output from the setup frames is not captured.
        Console.SetOut(output);
    }

    /// <summary>
    /// A null under never equals the int colorId, so a tip over a gap never counts as a match.
    /// </summary>
    static bool Matching(int? under) => under == PlayerController.colorId;

    static bool OtherColour(int? under) => under != null && under != PlayerController.colorId;

    // Waits frame by frame until the pointer's tip is where the player wants it, then taps.
    static string TapWhen(Func<int?, bool> ready)
    {
        // 600 frames is 10 seconds of game time before the helper gives up.
        for (int frame = 0; frame < 600; frame++)
        {
            if (ready(Host.Under()))
            {
                return Host.Do("tap");
            }
            Host.Do("wait");
        }
        throw new Exception("The pointer never came where it was wanted.");
    }

    // Degrees that the object turns about z in the next frame.
    static double TurnInAFrame(Transform transform)
    {
        double before = Angle(transform);
        Host.Do("wait");
        // Folds the difference into [-180, 180): from 179° to -178°, the raw difference -357 gives
        // (-357 + 540) % 360 - 180 = 3.
        return ((Angle(transform) - before) % 360 + 540) % 360 - 180;
    }

    /// <summary>
    /// For a turn purely about z, z = sin(θ/2) and w = cos(θ/2), so 2·atan2(z, w) recovers θ, which
    /// is then converted to degrees.
    /// </summary>
    static double Angle(Transform transform) => 2 * Math.Atan2(transform.rotation.z, transform.rotation.w) * 180 / Math.PI;

    static string OpenChallenge(string button)
    {
        Host.Do(button);
        // One second is 60 frames, long enough for the pressed button's fade and scene load to
        // finish.
        return Host.Do("wait 1");
    }

    [Fact]
    public void MenuShowsSavedScoresNewBestAndPulsingPromptWithMusicKept()
    {
        PlayerPrefs.SetFloat("LS", 7);
        PlayerPrefs.SetFloat("HS", 7);
        var screen = Host.Start();
        Assert.Contains("\"Last Score: 007\"", screen);
        Assert.Contains("\"Best Score: 007\"", screen);
        Assert.Contains("\"New Best!\"", screen);
        Assert.Contains("\"Tap To Start\" size 40", screen);
        // After 12 frames the prompt's font has shrunk from 40 into the thirties, which shows the
        // pulse running.
        Assert.Matches("\"Tap To Start\" size 3[0-9]\n", Host.Do("wait 0.2"));

        OpenChallenge("GotoChallanges");
        // The music object is still live after the menu scene has been unloaded.
        Assert.NotEmpty(Object.FindObjectsOfType<MusicManager>());
    }

    [Fact]
    public void MenuPadsScoresToThreeDigitsAndHidesNewBestBelowTheBest()
    {
        PlayerPrefs.SetFloat("LS", 42);
        PlayerPrefs.SetFloat("HS", 100);
        var screen = Host.Start();
        Assert.Contains("\"Last Score: 042\"", screen);
        Assert.Contains("\"Best Score: 100\"", screen);
        Assert.DoesNotContain("New Best!", screen);
    }

    [Fact]
    public void EndlessRunScoresAMatchingTapAndIgnoresOneOverNoSegment()
    {
        Assert.DoesNotContain("New Best!", Host.Start());
        Host.Do("StartGame");
        // After starting, the transparent start button is hidden, so a second press is refused.
        Assert.StartsWith("StartGame is not on the screen.", Host.Do("StartGame"));
        Assert.StartsWith("Unknown command 'jump'", Host.Do("jump"));
        var player = Object.FindObjectsOfType<PlayerController>().Single();
        Assert.Equal(-3, TurnInAFrame(player.transform), 3);
        Assert.Equal(2, TurnInAFrame(player.backGround.transform), 3);

        // A tap over a gap keeps the score at 0 and brings up no revive buttons.
        var screen = TapWhen(under => under == null);
        Assert.Contains("\n  \"0\" size 14", screen);
        Assert.Contains("buttons:\n", screen);

        screen = TapWhen(Matching);
        Assert.Contains("\n  \"1\" size 14", screen);
        Assert.EndsWith(", flash", screen);
        Assert.Equal(3.1, GameManager.playerRotSpeed, 3);
        Assert.True(player.isRight);
        Assert.InRange(PlayerController.colorId, 0, 5);

        screen = Host.Do("wait 1");
        Assert.DoesNotContain("flash", screen);
        Assert.DoesNotContain("Tap To Start", screen);
        Assert.DoesNotContain("Match The Colour", screen);
        Assert.True(Camera.main.orthographicSize < 5.8f);
        Assert.False(Object.FindObjectsOfType<GameManager>().Single().menuEffector.active);
    }

    [Fact]
    public void SpeedStepsByATenthUpTo14PointsThenByAQuarterOfThat()
    {
        Host.Start();
        Host.Do("StartGame");
        // The score is set straight to 13, so the two matching taps bring it to 14 and then 15.
        // The speed stays 3.1, then rises by 0.025.
        GameManager.score = 13;
        TapWhen(Matching);
        Assert.Equal(3.1, GameManager.playerRotSpeed, 3);
        Assert.Contains("\"15\"", TapWhen(Matching));
        Assert.Equal(3.125, GameManager.playerRotSpeed, 3);
    }

    [Fact]
    public void LossCountsDownTheReviveScreenThenReturnsToTheMenuWithTheRunsScore()
    {
        Host.Start();
        Host.Do("StartGame");
        TapWhen(Matching);
        Assert.Contains("buttons: SYSad SkipRevScreen", TapWhen(OtherColour));
        var under = Host.Under();

        // 1.5 s into the countdown it shows 4, and the pointer has not moved.
        var screen = Host.Do("wait 1.5");
        Assert.Contains("\"4\"", screen);
        Assert.Equal(under, Host.Under());
        var panel = Object.FindObjectsOfType<DeathPanelController>().Single().GetComponent<Image>();
        Assert.InRange(panel.color.a, 0.5f, 0.52f);

        // At 4.9 s the countdown shows 1; 1.6 s more ends it and returns to the menu.
        Assert.Contains("\"1\"", Host.Do("wait 3.4"));
        screen = Host.Do("wait 1.6");
        Assert.Contains("\"Last Score: 001\"", screen);
        Assert.Contains("\"Best Score: 001\"", screen);
        Assert.Equal(1, PlayerPrefs.GetFloat("HS", 0));
    }

    [Fact]
    public void FinishedAdRevivesOnceThenTheNextLossEndsTheRun()
    {
        PlayerPrefs.SetFloat("HS", 5);
        Host.Start();
        Host.Do("StartGame");
        TapWhen(Matching);
        TapWhen(OtherColour);
        // The ad finishes at once, which revives the run with its score of 1 and hides the panel's
        // buttons.
        var screen = Host.Do("SYSad");
        Assert.Contains("Ad: rewardedVideo", output.ToString());
        Assert.Contains("\"1\"", screen);
        Assert.Contains("buttons:\n", screen);

        TapWhen(Matching);
        // After one revive, a second loss shows no revive buttons.
        Assert.Contains("buttons:\n", TapWhen(OtherColour));
        screen = Host.Do("wait 0.5");
        // The last score of 2 is below the saved best of 5, so the best stays at 5.
        Assert.Contains("\"Last Score: 002\"", screen);
        Assert.Contains("\"Best Score: 005\"", screen);
    }

    [Theory]
    [InlineData(ShowResult.Skipped)]
    [InlineData(ShowResult.Failed)]
    public void UnfinishedAdReturnsToTheMenu(ShowResult result)
    {
        Host.Start();
        Host.Do("StartGame");
        TapWhen(OtherColour);
        Advertisement.result = result;
        Host.Do("SYSad");
        Assert.Contains("buttons: GotoChallanges StartGame", Host.Do("wait 0.5"));
    }

    [Fact]
    public void EveryThirdLoadOfTheMenuShowsTheVideoAd()
    {
        Host.Start();
        // Start counts as the first menu load; two more runs, each ended with SkipRevScreen, make
        // the third load, which shows the video ad.
        for (int load = 2; load <= 3; load++)
        {
            Assert.DoesNotContain("Ad: video", output.ToString());
            Host.Do("StartGame");
            TapWhen(OtherColour);
            Host.Do("SkipRevScreen");
            Host.Do("wait 0.5");
        }
        Assert.Contains("Ad: video", output.ToString());
        OpenChallenge("GotoChallanges");
        Assert.Equal(0, PlayerPrefs.GetFloat("AN", -1));
    }

    [Fact]
    public void ChallengeSelectShowsEachChallengeRedUntilWonAndOpensThem()
    {
        // Marks challenge 3 as already won before the menu opens.
        PlayerPrefs.SetFloat("C3W", 1);
        Host.Start();
        Host.Do("GotoChallanges");
        // 0.8 s after the press the menu is still showing, because the fade is not yet done.
        Assert.StartsWith("Scene_Game", Host.Do("wait 0.8"));
        var screen = Host.Do("wait 0.2");
        Assert.Contains("\"Challenge 1\" size 14 red", screen);
        Assert.Contains("\"Challenge 2\" size 14 red", screen);
        Assert.Contains("\"Challenge 3\" size 14 green", screen);
        Assert.Contains("\"Challenge 4\" size 14 red", screen);

        Assert.StartsWith("Scene_Game", OpenChallenge("BackToMenu"));
        OpenChallenge("GotoChallanges");
        Assert.StartsWith("Scene_C2\n  \"0/10\"", OpenChallenge("C2"));
    }

    [Fact]
    public void ChallengeWonByMatchingTapsStaysWonAndALossShowsTheVideoAd()
    {
        Host.Start();
        OpenChallenge("GotoChallanges");
        OpenChallenge("C1");
        var player = Object.FindObjectsOfType<PlayerController>().Single();
        // Challenge pointers turn 4.5° a frame, against the endless game's 3°.
        Assert.Equal(-4.5, TurnInAFrame(player.transform), 3);
        var screen = "";
        for (int point = 1; point <= 5; point++)
        {
            screen = TapWhen(Matching);
            Assert.Contains("\"" + point + "/5\"", screen);
            Assert.Equal(7, PlayerController.colorId);
        }
        Assert.Contains("\"Challenge Won!\"", screen);
        // The won challenge stays on screen for at least 0.8 s before returning.
        Assert.StartsWith("Scene_C1", Host.Do("wait 0.8"));
        Assert.Contains("\"Challenge 1\" size 14 green", Host.Do("wait 0.1"));

        OpenChallenge("C2");
        TapWhen(Matching);
        Assert.InRange(PlayerController.colorId, 1, 3);
        TapWhen(OtherColour);
        Assert.Contains("Ad: video", output.ToString());
        screen = Host.Do("wait 1");
        Assert.Contains("\"Challenge 2\" size 14 red", screen);

        // With no ad ready, a loss goes straight back to the challenge select scene.
        Advertisement.ready = false;
        OpenChallenge("C2");
        TapWhen(OtherColour);
        Assert.StartsWith("Scene_Challanges", Host.Do("wait 1"));

        OpenChallenge("BackToMenu");
        Assert.Contains("\"Challenge 1\" size 14 green", OpenChallenge("GotoChallanges"));
    }

    [Fact]
    public void ChallengesThreeAndFourDrawColoursFromTheirOwnRanges()
    {
        Host.Start();
        OpenChallenge("GotoChallanges");
        OpenChallenge("C3");
        Assert.Equal(1, PlayerController.colorId);
        for (int point = 1; point <= 14; point++)
        {
            TapWhen(Matching);
            Assert.InRange(PlayerController.colorId, 1, 3);
        }
        TapWhen(OtherColour);
        Host.Do("wait 1");

        var left = PlayerController.colorId;
        OpenChallenge("C4");
        // Opening C4 keeps the colour left over from C3, since colorId is static and survives the
        // scene load.
        Assert.Equal(left, PlayerController.colorId);
        for (int point = 1; point <= 14; point++)
        {
            TapWhen(Matching);
            Assert.InRange(PlayerController.colorId, 0, 5);
        }
    }
}
