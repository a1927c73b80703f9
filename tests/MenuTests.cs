/*
 * Drives the main menu, its side screens, the hero choice, skill upgrades, the tutorial and
 * continuing a saved run, pressing the game's own buttons through Player and reading results from
 * the game singletons, PlayerPrefs and the text meshes. Menu boots a fresh world with chosen saved
 * progress, and Restart carries PlayerPrefs through a file into a new world, so persistence is
 * tested the way a real relaunch would load it. Printed captures console output, which is where
 * the link tests observe the opened addresses. Nested classes group the music, link, skill,
 * tutorial and continue tests.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

// The main menu (level 1 as the example builds it), driven by the game's own buttons.
public class MenuTests
{
    // A fresh world past the first start, with the given progress saved, booted to the main menu.
    static void Menu(Action prefs)
    {
        // The world is reset first, and firstTime 0 is set before boot so the tutorial is skipped.
        // The caller's prefs are written last, after that default.
        Host.Reset();
        PlayerPrefs.SetInt("firstTime", 0);
        prefs();
        Player.Boot();
    }

    // A restart of the player: PlayerPrefs go to their file, the world ends, a new one boots from the file.
    static void Restart()
    {
        // The temp file holds the saved prefs only until the new world has booted from it, and is
        // then deleted.
        string file = Path.GetTempFileName();
        Host.SavePrefs(file);
        Host.Reset();
        Player.Boot(file);
        File.Delete(file);
    }

    // What the game printed while the action ran (Application.OpenURL prints the address).
    static string Printed(Action a)
    {
        TextWriter old = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        // The finally block puts the old writer back even if the action throws, so later output is
        // not lost.
        try { a(); } finally { Console.SetOut(old); }
        return w.ToString();
    }

    public class Music
    {
        [Fact]
        public void MainMenuButtonFlipsMuteSavesItAndSwitchesTheIcon()
        {
            Play.Menu();
            tk2dBaseSprite icon = mainMenu.use.musicBtn.selfSprite;

            // Each press flips mute on both the sound manager and its audio source, writes it to
            // PlayerPrefs and switches the icon sprite.
            Player.Press("musicHandler");
            Assert.True(soundManager.Instance.mute);
            Assert.True(soundManager.Instance._audioSorce.mute);
            Assert.Equal(1, PlayerPrefs.GetInt("mute"));
            Assert.Equal(icon.GetSpriteIdByName("musicOff"), icon.spriteId);

            Player.Press("musicHandler");
            Assert.False(soundManager.Instance.mute);
            Assert.Equal(0, PlayerPrefs.GetInt("mute"));
            Assert.Equal(icon.GetSpriteIdByName("musicOn"), icon.spriteId);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void PauseMenuButtonFlipsMuteAndSwitchesItsIcon()
        {
            Play.NewRun();
            Player.Press("pauseMenu");
            Player.Press("musicHandler");

            // The pause menu's button is checked through the shown pauseMenu's own icon.
            tk2dBaseSprite icon = Shown<pauseMenu>().musicBtn.selfSprite;
            Assert.True(soundManager.Instance.mute);
            Assert.Equal(1, PlayerPrefs.GetInt("mute"));
            Assert.Equal(icon.GetSpriteIdByName("musicOff"), icon.spriteId);
            Assert.Empty(Host.errors);
        }
    }

    public class Links
    {
        [Fact]
        public void OnAndroidTwitterAndTheCompanySiteOpenAndFacebookIsHidden()
        {
            Play.Menu();
            // Android is the default platform here, on which the first link opens and the Facebook
            // button is not shown.
            Assert.Contains("OpenURL: https://twitter.com/exampleDeveloper", Printed(() => Player.Press("toTwitter")));
            Assert.Null(Player.Find("toFacebook"));

            Player.Press("showCredits");
            // The company link sits on the credits screen, so the credits are shown first.
            Assert.Contains("OpenURL: http://www.studio.example", Printed(() => Player.Press("toCompanySite")));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void OffAndroidFacebookOpens()
        {
            Application.platform = RuntimePlatform.IPhonePlayer;
            try
            {
                Play.Menu();
                Assert.Contains("OpenURL: http://facebook.com/examplePage", Printed(() => Player.Press("toFacebook")));
                Assert.Empty(Host.errors);
            }
            finally { Application.platform = RuntimePlatform.Android; }
        }
    }

    [Fact]
    public void SideScreensSlideInAndReturnToTheMenu()
    {
        Play.Menu();
        // Reloading level 1 with stuff at 0 rebuilds the menu as after a run, so the upgrade
        // screen is offered.
        gameState.Instance.stuff = 0; // the free version, whose menu offers the upgrade screen: the menu opens again as after a run
        Application.LoadLevel(1);
        Host.RunSeconds(3f);
        Transform cam = GameObject.Find("mainCamera").transform;

        foreach (string screen in new[] { "showCredits", "showPatchLog", "showUpgrade" })
        {
            Assert.True(Player.Press(screen), screen);
            // Each side screen slides the camera to x = -640 and shows its object through
            // menuUtility.tempGameObject.
            Assert.Equal(-640f, cam.position.x);
            GameObject shown = menuUtility.use.tempGameObject;
            Assert.True(shown != null && shown.active, screen);

            Player.Press("utilityReturnToMenu");
            Assert.Equal(0f, cam.position.x);
            // Returning slides the camera back to 0 and destroys the shown object, which a
            // destroyed Unity object reports as null.
            Assert.True(shown == null, screen);
        }
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void EraseProfileResetsProgressAndContinueAndCancelKeepsThem()
    {
        Play.NewRun();
        PlayerPrefs.SetInt("coins", 300);
        PlayerPrefs.SetInt("dungeonLevel", 15);
        PlayerPrefs.SetInt("monstersKilledNum", 40);
        PlayerPrefs.SetString("paladinH_skills", "3_2_1_1");
        PlayerPrefs.SetString("_monsterDescription", "1_1_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0");
        // The restart loads the prefs set above, and with them the run counts as having progress,
        // so Continue is active.
        Restart();
        Assert.True(mainMenu.use.buttonContinue.active);

        Player.Press("eraseProfileNotifier");
        // Closing the notifier keeps the coins and the Continue button.
        Player.Press("eraseProfileNotifier_close");
        Assert.Null(Player.Find("eraseProfileNotifier_erase"));
        Assert.Equal(300, PlayerPrefs.GetInt("coins"));
        Assert.True(mainMenu.use.buttonContinue.active);

        Player.Press("eraseProfileNotifier");
        Player.Press("eraseProfileNotifier_erase");
        Assert.Null(Player.Find("eraseProfileNotifier_erase"));
        Assert.Equal(0, gameState.Instance.coins);
        Assert.Equal(0, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("dungeonLevel"));
        Assert.Equal(0, PlayerPrefs.GetInt("monstersKilledNum"));
        Assert.Equal("1_1_1_1", PlayerPrefs.GetString("paladinH_skills"));
        // Erasing resets every saved stat: coins 0, level 1, no kills, skills back to "1_1_1_1",
        // no monster descriptions, and Continue switched off in the menu and in PlayerPrefs.
        Assert.Equal("0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0", PlayerPrefs.GetString("_monsterDescription"));
        Assert.False(gameState.Instance.monsterDescriptionCheck[0]);
        Assert.Equal("1", Text("mainMenu/dungeonNumText"));
        Assert.Equal("0", Text("mainMenu/monstersKilledText"));
        Assert.False(mainMenu.use.buttonContinue.active);
        Assert.Equal(0, PlayerPrefs.GetInt("continueGame"));

        gameState.Instance.chestOpenedNum = 7;
        // eraseProfile, a different button, also clears the opened-chest count and its "0/100"
        // label.
        Player.Press("eraseProfile");
        Assert.Equal(0, gameState.Instance.chestOpenedNum);
        Assert.Equal("0/100", Text("mainMenu/chestOpenedText"));
        Assert.Empty(Host.errors);
    }

    [Fact]
    public void ChooseHeroBrowsesAllFiveAndLocksTheOnesAboveTheReachedLevel()
    {
        Menu(() => PlayerPrefs.SetInt("dungeonLevel", 12));
        Player.Press("toChooseHeroMenu");
        // The hero choice slides the camera to x = 640.
        Assert.Equal(640f, GameObject.Find("mainCamera").transform.position.x);

        // Five presses to the right go through every hero and wrap back to paladin, so the list is
        // circular. One press to the left then shows alchemist again.
        foreach (string hero in new[] { "vampire", "brewer", "assassin", "alchemist", "paladin" })
        {
            Player.Press("selectHero_right", 1f);
            AssertShown(hero);
        }
        Player.Press("selectHero_left", 1f);
        AssertShown("alchemist");
        // startGame is not found for alchemist because that hero is locked at level 12.
        Assert.Null(Player.Find("startGame"));
        Assert.Empty(Host.errors);
    }

    // The hero's model, stats, name and description; the lock (reached level 12) and the start button.
    static void AssertShown(string hero)
    {
        heroRes h = heroContainer.use.heroes[hero];
        Assert.Equal(hero, gameState.Instance.heroType.ToString());
        // Only the shown hero's model is active, and its name, description and four stats fill
        // their labels.
        Assert.Single(heroContainer.use.heroes.Values, x => x.heroObj.active);
        Assert.True(h.heroObj.active);
        Assert.Equal(h.nameID, Text("menu_chooseHero/heroNameText"));
        Assert.Equal(h.descriptionID, Text("menu_chooseHero/txt_description"));
        Assert.Equal(h.stateHP.ToString(), Text("menu_chooseHero/!statistics/hp/text"));
        Assert.Equal(h.stateAttack.ToString(), Text("menu_chooseHero/!statistics/atRate/text"));
        Assert.Equal(h.stateInitiative.ToString(), Text("menu_chooseHero/!statistics/initiativeRate/text"));
        Assert.Equal(h.stateCrit.ToString(), Text("menu_chooseHero/!statistics/criticalRate/text"));

        // A hero whose unlock level is above 12 shows the lock and its unlock text, and hides the
        // start button.
        bool locked = h.unlockLevel > 12;
        Assert.Equal(locked, chooseHeroMenu.use.lockPrefab.active);
        Assert.Equal(!locked, chooseHeroMenu.use.startButton.active);
        if (locked) Assert.Equal("Reach ^1" + h.unlockLevel + " ^0level to unlock hero", chooseHeroMenu.use.lockText.text);
    }

    public class Skills
    {
        [Fact]
        public void SkillButtonOpensItsDescriptionAndUpgradePaysCoinsSavesAndRaisesTheStats()
        {
            Menu(() => PlayerPrefs.SetInt("coins", 500));
            Player.Press("toChooseHeroMenu");
            // Button 3 is Battle Manual. At level 1 its upgrade costs 150 coins.
            gui_menuSkill manual = chooseHeroMenu.use.skillButtons[3];
            Player.Press(manual.gameObject);
            Assert.True(chooseHeroMenu.use.skillMenu.gameObject.active);
            Assert.StartsWith("Battle Manual [1]", Text("menu_chooseHero/skillInfo/info"));
            Assert.Equal("150", Text("menu_chooseHero/skillInfo/coins/cost"));

            Player.Press("upgrade");
            // The upgrade takes 500 - 150 = 350 coins and saves it. It raises the fourth skill
            // field to 2 and the shown hp to 75, which is 70 plus 5.
            Assert.Equal(350, gameState.Instance.coins);
            Assert.Equal(350, PlayerPrefs.GetInt("coins"));
            Assert.Equal("1_1_1_2", PlayerPrefs.GetString("paladinH_skills"));
            Assert.Equal("2", manual.levelText.text);
            Assert.StartsWith("Battle Manual [2]", Text("menu_chooseHero/skillInfo/info"));
            Assert.Equal("75", Text("menu_chooseHero/!statistics/hp/text"));
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void UpgradeWithTooFewCoinsShowsAMessageAndKeepsTheSkill()
        {
            // 149 coins is one short of the 150 cost, so the upgrade is refused with a message and
            // the level stays at 1.
            Menu(() => PlayerPrefs.SetInt("coins", 149));
            Player.Press("toChooseHeroMenu");
            gui_menuSkill manual = chooseHeroMenu.use.skillButtons[3];
            Player.Press(manual.gameObject);
            Player.Press("upgrade");

            Assert.Equal(1, manual.skillInfo.level);
            Assert.Equal(149, gameState.Instance.coins);
            Assert.Equal("1_1_1_1", PlayerPrefs.GetString("paladinH_skills", "1_1_1_1"));
            Assert.NotNull(Shown<notifyMenu_message>());
            Assert.Equal("Not enougth \n coins.", Player.Find("messageText").GetComponent<tk2dTextMesh>().text);
            Assert.Empty(Host.errors);
        }
    }

    public class Tutorial
    {
        static void FirstStart()
        {
            Host.Reset();
            Player.Boot();
            Player.Press("toChooseHeroMenu");
            Player.Press("startGame");
        }

        [Fact]
        public void ItsPagesEndWith150CoinsAndTheRun()
        {
            FirstStart();
            Assert.True(GameObject.Find("manual/page1").active);
            Player.Press("proceedTutorial");
            Assert.Null(GameObject.Find("manual/page1"));
            Assert.True(GameObject.Find("manual/page2").active);
            // One press took page 1 to page 2. Four more presses go through pages 2 to 5 and end
            // the tutorial, which loads level 2 within 10 seconds.
            for (int page = 2; page <= 5; page++) Player.Press("proceedTutorial");

            Assert.True(Host.RunUntil(() => Application.loadedLevel == 2, 10f));
            Host.RunSeconds(5f);
            // Finishing the tutorial gives 150 coins and clears firstTime.
            Assert.Equal(150, gameState.Instance.coins);
            Assert.Equal(0, PlayerPrefs.GetInt("firstTime"));
            Assert.Equal(1, gameState.Instance.tempDungeonNum);
            Assert.NotNull(playerManager.use.heroObj);
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void SkipStartsTheRunWithoutTheCoins()
        {
            FirstStart();
            // Skipping with closeMenu also clears firstTime and starts the run, but gives no
            // coins.
            Player.Press("closeMenu");

            Assert.True(Host.RunUntil(() => Application.loadedLevel == 2, 10f));
            Host.RunSeconds(5f);
            Assert.Equal(0, gameState.Instance.coins);
            Assert.Equal(0, PlayerPrefs.GetInt("firstTime"));
            Assert.NotNull(playerManager.use.heroObj);
            Assert.Empty(Host.errors);
        }
    }

    public class Continue
    {
        [Fact]
        public void LeavesTheRunUnpausedSoThePauseButtonWorks()
        {
            Play.Continue("paladin_2_0_none_70_1_0");
            // A continued run must start unpaused, otherwise the pause button would not pause it.
            Assert.False(gameState.Instance.isGamePaused);
            Player.Press("pauseMenu", 1f);
            Assert.True(gameState.Instance.isGamePaused);
            Assert.NotNull(Shown<pauseMenu>());
            Assert.Empty(Host.errors);
        }

        [Fact]
        public void RestoresTheRunSavedAtTheLastLevelStartAfterARestart()
        {
            // A run of the brewer that carries a scroll, loot, a weapon and a quest item into dungeon 2, whose start saves it.
            Play.NewRun("brewer", 3);
            guiController.use.AddLootToInventory(res.items_loot["Fireball"]);
            guiController.use.AddLootToInventory(res.items_loot["Boots"]);
            guiController.use.AddLootToInventory(res.items_loot["axe"]);
            gameState.Instance.questObjects_loot.Add("Ogre Eye", res.items_loot["Ogre Eye"]);
            gameState.Instance.moodButton.moodVal = 2;
            gameState.Instance.antidotBottles = 2;
            gameState.Instance.str = 4;
            dungeonManager.use.heartAmount = 60;
            dungeonManager.use.haveMasterKey = true;
            // Pressing the exit moves the brewer to dungeon 2, whose start saves everything set
            // above.
            Player.Press(Shown<exit>().gameObject, 8f);
            Assert.Equal(2, gameState.Instance.tempDungeonNum);

            // After the restart, g_continue rebuilds the run from the saved prefs. Each value set
            // before the exit is then checked, including the hero's brewer component and the heart
            // label.
            Restart();
            Player.Press("g_continue", 8f);

            gameState g = gameState.Instance;
            Assert.Equal(2, Application.loadedLevel);
            Assert.Equal(gameState.HEROTYPE_ENUM.brewer, g.heroType);
            Assert.NotNull(playerManager.use.heroObj.GetComponent<hero_brewer>());
            Assert.Equal(2, g.tempDungeonNum);
            Assert.Equal(2, g.moodVal);
            Assert.Equal("axe", g._itemWeapon.nameID);
            Assert.Equal(60, g.hp);
            Assert.Equal("60", Player.Find("heartText").GetComponent<tk2dTextMesh>().text);
            Assert.Equal(4, g.str);
            Assert.Equal(2, g.antidotBottles);
            Assert.Equal("Fireball", g.inventory_spells[0]._item.nameID);
            Assert.Equal(btn_baseLoot.STATE.filled, g.inventory_spells[0].state);
            Assert.Equal("Boots", g.inventory_loot[0]._item.nameID);
            Assert.True(g.questObjects_loot.ContainsKey("Ogre Eye"));
            Assert.Empty(Host.errors);
        }
    }
}
