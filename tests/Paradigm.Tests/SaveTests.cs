/*
 * Checks that profile data written through the UI and debug keys persists, by building a second
 * Game from the first one's prefs store as a restart and reading the restored values. Each test
 * changes state through scripted Run commands, then compares the reloaded profile, skins and
 * boosters with what was set.
 */
using Paradigm;
using Xunit;

namespace Paradigm.Tests
{
    public class SaveTests
    {
        [Fact]
        public void ProfileSurvivesARestartAndKeyYClearsIt()
        {
            Game game = new Game();
            game.Profile.money = 500;
            game.Profile.maximumDistance = 40;
            game.Profile.midleDistance = 20;
            game.Profile.tutorialFly = true;
            // The skill upgrade and the shop purchase both spend money, and the wait lets the
            // purchase finish before saving.
            game.Run("click TabSkills CellWindow 1", "click SkillShieldCounter CellUpSkill", "click TabShop CellWindow 2", "click ShopGravity SwapForest 2", "click BuyButton Buy", "wait 2.6");
            game.Run("click TabSettings CellWindow 3", "click Sound Enter", "click ExitButton ExitGame");

            Game again = new Game(game.prefs);
            // Together the two purchases take 87 from 500, leaving 413 after the restart.
            Assert.Equal(500 - 50 - 37, again.Profile.money);
            Assert.Equal(40, again.Profile.maximumDistance);
            Assert.Equal(20, again.Profile.midleDistance);
            Assert.Equal(1, again.Profile.skillShieldCounter);
            Assert.Equal(5, again.Profile.curGravityID);
            // The bought skin with id 5 is both the saved gravity choice and the player's type at
            // index 2, and it is marked as bought in the database.
            Assert.Equal(5, again.Player.listType[2].id);
            Assert.True(MonoBehaviourSingleton<CoreAppControl>.Instance.DataBase.listSkin[5].buy);
            // Toggling Sound once turns only sound off, while music keeps its default of on.
            Assert.False(again.Profile.soundMode);
            Assert.True(again.Profile.musicMode);
            Assert.True(again.Profile.tutorialFly);
            Assert.False(again.Profile.tutorialGravity);

            again.Run("key Y");
            // Key Y clears the saved profile, so a further restart starts with 0 money.
            Assert.Equal(0, new Game(game.prefs).Profile.money);
        }

        [Fact]
        public void RunningBoosterIsActiveAfterARestart()
        {
            Game game = new Game();
            game.Profile.premium = true;
            // Premium is set first, and this one click must persist as the booster at index 1
            // being Active while index 0 stays Default.
            game.Run("click BoosterShield Cell");

            Game again = new Game(game.prefs);
            Assert.Equal(DataBooster.TState.Active, again.MainMenu.listBoosters[1].state);
            Assert.Equal(DataBooster.TState.Default, again.MainMenu.listBoosters[0].state);
        }
    }
}
