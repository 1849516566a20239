/*
 * Covers the main menu through Host commands: switching windows, buying skill levels, skins and
 * bank packs, settings, and boosters, checked against the screen text, printed output and the
 * profile. Tests that check saving open a second Game on the first one's prefs file and read the
 * reloaded values.
 */
using Paradigm;
using UnityEngine;
using Xunit;

namespace Paradigm.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartOpensTheMainMenu()
        {
            string screen = new Game().Screen();

            Assert.Contains("state Home", screen);
            Assert.Contains("== MainMenu ==", screen);
            Assert.Contains("[StartButton] on", screen);
            Assert.Contains("[BoosterX2] on", screen);
            Assert.Contains("Money: 0", screen);
        }

        [Fact]
        public void TabsOpenOneWindowAndEscapeGoesBack()
        {
            Game game = new Game();

            game.Run("click TabSkills CellWindow 1");
            Assert.Contains("== Skills ==", game.Screen());
            Assert.DoesNotContain("== MainMenu ==", game.Screen());

            game.Run("key Escape");
            Assert.Contains("== MainMenu ==", game.Screen());
            Assert.DoesNotContain("== Skills ==", game.Screen());
        }

        [Fact]
        public void SkillUpSpendsMoneyRaisesThePriceAndIsSaved()
        {
            Game game = new Game();
            game.Profile.money = 200;
            // Traced: 200 - 50 leaves 150, and the next level shows 125; 150 - 125 leaves 25,
            // which is below the next price of 200, so the button turns off and a third click is
            // refused.
            game.Run("click TabSkills CellWindow 1", "click SkillRunning CellUpSkill");

            Assert.Equal(150, game.Profile.money);
            Assert.Contains("[SkillRunning] on 125", game.Screen());

            game.Run("click SkillRunning CellUpSkill");
            Assert.Equal(25, game.Profile.money);
            Assert.Contains("[SkillRunning] off 200", game.Screen());
            Assert.Contains("SkillRunning can't be pressed", game.Run("click SkillRunning CellUpSkill"));

            // The reloaded skill has counter 2, one per level bought, so bought levels survive the
            // save.
            Game again = new Game(game.prefs);
            SkillsUI skills = again.GameManager.mainMenu.GetWindow(WindowControll.TTypeWindow.Skills).GetComponent<SkillsUI>();
            Assert.Equal(2, skills.listSkills[0].curCounter);
            // Even with money far above any price, the button is off at counter 5, so the limit
            // there comes from the counter and not from the price.
            skills.listSkills[0].curCounter = 5;
            Globals.Instance.coreProfile.money = 10000;
            skills.listSkills[0].Refresh();
            Assert.False(skills.listSkills[0].targetUI.buttonUp.interactable);

            again.Run("click TabSkills CellWindow 1", "click SkillShieldCounter CellUpSkill");
            // One SkillShieldCounter level gives the player a maxShield of 2.
            Assert.Equal(2, again.Player.maxShield);
        }

        [Fact]
        public void ShopBuysTheNextSkinAtARisingPriceAndSelectsSkins()
        {
            Game game = new Game();
            game.Profile.money = 200;
            game.Run("click TabShop CellWindow 2");
            Assert.Contains("[Skin#1] on", game.Screen());
            Assert.Contains("[Skin#2] off", game.Screen());
            Assert.Contains("Price: 37", game.Screen());

            // A price of 37 out of 200 leaves 163; after waiting 2.6 s in the BuySkin window the
            // new skin (id 3) is set and the next price of 75 shows.
            game.Run("click BuyButton Buy");
            Assert.Equal(163, game.Profile.money);
            Assert.Contains("== BuySkin ==", game.Screen());
            game.Run("wait 2.6");
            Assert.Equal(3, game.Player.listType[0].id);
            Assert.Contains("[Skin#2] on", game.Screen());
            Assert.Contains("Price: 75", game.Screen());

            game.Run("click BuySkinClose Close");
            Assert.DoesNotContain("== BuySkin ==", game.Screen());

            // SwapForest 1 switches the shop to the Flappy skins; selecting Skin#1 there sets
            // listType[1] and leaves listType[0], which the reloaded Game still reads as 3.
            game.Run("click ShopFlappy SwapForest 1");
            Assert.Contains("Flappy skins", game.Screen());
            game.Run("click Skin#1 Selected");
            Assert.Equal(1, game.Player.listType[1].id);
            Assert.Equal(3, new Game(game.prefs).Player.listType[0].id);
        }

        [Fact]
        public void BankAddsAPackAndPremiumOnce()
        {
            Game game = new Game();
            game.Run("click TabBank CellWindow 4", "click Pack1 Buy");
            Assert.Equal(300, game.Profile.money);

            // Pack4 gives premium and then reads off, so it can only be bought once.
            game.Run("click Pack4 Buy");
            Assert.True(game.Profile.premium);
            Assert.Contains("[Pack4] off", game.Screen());
        }

        [Fact]
        public void SettingsToggleMusicSoundAndHDAndExitSaves()
        {
            Game game = new Game();
            game.Run("click TabSettings CellWindow 3", "click Music Enter", "click Sound Enter", "click HD Enter");

            Assert.False(game.Profile.musicMode);
            Assert.False(game.Profile.soundMode);
            Assert.True(game.Profile.hdMode);
            Assert.False(MonoBehaviourSingleton<CoreAppControl>.Instance.CoreSound.sourceMusics.isPlaying);
            Assert.True(game.Player.camera.GetComponent<Kino.Vignette>().enabled);
            // With sound off, a tab click prints no [sound] line; turning music back on prints its
            // looping clip as [music] Music.
            Assert.DoesNotContain("[sound]", game.Run("click TabMainMenu OnClick"));
            Assert.Contains("[music] Music", game.Run("click Music Enter"));

            // Music was switched back on above, so only sound and HD are checked after the reload.
            game.Run("click ExitButton ExitGame");
            Assert.True(Application.quitRequested);
            Game again = new Game(game.prefs);
            Assert.False(again.Profile.soundMode);
            Assert.True(again.Profile.hdMode);
        }

        [Fact]
        public void BoosterWantsTheWatchedAdOrPremiumAndTheNetwork()
        {
            Game game = new Game();
            game.Run("network off");
            // With the network off the booster can't be pressed; with it on, the click only shows
            // the rewarded video, and the booster stays Default until the ad command completes it.
            Assert.Contains("BoosterX2 can't be pressed", game.Run("click BoosterX2 Cell"));
            game.Run("network on");
            string shown = game.Run("click BoosterX2 Cell");
            Assert.Contains("[ad] rewarded video shown", shown);
            Assert.Equal(DataBooster.TState.Default, game.MainMenu.listBoosters[0].state);

            game.Run("ad");
            Assert.Equal(DataBooster.TState.Active, game.MainMenu.listBoosters[0].state);
            Assert.Contains("[BoosterX2] off 0:0", game.Screen());

            // Premium skips the video: the shield booster turns Active and no [ad] line is
            // printed.
            game.Profile.premium = true;
            Assert.DoesNotContain("[ad]", game.Run("click BoosterShield Cell"));
            Assert.Equal(DataBooster.TState.Active, game.MainMenu.listBoosters[1].state);
        }

        [Fact]
        public void BoosterRunsOutCoolsDownAndRefreshClearsTheCooldown()
        {
            Game game = new Game();
            game.Profile.premium = true;
            game.host.realTime = true;
            // 3.5 s after the click, X2 has already left Active and is cooling down.
            game.Run("click BoosterX2 Cell", "wait 3.5");
            Assert.Equal(DataBooster.TState.Couldown, game.MainMenu.listBoosters[0].state);

            // The refresh booster (index 2) returns X2 to Default and is itself Active; 2.5 s
            // later it is cooling down, and after 3.5 s more it is Default again.
            game.Run("click BoosterRefresh Cell");
            Assert.Equal(DataBooster.TState.Default, game.MainMenu.listBoosters[0].state);
            Assert.Equal(DataBooster.TState.Active, game.MainMenu.listBoosters[2].state);

            game.Run("wait 2.5");
            Assert.Equal(DataBooster.TState.Couldown, game.MainMenu.listBoosters[2].state);
            game.Run("wait 3.5");
            Assert.Equal(DataBooster.TState.Default, game.MainMenu.listBoosters[2].state);

            game.Run("click BoosterX2 Cell");
            // Moving the first stored end time 60.5 s ahead keeps X2 Active past the wait, so its
            // state follows that stored time.
            Globals.Instance.coreWorldTime.listDataTime[0].endTime = System.DateTime.Now.AddSeconds(60.5);
            game.Run("wait 0.2");
            Assert.Equal(DataBooster.TState.Active, game.MainMenu.listBoosters[0].state);
        }
    }
}
