/*
 * Drives GameController through Example: Play calls Example.Start with mode, car and level
 * arguments and returns the new scene's controller, and Do passes each typed command to
 * Example.Do. Assertions read the controller's fields, the car found by the Player tag, values
 * saved through ObscuredPrefs, and console text counted by Count. Play rebuilds the engine's
 * static scene, so a test may call it several times. A GameController kept from an earlier Play is
 * out of Engine.Scene and gets no more frames, so it must be read again.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

// The engine stand-in keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test runs GameController as the example runs it, with typed commands, in a folder of its own
// so that nothing is saved yet.
public class GameControllerTests : IDisposable
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own folder.
    /// </summary>
    private readonly string folder = Directory.CreateTempSubdirectory().FullName;
    private readonly StringWriter printed = new StringWriter();

    public GameControllerTests()
    {
        // ObscuredPrefs uses a relative file name, so this working directory decides where its
        // file goes.
        Directory.SetCurrentDirectory(folder);
        // Example's messages and the stubs' ad and sound lines all go to printed, where Count
        // searches them.
        Console.SetOut(printed);
        // Advertisement.ready is static and one test sets it to false, so every test restores it
        // first.
        Advertisement.ready = true;
    }

    public void Dispose()
    {
        // The working directory is moved out of the folder first, because Windows will not delete
        // a process's current directory.
        Directory.SetCurrentDirectory(Path.GetTempPath());
        Directory.Delete(folder, true);
    }

    private static GameController Play(params string[] args)
    {
        Example.Start(args);
        return Example.Game;
    }

    private static void Do(params string[] commands)
    {
        foreach (var command in commands)
        {
            Example.Do(command);
        }
    }

    /// <summary>
    /// BuildScene removes the car templates from the scene, so the Player-tagged object found here
    /// is a copy the game instantiated.
    /// </summary>
    private static GameObject Car
    {
        get { return GameObject.FindGameObjectWithTag("Player"); }
    }

    private static float Money
    {
        get { return ObscuredPrefs.GetFloat("ToplamPara"); }
    }

    /// <summary>
    /// Counts the stars shown, that is, how many of the three yildiz images are enabled.
    /// </summary>
    private static int Stars(GameController game)
    {
        return game.yildiz.Count(y => y.enabled);
    }

    // At the finish: 500 a second left shown and banked, 3 stars shown and saved, the next level opened,
    // and finishing an earlier level again does not close it.
    private static void AssertPaidSavedAndNext(string mode, int level, Text money, float least)
    {
        Assert.Equal(int.Parse(money.text), Money, 1.0);
        // The banked total must lie between least and least + 500, and the shown prize must match
        // it within 1.
        Assert.InRange(Money, least, least + 500);
        Assert.Equal(3, Stars(Example.Game));
        Assert.Equal(3, ObscuredPrefs.GetInt(mode + "Yildiz" + level));
        Assert.Equal(level + 1, ObscuredPrefs.GetInt(mode + "Ac"));
        Do(mode + "Next");
        Assert.True(Example.Game.levelAc[level + 1].activeSelf);
        // Play with only a mode resets the level to 0, so this replays an earlier level. Finishing
        // it again must leave the saved opened level at level + 1.
        Play(mode);
        // Career finishes with the CareerBitis command after the 2.4 s countdown. Parking finishes
        // with all four wheels inside for 2.1 s.
        Do("wait 2.4", mode == "Career" ? "CareerBitis" : "wheels 4", "wait 2.1");
        Assert.Equal(level + 1, ObscuredPrefs.GetInt(mode + "Ac"));
    }

    private int Count(string text)
    {
        // The text is a regular expression, matched against everything printed since the test
        // began.
        return Regex.Matches(printed.ToString(), text).Count;
    }

    [Fact]
    public void FreeTrafficAndDriftDriveAtOnce()
    {
        // Free mode with car 2 at level 0. The car must be the clone of cars[2], at one of the
        // eight spawn points and free to drive at once.
        var game = Play("Free", "2");
        Assert.Equal("cars[2](Clone)", Car.name);
        Assert.Contains(game.arabaUretmeNoktasi, p => p.position.Equals(Car.transform.position));
        Assert.False(game.trafficAcilis.activeSelf);
        Assert.Null(GameObject.Find("TrafficCarsContainer"));
        Assert.Null(GameObject.Find("YolGosterici"));
        Assert.True(Car.GetComponent<CarControl>().oyunBaslar);
        Assert.True(game.sirenMenu.activeSelf);

        // No arguments gives mode null and car 0. The car must stand at one of the first five
        // spawn points.
        game = Play();
        Assert.Contains(game.arabaUretmeNoktasi.Take(5), p => p.position.Equals(Car.transform.position));
        Assert.True(game.trafficAcilis.activeSelf);
        Assert.False(game.sirenMenu.activeSelf);
        Assert.True(Car.GetComponent<CarControl>().oyunBaslar);

        // Drift mode takes its car from driftCars instead of cars.
        game = Play("Drift", "1");
        Assert.Equal("driftCars[1](Clone)", Car.name);
        Assert.True(game.driftScoreText.enabled);
    }

    [Fact]
    public void CareerAndParkingCountDownBeforeTheCarMayDrive()
    {
        // At career level 7 the car starts at CareerBaslangic, which BuildScene puts at (0, 0,
        // -50).
        var game = Play("Career", "0", "7");
        Assert.True(game.levelAc[7].activeSelf);
        Assert.Equal(GameObject.Find("CareerBaslangic").transform.position, Car.transform.position);
        // The waits add up to 0.1, 1.0, 1.7, 2.4 and 3.2 s. The test expects 3, then 2, then 1,
        // then GO! at 2.4 s with the car free to drive, and the label gone by 3.2 s.
        Do("wait 0.1");
        Assert.Equal("3", game.ucIkiBirGo.text);
        Assert.Equal(1, Count("geriSayim plays"));
        Do("wait 0.9");
        Assert.Equal("2", game.ucIkiBirGo.text);
        Do("wait 0.7");
        Assert.Equal("1", game.ucIkiBirGo.text);
        Assert.False(Car.GetComponent<CarControl>().oyunBaslar);
        Do("wait 0.7");
        Assert.Equal("GO!", game.ucIkiBirGo.text);
        Assert.True(Car.GetComponent<CarControl>().oyunBaslar);
        Do("wait 0.8");
        Assert.False(game.ucIkiBirGo.gameObject.activeSelf);

        // Parking starts at UretmeNoktasi (20, 0, 30), and the car may drive after the same 2.4 s.
        game = Play("Parking", "0", "4");
        Assert.True(game.levelAc[4].activeSelf);
        Assert.Equal(GameObject.Find("UretmeNoktasi").transform.position, Car.transform.position);
        Assert.False(Car.GetComponent<CarControl>().oyunBaslar);
        Do("wait 2.4");
        Assert.True(Car.GetComponent<CarControl>().oyunBaslar);
    }

    [Fact]
    public void FreeRideMoneyIsBankedTwiceOnPause()
    {
        var game = Play("Traffic");
        // After 3 s and a pause, the test expects about 4 saved and the running timePara back at
        // 0.
        Do("wait 3", "PauseMenu");
        Assert.Equal(4, Money, 0.1);
        Assert.Equal(0, game.timePara);
    }

    [Fact]
    public void DriftScoreRisesOnlyWhileSlidingAndIsBankedOnPause()
    {
        var game = Play("Drift");
        // "slide 4" gives the car a sideways speed of 4 along its right. After "slide -3" the
        // score must stay at 51.
        Do("slide 4", "wait 1");
        Assert.Equal("51", game.driftScoreText.text);
        Do("slide -3", "wait 1");
        Assert.Equal("51", game.driftScoreText.text);
        Do("PauseMenu");
        // The pause must bank twice the shown score, 2 × 51 = 102, while eklenenDriftPara keeps
        // 51. Later pauses must not bank it again.
        Assert.Equal(102, Money);
        Assert.Equal(51, game.eklenenDriftPara);
        Do("ResumeMenu", "PauseMenu", "ResumeMenu", "PauseMenu");
        Assert.Equal(102, Money);
    }

    [Fact]
    public void CareerRaceCountsDownAndPaysAtTheFinish()
    {
        var game = Play("Career", "0", "2");
        // After the countdown and 21.5 s of the level 2 race, the timer must read 11 and not yet
        // be red.
        Do("wait 2.4", "wait 21.5");
        Assert.Equal("11", game.reklamGosterText.text);
        Assert.NotEqual(Color.red, game.reklamGosterText.color);
        var facing = GameObject.Find("YolGosterici").transform.rotation * new Vector3(0, 0, 1);
        // (0.6, 0.8) matches the direction from UretmeNoktasi (20, 0, 30) to CareerFinishNokta
        // (300, 0, 400): the offset is (280, 0, 370), of length about 464.
        Assert.Equal(0.6f, facing.x, 0.01f);
        Assert.Equal(0.8f, facing.z, 0.01f);

        Do("CareerBitis");
        Assert.True(game.careerMenu.activeSelf);
        Assert.Equal("11", game.careerTimeKalan.text);
        // With 11 s left, the prize must be at least 11 × 500 = 5500.
        AssertPaidSavedAndNext("Career", 2, game.careerKazanilanPara, 5500);
    }

    [Fact]
    public void ParkingLightsComeOnAndTheFinishPays()
    {
        var game = Play("Parking", "0", "5");
        // After 1.1 s with all four wheels inside, two of the three lamps must be on. After 2.1 s
        // the third lamp and the finish menu must appear, with 17 s left shown.
        Do("wait 2.4", "wheels 4", "wait 1.1");
        Assert.Equal(new[] { true, true, false }, game.parkingYesil.Select(g => g.activeSelf));
        Assert.False(game.parkFinishMenu.activeSelf);
        Do("wait 1");
        Assert.True(game.parkFinishMenu.activeSelf);
        Assert.True(game.parkingYesil[2].activeSelf);
        Assert.Equal("17", game.parkKalanZaman.text);
        // With 17 s left, the prize must be at least 17 × 500 = 8500.
        AssertPaidSavedAndNext("Parking", 5, game.parkKazanilanPara, 8500);
    }

    [Fact]
    public void InterstitialAdIsAnnouncedAndShownAgainAndAgain()
    {
        var game = Play("Free");
        Assert.Equal(1, Count("interstitial ad loaded"));
        // The notice must count down a second apart from 90.1 s, and the ad must show at 93.1 s. A
        // second ad must show by 189.1 s. The stub prints "shown" only after a load, so that
        // second show also proves a fresh load.
        Do("wait 90.1");
        Assert.Equal("AD IN 3..", game.reklamGosterText.text);
        Do("wait 1");
        Assert.Equal("AD IN 2..", game.reklamGosterText.text);
        Do("wait 1");
        Assert.Equal("AD IN 1..", game.reklamGosterText.text);
        Assert.Equal(0, Count("interstitial ad shown"));
        Do("wait 1");
        Assert.Equal(1, Count("interstitial ad shown"));
        Do("wait 96");
        Assert.Equal(2, Count("interstitial ad shown"));
    }

    [Fact]
    public void RewardedVideoBanksTheMoneyAgainAndGivesAGift()
    {
        var game = Play("Free");
        Do("wait 3", "CarpiMoney");
        Assert.Equal(4, Money, 0.1);
        Assert.False(game.freeMoneyButton.activeSelf);
        Assert.Equal(1, Count("video ad shown"));

        var before = Money;
        Do("HediyePara");
        // HediyePara must add a gift strictly between 1000 and 2000.
        Assert.InRange(Money - before, 1001, 1999);
    }

    [Fact]
    public void SettingsToggleAndComeBackAtTheNextStart()
    {
        var game = Play("Traffic");
        // The level starts with volume 0.4. Turning music off sets it to 0.
        Assert.Equal(0.4f, AudioListener.volume);
        Do("SesAc", "EffectAc", "AbsAc", "AsrAc");
        Assert.Equal(0, AudioListener.volume);

        // RestartMenu reloads the level, so game is taken again from Example.Game. The four
        // switched-off settings must come back from the saved ints.
        Do("RestartMenu");
        game = Example.Game;
        Assert.Equal(0, AudioListener.volume);
        Assert.False(game.musicChechImage.enabled);
        Assert.False(game.effectChechImage.enabled);
        Assert.False(game.absAcikKapali.enabled);
        Assert.False(game.asrAcikKapali.enabled);

        Do("SesAc", "AsrAc");
        Assert.Equal(0.4f, AudioListener.volume);
        Assert.True(game.musicChechImage.enabled);
        Assert.True(game.asrAcikKapali.enabled);
    }

    [Fact]
    public void ControlSchemeIsShownColouredAndSaved()
    {
        Play("Traffic");
        // The scheme saved here must be shown as selected at the next Play, and OynamaSekliSec 1
        // must switch to tilt at once.
        Do("OynamaSekliSec 2");
        var game = Play("Traffic");
        Assert.True(game.steer.activeSelf);
        Assert.False(game.button.activeSelf || game.tilt.activeSelf);
        Assert.True(game.direksiyon.enabled);
        Assert.Equal(game.selectColor, game.steerImage.color);
        Assert.Equal(game.nonSelectColor, game.buttonImage.color);

        Do("OynamaSekliSec 1");
        Assert.True(game.tilt.activeSelf);
        Assert.False(game.steer.activeSelf || game.direksiyon.enabled);
        Assert.Equal(game.selectColor, game.tiltImage.color);
        Assert.Equal(game.nonSelectColor, game.steerImage.color);
    }

    [Fact]
    public void PauseStopsTimeAndSoundUntilResumedRestartedOrLeft()
    {
        var game = Play("Parking");
        Do("wait 3", "PauseMenu");
        Assert.True(game.pauseMenu.activeSelf);
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(0, AudioListener.volume);
        var left = game.reklamGosterText.text;
        // Time.timeScale 0 makes every deltaTime in Engine.Frame 0, so five seconds of frames must
        // leave the timer unchanged.
        Do("wait 5");
        Assert.Equal(left, game.reklamGosterText.text);

        Do("ResumeMenu");
        Assert.False(game.pauseMenu.activeSelf);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(0.4f, AudioListener.volume);

        Do("RestartMenu");
        Assert.NotSame(game, Example.Game);
        Assert.Equal(Example.GameLevel, Application.loadedLevel);
        // MainMenu must load level 0, which BuildScene leaves empty.
        Do("MainMenu");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Theory]
    [InlineData("Career", 5.1, 3)]
    [InlineData("Career", 3.1, 2)]
    [InlineData("Career", 1.6, 1)]
    [InlineData("Career", 1.4, 0)]
    [InlineData("Parking", 5.1, 3)]
    [InlineData("Parking", 3.1, 2)]
    [InlineData("Parking", 1.6, 1)]
    [InlineData("Parking", 1.4, 0)]
    public void StarsFollowTheTimeLeft(string mode, double left, int stars)
    {
        // Level 9 with a 2.4 s countdown. Career then waits 33 - left s, so left 5.1 gives 27.9 s.
        // Parking waits 18 - left s and then 2.1 s with four wheels in. Expected stars step down
        // at about 5, 3 and 1.5 s left. The double becomes text after Play has set the invariant
        // culture, so it is written with a dot.
        var game = Play(mode, "0", "9");
        if (mode == "Career")
        {
            Do("wait 2.4", "wait " + (33 - left), "CareerBitis");
        }
        else
        {
            Do("wait 2.4", "wait " + (18 - left), "wheels 4", "wait 2.1");
        }
        Assert.Equal(stars, Stars(game));
        Assert.Equal(stars, ObscuredPrefs.GetInt(mode + "Yildiz9"));
    }

    [Theory]
    [InlineData(12, "32")]
    [InlineData(13, "25")]
    public void CareerTimeDependsOnTheLevel(int level, string shown)
    {
        var game = Play("Career", "0", level.ToString());
        // 2.5 s is the 2.4 s countdown plus 0.1 s, so the shown time is almost the level's full
        // limit.
        Do("wait 2.5");
        Assert.Equal(shown, game.reklamGosterText.text);
    }

    [Fact]
    public void AWheelOutOfTheSpotTurnsTheLightsOffAndStartsTheTwoSecondsAgain()
    {
        var game = Play("Parking");
        // Taking one wheel out after 1.5 s must switch every lamp off. Another 1.5 s with four
        // wheels in must not finish, because the two seconds start again, so nothing is paid.
        Do("wait 2.4", "wheels 4", "wait 1.5", "wheels 3");
        Assert.All(game.parkingYesil, g => Assert.False(g.activeSelf));
        Do("wheels 4", "wait 1.5");
        Assert.False(game.parkFinishMenu.activeSelf);
        Assert.Equal(0, Money);
    }

    [Fact]
    public void RunningOutOfTimeIsGameOverInCareerAndParking()
    {
        var game = Play("Career");
        // At level 0 the timer must turn red 28.5 s into the race, and the game must end within 5
        // more seconds.
        Do("wait 2.4", "wait 28.5");
        Assert.Equal(Color.red, game.reklamGosterText.color);
        Assert.False(game.gameOverMenu.activeSelf);
        Do("wait 5");
        Assert.True(game.gameOverMenu.activeSelf);
        Assert.False(game.reklamGosterText.enabled);

        game = Play("Parking");
        // Parking shows the same red warning at 15.5 s and reaches game over within 5 s.
        Do("wait 2.4", "wait 15.5");
        Assert.Equal(Color.red, game.reklamGosterText.color);
        Assert.False(game.gameOverMenu.activeSelf);
        Do("wait 5");
        Assert.True(game.gameOverMenu.activeSelf);
    }

    [Fact]
    public void RewardedMoneyDependsOnTheMode()
    {
        var game = Play("Parking");
        Do("wait 2.4", "wheels 4", "wait 2.1");
        var prize = Money;
        Do("CarpiMoney");
        // Doubling must raise both the shown prize and the saved total to twice the prize, within
        // 1.
        Assert.Equal(2 * prize, int.Parse(game.parkKazanilanPara.text), 1.0);
        Assert.Equal(2 * prize, Money, 1.0);
        Assert.False(game.carpiMoneyButton.activeSelf);

        game = Play("Career");
        var before = Money;
        Do("wait 2.4", "wait 23", "CareerBitis");
        // The Career prize is measured as a difference, because the Parking run's money is still
        // saved in this folder.
        prize = Money - before;
        Do("CarpiMoney");
        Assert.Equal(2 * prize, int.Parse(game.careerKazanilanPara.text), 1.0);
        Assert.Equal(before + 2 * prize, Money, 1.0);

        game = Play("Drift");
        Do("slide 5", "wait 1", "PauseMenu");
        before = Money;
        Do("CarpiMoney");
        // In Drift, doubling must add 2 × eklenenDriftPara to the savings.
        Assert.Equal(2 * game.eklenenDriftPara, Money - before, 1.0);
        Assert.False(game.freeMoneyButton.activeSelf);
    }

    [Fact]
    public void NoVideoAdReadyMeansNoMoney()
    {
        Advertisement.ready = false;
        var game = Play("Traffic");
        Do("wait 3", "CarpiMoney", "HediyePara");
        // With no video ad ready, neither command pays, the free money button stays, and no video
        // ad is shown.
        Assert.Equal(0, Money);
        Assert.True(game.freeMoneyButton.activeSelf);
        Assert.Equal(0, Count("video ad shown"));
    }

    [Fact]
    public void AdsRemovedByPurchaseMeansNoInterstitial()
    {
        // ReklamKapat is saved before Play so the game reads it at start. "interstitial ad"
        // matches both the load line and the show line, so neither may appear.
        ObscuredPrefs.SetInt("ReklamKapat", 19003);
        var game = Play("Traffic");
        Do("wait 90.5");
        Assert.Equal(string.Empty, game.reklamGosterText.text);
        Do("wait 3");
        Assert.Equal(0, Count("interstitial ad"));
    }
}
