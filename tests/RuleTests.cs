/*
 * Checks the game's rules and edge cases through the same Host script as the job tests. These
 * cover the cap on the bullet row, the points of each zone, the order opponents come in and taps
 * that must be ignored. They also cover obstacles, revive and video rewards, skin purchases, the
 * rate-popup and interstitial counters, and fallbacks when remote settings or the network are
 * missing. Some tests force a branch by changing a private field through reflection or by pointing
 * the remote config at a missing file. One runs the game on a task with a timeout so that a hang
 * shows as a failure.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void BulletPickups_NeverFillPastTheRow()
    {
        Play();
        Run("tap", "hit Bullet");
        // The first pickup comes after one tap, with four bullets left, and still leaves the count
        // at BulletRow rather than above it.
        Assert.Equal(Scenes.BulletRow, Profile.NumBullet);
        Run("tap", "tap", "tap", "hit Bullet");
        // After three more taps the second pickup again leaves the count at BulletRow.
        Assert.Equal(Scenes.BulletRow, Profile.NumBullet);
        Assert.Contains(" Text \"+5\"\n", Screen);
    }

    [Fact]
    public void Zones_GiveTheirPointsAndTexts()
    {
        Play();
        Run("tap", "hit 5Point");
        Assert.EndsWith(" Text \"+5 SWISH\"", Panel("PointEffect"));
        Run("wait 3", "tap", "hit 2Point", "wait 1");
        // 5 points from the first opponent and 2 from the next give the score of 7.
        Assert.Contains("\"+2 GREAT\"", Screen);
        Assert.Equal(7, Profile.Score);
    }

    [Fact]
    public void Opponents_AdvanceEveryTwoWrapAroundAndDoNotRepeatWithinALevel()
    {
        Play();
        var seen = new List<string>();
        var levels = new List<int>();
        var hardPoint = new List<float>();
        var moving = new HashSet<string>();
        // Each round records the opponent just spawned, the level, how far HardPoint moves in 0.5
        // s and whether every moving part changed pose. The round is then cleared with a refill
        // and a 10-point hit.
        for (int i = 0; i < 5; i++)
        {
            seen.Add(Engine.Components.OfType<Opponent>().Last().name);
            levels.Add(Game.OppLevel);
            var x = Live("HardPoint").transform.position.x;
            var parts = Engine.Components.Where(c => c is ObjectRotate || c is ObjectScale || c is ObjectMovement).ToList();
            var poses = parts.Select(Pose).ToList();
            Run("wait 0.5");
            hardPoint.Add(Live("HardPoint").transform.position.x - x);
            Assert.All(parts.Zip(poses), part => Assert.NotEqual(part.Second, Pose(part.First)));
            moving.UnionWith(parts.Select(c => c.GetType().Name));
            Run("tap", "hit Bullet", "hit 10Point", "wait 3");
        }
        var first = new[] { "Board A", "Board B", "Board C" };
        // The first two opponents are two different boards from A to C, rounds three and four are
        // D and E in either order, and the fifth is back among A to C.
        Assert.Subset(new HashSet<string>(first), new HashSet<string>(seen.Take(2)));
        Assert.NotEqual(seen[0], seen[1]);
        Assert.Equal(new[] { "Board D", "Board E" }, seen.Skip(2).Take(2).OrderBy(n => n));
        Assert.Contains(seen[4], first);
        // The level goes 0, 1, 1, 2 and wraps to 0, and HardPoint moves only in the round at level
        // 2.
        Assert.Equal(new[] { 0, 1, 1, 2, 0 }, levels);
        Assert.Equal(new[] { false, false, false, true, false }, hardPoint.Select(dx => dx != 0));
        // Across the rounds, all three moving-part types must have appeared.
        Assert.Equal(3, moving.Count);
    }

    /// <summary>
    /// Joins position, rotation and scale into one string, so a change in any of them makes two
    /// poses differ.
    /// </summary>
    static string Pose(Component c) { return c.transform.position + " " + c.transform.eulerAngles + " " + c.transform.localScale; }

    [Fact]
    public void Taps_InTheTopBarWithNoBulletsBeforeTheOpponentIsReadyOrInTheTutorialDoNothing()
    {
        Play();
        // A tap at y = 1800 on the 1920-high screen falls in the top bar and fires nothing.
        Run("tap 540 1800");
        Assert.Equal(5, Profile.NumBullet);
        // The second tap comes before the next opponent is ready, so only one bullet is spent.
        Run("tap", "hit 10Point", "tap");
        Assert.Equal(4, Profile.NumBullet);
        Run("wait 3", "tap", "tap", "tap", "tap", "tap");
        Assert.Equal(0, Profile.NumBullet);
        // Of the five taps only four fire, since four bullets remained.
        Assert.Equal(4, Engine.Components.OfType<Bullet>().Count());

        Host.Start();
        // The tutorial flag is set after the restart but before the boot wait, so play opens in
        // the tutorial and the tap fires nothing.
        PlayerPrefs.SetInt("totorial", 1);
        Run("wait 6", "click play", "wait 3", "tap");
        Assert.Equal(5, Profile.NumBullet);
    }

    [Fact]
    public void Obstacles_CutRopesBreakBricksShakeGatesAndTheGunRopeEndsTheGame()
    {
        Play();
        Run("tap", "hit Rope");
        Assert.DoesNotContain(Engine.Objects, o => o.CompareTag("Rope"));
        Assert.Empty(Engine.Components.OfType<Bullet>());
        Run("tap", "hit Brick");
        Assert.DoesNotContain(Engine.Objects, o => o.CompareTag("Brick"));
        Run("tap", "hit Player");
        Assert.Empty(Engine.Components.OfType<Bullet>());
        // Hitting the gun's rope ends the game with the "No Guns" panel after 1.6 s and removes
        // the rope.
        Run("tap", "hit RopeGun", "wait 1.6");
        Assert.StartsWith("GameOver [PanelOpenAnim]: \"No Guns\" \"Get new Gun to Revive\"", Panel("GameOver"));
        Assert.DoesNotContain(Engine.Objects, o => o.CompareTag("RopeGun"));
    }

    [Fact]
    public void Revive_WithoutEnoughCoinsRefusesAndANewGunComesBackForNoGuns()
    {
        Play(coins: 15);
        // 15 coins pay for exactly one revive, which brings the gun rope back; the second revive,
        // with 0 coins, is refused and the game stays stopped.
        Run("tap", "hit RopeGun", "wait 1.6");
        Run("click revive");
        Assert.Equal(0, Profile.TotalCoin);
        Assert.Single(Engine.Objects, o => o.CompareTag("RopeGun"));
        Assert.Equal(GameState.PLAYING, Game.GGameState);
        Run("tap", "hit RopeGun", "wait 1.6", "click revive");
        Assert.Contains("\"You are not enough coin!\"", Panel("Dialog"));
        Assert.Equal(GameState.STOPED, Game.GGameState);
        Assert.DoesNotContain("NEW BEST", Panel("GameOver"));
    }

    [Fact]
    public void Videos_ContinueTheGameOrAddFiveBullets()
    {
        Play();
        // With two bullets left, video 2 brings the count to 5; video 1 after a gun-rope loss
        // resumes play with the rope restored.
        Run("tap", "tap", "tap", "click video 2", "wait 0.1");
        Assert.Equal(5, Profile.NumBullet);
        Run("tap", "hit RopeGun", "wait 1.6", "click video 1", "wait 0.1");
        Assert.Equal(GameState.PLAYING, Game.GGameState);
        Assert.Single(Engine.Objects, o => o.CompareTag("RopeGun"));
    }

    [Fact]
    public void Skins_NotEnoughCoinsBuysNothingAndEquipSwapsOwnedOnes()
    {
        Boot(coins: 120);
        // Skin 2 costs 250, more than the 120 held, so it stays NON_ACTIVE. Skin 1 at 100 is then
        // bought, and clicking skin 0 equips the free skin again while skin 1 stays owned.
        Run("click gun", "click skin 2");
        Assert.Contains("\"You are not enough coin!\"", Panel("Dialog"));
        Assert.Equal(WeaponSkinStt.NON_ACTIVE, Profile.GetSkin(2));
        Run("click skin 1", "click skin 0");
        Assert.Equal(0, Profile.SkinIdEquipped);
        Assert.Equal(WeaponSkinStt.ACTIVED, Profile.GetSkin(1));
        Assert.Contains("\"Free\" \"EQUIPPED\" \"100\" \"EQUIP\" \"250\" \"BUY\"", Panel("WeaponSkin"));
        Assert.Contains("WeaponEquipped=Gun 0", Panel("MainMenu"));
    }

    [Fact]
    public void EveryThird_ReturnHomeOpensTheRatePopupAndGameOverShowsAnInterstitial()
    {
        Boot();
        // Two returns home are one short of the rate popup.
        Run("click play", "click home", "click play", "click home", "wait 1");
        Assert.Equal("", Panel("PopUp"));
        Run("click rate");
        Assert.Equal("https://store.example.com/app/shooter", Engine.LastOpenedUrl);
        var shown = new List<int>();
        for (int i = 0; i < 6; i++)
        {
            // Each round is a quick loss to the gun rope, and the interstitial count rises only on
            // the third and sixth loss.
            Run("click play", "wait 2", "tap", "hit RopeGun", "wait 1.6", "wait 0.1");
            shown.Add(Count(Out.ToString(), "Ad shown: interstitial"));
        }
        Assert.Equal(new[] { 0, 0, 1, 1, 1, 2 }, shown);
    }

    [Fact]
    public void RemoteSettings_FallBackOnTheDefaultsWhenTheFetchFails()
    {
        // With the remote config pointed at a file that does not exist the fetch fails, every
        // config takes its built-in default and the banner stays off.
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", Path.Combine(Path.GetTempPath(), "missing-remote-config.json"));
        Boot();
        Assert.Contains("Fetch failed for unknown reason", Log.ToString());
        Assert.Equal("2", LSValueConfigs.LSGameInfo.m_storeLink);
        Assert.False(LSValueConfigs.LSAdsConfig.m_isEnableBanner);
        Assert.Equal("5", LSValueConfigs.LSIgpConfig.m_listGame.Single().m_gameName);
        Assert.Equal("consumable", LSValueConfigs.LSIAPPack.m_listConsumablePack.Single().m_idPack);
        Assert.DoesNotContain("Ad shown: banner", Out.ToString());
        Run("click rate");
        Assert.Equal("2", Engine.LastOpenedUrl);
    }

    [Fact]
    public void Background_WithOneColourStillStartsEveryGame()
    {
        Boot();
        var background = Engine.Components.OfType<ChangeColor>().Single();
        var colors = (List<Color>)typeof(ChangeColor).GetField("m_colors", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(background);
        // Only the first colour is kept, so the background has a single colour to choose from.
        colors.RemoveRange(1, colors.Count - 1);
        // The games run on a task with a ten-second limit, so a hang fails the test with its
        // message instead of stalling the run.
        var games = Task.Run(() => Run("click play", "click home", "click play"));
        Assert.True(games.Wait(TimeSpan.FromSeconds(10)), "the second game hangs picking the background colour");
        Assert.Equal(GameState.PLAYING, Game.GGameState);
    }

    [Fact]
    public void StrOfIndex_GivesAnEmptyKeyOutOfRange()
    {
        var config = new LSRemoteConfigs();
        var keys = new[] { "a", "b", "c" };
        Assert.Equal("b", config.StrOfIndex(keys, 1));
        // Indexes 3 and -1 lie outside the three keys and give an empty string instead of an
        // exception.
        Assert.Equal("", config.StrOfIndex(keys, 3));
        Assert.Equal("", config.StrOfIndex(keys, -1));
    }

    [Fact]
    public void Offline_ShareAndVideoShowTheNoInternetDialog()
    {
        Boot();
        Run("offline", "click video 0");
        Assert.Contains("\"No internet connection!\"", Panel("Dialog"));
        Host.Start();
        // Host.Start resets the game, so offline is set again before the share check.
        Run("wait 6", "offline", "click share");
        Assert.Contains("\"No internet connection!\"", Panel("Dialog"));
    }
}
