/*
 * Each test drives the game through Host with script lines (waits, clicks, taps and simulated hits
 * on named targets). It then reads the result from three places: the text screen dump, the live
 * engine objects and components, and the saved PlayerPrefs. Boot and Play from GameTest leave the
 * game at the main menu or at the first ready opponent, so most tests start with one of them. The
 * waits that follow are sized to the game's own timers. Several tests read static singletons such
 * as PlayerProfile and GameController for values the screen does not print.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test for each thing the game does, played through the example's scenes.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void Loading_FillsTheBarThenOpensMain()
    {
        // Host.Start is called directly instead of Boot, so the loading scene is still up when the
        // bar is read.
        Host.Start();
        Run("wait 0.5");
        var bar = Engine.Components.OfType<Image>().Single(i => i.name == "Bar");
        var fill = bar.fillAmount;
        Assert.InRange(fill, 0.01f, 0.99f);
        // The label is checked one 0.02 s step after the fill was read and must show that earlier
        // fill cut to a whole percent, so a fill of 0.437 must appear as "43%".
        Run("wait 0.02");
        Assert.Contains("\"" + (int)(fill * 100) + "%\"", Screen);
        // With the first 0.52 s this makes about six seconds, by which time loading must have
        // handed over to Main and logged its next-loading line three times.
        Run("wait 5.5");
        Assert.Equal("Main", Engine.ActiveScene);
        Assert.Equal(3, Count(Log.ToString(), "Next Loading from"));
    }

    [Fact]
    public void RemoteSettings_ComeFromTheServerFileThenSetUpAdsAndFacebook()
    {
        Boot();
        // These values come from the remote config file; the fallback test in RuleTests shows what
        // appears when that file is missing.
        Assert.Equal("https://store.example.com/app/shooter", LSValueConfigs.LSGameInfo.m_storeLink);
        Assert.True(LSValueConfigs.LSAdsConfig.m_isEnableInterstitial);
        Assert.Equal("Another Game", LSValueConfigs.LSIgpConfig.m_listGame.Single().m_gameName);
        Assert.Contains("Ads initialized: ads-app-placeholder", Out.ToString());
        Run("click share", "wait 0.1");
        Assert.Contains("I hit the target! Can you beat my score?", Out.ToString());
    }

    [Fact]
    public void MainMenu_ShowsCoinsRewardWeaponAndTheNewGunBadgeOnTheFirstRun()
    {
        // With firstRun the tutorial flag is left unset, and that is the case in which the main
        // menu shows the NEW badge on the gun.
        Boot(firstRun: true, coins: 12);
        Assert.Equal("MainMenu [PanelOpenAnim]: \"12\" \"+5\" WeaponEquipped=Gun 0 \"NEW\"", Panel("MainMenu"));
        Assert.Equal(Scenes.BulletRow, Profile.NumBullet);
    }

    [Fact]
    public void Play_OpensANewGameAtScoreZeroWithFullBulletsAndAnOpponentThatRisesToShoot()
    {
        Boot();
        // A full game and a return home come first, so that the next play can be checked to change
        // the sky colour away from the one it left behind.
        Run("click play", "wait 3", "tap", "hit 5Point", "wait 3", "click home");
        var sky = Live("Sky").GetComponent<SpriteRenderer>();
        var before = sky.color;
        Run("click play");
        Assert.Equal("InGame [PanelOpenAnim]: \"Score 0\" \"0\" bullets |||||", Panel("InGame"));
        Run("wait 2");
        Assert.Contains("gun=Gun 0", Panel("MainPlayer"));
        Assert.NotEqual(before, sky.color);
        var opponent = Engine.Components.OfType<Opponent>().Single();
        // Two seconds after play the opponent must have risen to about y = -3, checked to one
        // decimal place, and shooting must be allowed.
        Assert.Equal(-3f, opponent.transform.position.y, 1);
        Assert.True(Game.IsCanShoot);
    }

    [Fact]
    public void Tutorial_RunsSixStepsThenEndsAndIsSaved()
    {
        Boot(firstRun: true);
        Run("click play");
        var canvas = Engine.Components.OfType<Canvas>().Single();
        var orders = new List<int>();
        // Each of the six steps records the canvas sorting order while its board is showing,
        // giving 25, 15, 10, 5, 0 and then 100 on the last step.
        for (int step = 1; step <= 6; step++)
        {
            Assert.Contains("\"Tutorial step " + step + "\"", Panel("TutorialBoard"));
            orders.Add(canvas.sortingOrder);
            Run("click next");
        }
        Assert.Equal(new[] { 25, 15, 10, 5, 0, 100 }, orders);
        Run("wait 0.1");
        Assert.Empty(Engine.Components.OfType<Tutorial>());
        Assert.False(Game.IsTutorialInProcess);
        // A default of 1 is passed, so the 0 read back can only be a value the tutorial wrote.
        Assert.Equal(0, PlayerPrefs.GetInt("totorial", 1));
    }

    [Fact]
    public void Shoot_FiresABulletOfTheEquippedSkinAndTakesOneFromTheRow()
    {
        Play();
        Run("tap");
        // Each dot in the row is a spent bullet, so one tap turns five bars into four bars and a
        // dot.
        Assert.Contains("bullets ||||.", Panel("InGame"));
        Assert.Equal("Bullet (skin 0)", Engine.Components.OfType<Bullet>().Single().name);
    }

    [Fact]
    public void HitAZone_ShowsThePointsCountsTheScoreAndBringsTheNextOpponent()
    {
        Play();
        var first = Engine.Components.OfType<Opponent>().Single();
        Run("tap", "hit 10Point");
        Assert.EndsWith(" Text \"+10 PERFECT\"", Panel("PointEffect"));
        // The score label and Profile.Score change only after this 1.1 s wait. The next opponent
        // already exists by then, and the first is gone within two more seconds, which
        // Assert.False checks through the object's conversion to bool.
        Run("wait 1.1");
        Assert.Contains("\"Score 10\"", Panel("InGame"));
        Assert.Equal(10, Profile.Score);
        var next = Engine.Components.OfType<Opponent>().Where(o => o != first).Single();
        Run("wait 2");
        Assert.False(first);
        Assert.Equal(-3f, next.transform.position.y, 1);
        Assert.True(Game.IsCanShoot);
    }

    [Fact]
    public void PickupsAndObstacles_RefillBulletsAndAddCoins()
    {
        Play();
        Run("tap", "tap", "tap", "hit Bullet");
        // Three taps leave two bullets and the pickup adds two, so the count becomes 4 and the
        // effect reads "+2".
        Assert.Equal(4, Profile.NumBullet);
        Assert.EndsWith(" Text \"+2\"", Panel("PointEffect"));
        Run("hit Coin", "wait 0.5");
        // The coin counts into Profile.Coin as 5 from a start of 0, and the coin object is removed
        // by the time of the check.
        Assert.Equal(5, Profile.Coin);
        Assert.Contains("\"5\"", Panel("InGame"));
        Assert.DoesNotContain(Engine.Objects, o => o.CompareTag("Coin"));
    }

    [Fact]
    public void GameOver_OutOfBulletsShowsScoreBestAndAddsTheCoins()
    {
        Play(coins: 3);
        // One bullet collects the coin and scores 10. After the next opponent rises, the four
        // remaining bullets empty the row, and 6.5 s later the game is over with the 3 starting
        // coins plus 5 picked up, giving the "8" on the panel and in the saved coin key.
        Run("tap", "hit Coin", "hit 10Point", "wait 3", "tap", "tap", "tap", "tap", "wait 6.5");
        Assert.Equal("GameOver [PanelOpenAnim]: \"No Bullets\" \"+5 Bullets to Revive\" \"Score 10\" \"Best 10\" \"8\" \"NEW BEST\"", Panel("GameOver"));
        Assert.Equal(8, PlayerPrefs.GetInt("coin"));
        Assert.Equal(10, PlayerPrefs.GetInt("hiscore"));
    }

    [Fact]
    public void Revive_SpendsFifteenCoinsForFiveBulletsAndGoesOn()
    {
        Play(coins: 20);
        // Five taps use up the row with no pickups, so game over comes with all 20 coins held;
        // reviving takes 15, leaving 5, and restores five bullets.
        Run("tap", "tap", "tap", "tap", "tap", "wait 6.5", "click revive");
        Assert.Equal(5, Profile.TotalCoin);
        Assert.Equal(5, Profile.NumBullet);
        Assert.Equal(GameState.PLAYING, Game.GGameState);
        Assert.Contains("bullets |||||", Panel("InGame"));
    }

    [Fact]
    public void PauseResumeHome()
    {
        Play();
        Run("click pause");
        Assert.Equal(GameState.PAUSING, Game.GGameState);
        Assert.StartsWith("Pause [PanelOpenAnim]", Panel("Pause"));
        Run("click resume");
        Assert.Equal(GameState.PLAYING, Game.GGameState);
        Assert.StartsWith("Pause [PanelCloseAnim]", Panel("Pause"));
        Run("click home");
        // Returning home sets the state to STOPED and removes the InGame line from the screen
        // altogether, which Panel reports as an empty string.
        Assert.Equal(GameState.STOPED, Game.GGameState);
        Assert.StartsWith("MainMenu [PanelOpenAnim]", Panel("MainMenu"));
        Assert.Equal("", Panel("InGame"));
    }

    [Fact]
    public void Rate_ThePopupOnTheThirdReturnHomeOpensTheStoreLink()
    {
        Boot();
        // Three play-and-home rounds are needed here; RuleTests checks that two rounds show no
        // popup.
        Run("click play", "click home", "click play", "click home", "click play", "click home", "wait 1");
        Assert.Contains("\"Are you having fun?\"", Panel("PopUp"));
        Run("click popup");
        Assert.Equal("https://store.example.com/app/shooter", Engine.LastOpenedUrl);
        Assert.Equal("", Panel("InGame"));
    }

    [Fact]
    public void WeaponSkins_BuyAndEquipChangeTheMenuTheGunAndTheBullets()
    {
        Boot(coins: 150);
        // Skin 1 costs 100, so 150 coins leave 50, and the skin list then shows skin 0 as owned
        // and skin 1 as equipped.
        Run("click gun", "click skin 1");
        Assert.Equal(50, Profile.TotalCoin);
        Assert.Contains("\"Transaction success!\"", Panel("Dialog"));
        Assert.Contains("WeaponEquipped=Gun 1", Panel("MainMenu"));
        Assert.Contains("\"Free\" \"EQUIP\" \"100\" \"EQUIPPED\"", Panel("WeaponSkin"));
        // After the list is closed, the new skin must carry into play, both on the player's gun
        // and in the name of the fired bullet.
        Run("click closeskin", "click play", "wait 2", "tap");
        Assert.Contains("gun=Gun 1", Panel("MainPlayer"));
        Assert.Equal("Bullet (skin 1)", Engine.Components.OfType<Bullet>().Single().name);
    }

    [Fact]
    public void Shop_OpensAndCloses()
    {
        Boot();
        Run("click shop");
        Assert.StartsWith("Shop [PanelOpenAnim]", Panel("Shop"));
        Run("click closeshop");
        Assert.StartsWith("Shop [PanelCloseAnim]", Panel("Shop"));
    }

    [Fact]
    public void Share_PostsTheConfiguredLinkAndReachesItsHandler()
    {
        Boot();
        // The 0.1 s wait comes before the checks, so the handler's logged share result is in place
        // when the log is read.
        Run("click share", "wait 0.1");
        Assert.Contains("https://share.example.com/shooter", Out.ToString());
        Assert.Contains("Share result: True", Log.ToString());
        Assert.Equal("", Panel("Dialog"));
    }

    [Fact]
    public void RewardedVideo_GivesCoinsWithTheRewardPopupAndTheBannerShowsAtStart()
    {
        Boot();
        Assert.Contains("Ad shown: banner banner-unit-placeholder", Out.ToString());
        // Asking for the banner while one is showing must destroy the existing one, as the printed
        // line confirms.
        Engine.Invoke(() => Singleton<LannoZo>.Instance.ShowAdsBanner());
        Assert.Contains("Ad destroyed: banner banner-unit-placeholder", Out.ToString());
        // Rewarded video 0 pays 5 coins, shows the reward popup and logs its load state.
        Run("click video 0", "wait 0.1");
        Assert.Equal(5, Profile.TotalCoin);
        Assert.Contains("\"You Have Rewards\" \"Congratulations! You got 5 Coin\"", Panel("PopUp"));
        Assert.Contains("Video load state: True", Log.ToString());
    }

    [Fact]
    public void Progress_IsKeptBetweenRuns()
    {
        Boot(firstRun: true, coins: 400);
        // Skin 2 costs 250 of the 400 coins, leaving the 150 checked after the restart, and the
        // six next clicks finish the tutorial so that its end is saved too.
        Run("click gun", "click skin 2", "click play");
        for (int i = 1; i <= 6; i++) Run("click next");
        Run("wait 2", "tap", "hit 5Point", "wait 3", "tap", "tap", "tap", "tap", "wait 6.5");
        // The prefs file is set again before the second start, so the restarted game reads the
        // file that the first run wrote.
        Engine.PlayerPrefsFile = PrefsFile;
        Host.Start();
        Run("wait 6");
        Assert.Equal(150, Profile.TotalCoin);
        // Only the 5Point zone was hit in that run, so the saved best score is 5.
        Assert.Equal(5, Profile.HiScore);
        Assert.False(Profile.IsTutorialOn);
        Assert.Equal(2, Profile.SkinIdEquipped);
        Assert.Equal(WeaponSkinStt.ACTIVED, Profile.GetSkin(0));
        Assert.Equal(WeaponSkinStt.SELECTED, Profile.GetSkin(2));
        Assert.Contains("WeaponEquipped=Gun 2", Panel("MainMenu"));
    }

    [Fact]
    public void Effects_RunAndVanishOnTheirOwn()
    {
        Play();
        var clouds = Live("Clouds").transform.position;
        Run("tap", "hit Gate");
        // A gate hit starts a camera shake and leaves a rotated paint mark; the later steps check
        // that smoke, spark and debris move on their own.
        Assert.True(Engine.Components.OfType<CameraShake>().Single().shakeDuration > 0);
        var paint = Live("HitPaint");
        Assert.NotEqual(0f, paint.transform.eulerAngles.z);
        Run("tap", "hit Bullet", "hit Coin", "hit Brick");
        Assert.NotEqual(0f, Live("SmokePuff").transform.eulerAngles.y);
        var spark = Live("Spark").transform.position;
        var debris = Live("Debris").transform.position;
        Run("tap", "hit 10Point", "wait 0.1");
        Assert.NotEqual(spark, Live("Spark").transform.position);
        Assert.NotEqual(debris, Live("Debris").transform.position);
        // After 1.5 s the paint mark is destroyed, the red mark is deactivated rather than
        // destroyed, and the clouds have drifted; the point effect is gone 0.5 s later.
        Run("wait 1.5");
        Assert.False(paint);
        Assert.False(Live("HitPaintRed").activeSelf);
        Assert.NotEqual(clouds, Live("Clouds").transform.position);
        Run("wait 0.5");
        Assert.Null(Live("PointEffect"));
    }

    [Fact]
    public void FacebookAndAdCallsWithoutAButton_AnswerThroughTheirHandlers()
    {
        Boot();
        // "call" lines trigger actions that have no button, and each answer reaches its handler
        // within the 0.1 s waits.
        Run("call publishlogin", "wait 0.1");
        Assert.Equal(new[] { "publish_actions" }, Facebook.Unity.AccessToken.CurrentAccessToken.Permissions);
        Run("call logout", "call login", "wait 0.1");
        Assert.Equal(new[] { "public_profile", "email" }, Facebook.Unity.AccessToken.CurrentAccessToken.Permissions);
        Run("call invite", "call invite-users", "call invite-nonusers", "wait 0.1");
        Assert.Equal(3, Count(Out.ToString(), "Facebook request answered: True"));
        Run("call config");
        Assert.Contains("android_g_store_link : https://store.example.com/app/shooter", Log.ToString());
        Run("call hidebanner", "call videostate", "click video 0", "wait 0.1");
        Assert.Contains("Ad hidden: banner", Out.ToString());
        Assert.Contains("Video loaded: True", Out.ToString());
        Run("call startspawn");
        var spawner = Engine.Components.OfType<SpawnOpponent>().Single();
        // m_isSpawning is private, so it is read by reflection to see start and stop take effect.
        var spawning = typeof(SpawnOpponent).GetField("m_isSpawning", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        Assert.True((bool)spawning.GetValue(spawner));
        Run("call stopspawn");
        Assert.False((bool)spawning.GetValue(spawner));
    }
}
