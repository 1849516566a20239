/*
 * Exercises a run of the game end to end through the Game test harness: each test builds a fresh
 * Game (usually already in a run via StartRun), drives it with scripted commands passed to Run,
 * label contacts via Touch, or direct edits to profile and manager fields, then checks state
 * through GameManager, Player, Profile, the text from Screen, and the live objects in
 * EngineLoop.Objects. Commands run in the order given, and later steps within a test depend on the
 * state left by earlier ones.
 */
using System.Linq;
using Paradigm;
using UnityEngine;
using Xunit;

namespace Paradigm.Tests
{
    public class RunTests
    {
        [Fact]
        public void StartedRunMovesCountsDistanceAndRecyclesParts()
        {
            Game game = new Game();
            game.Run("click StartButton OnStartGame");
            Assert.Contains("== Gameplay ==", game.Screen());
            Assert.Contains("== Tutorial ==", game.Screen());
            Assert.Equal(GameManager.TStateGame.Play, game.GameManager.typeStateGame);

            // Captured before any time passes so the later comparison can show that the first
            // active part was moved forward, which means parts were recycled rather than left
            // behind.
            float firstPart = game.GameManager.levelManager.listActivePart[0].transform.position.x;
            game.Run("wait 12");
            Assert.True(game.GameManager.distance >= 3);
            Assert.Contains("Distance: " + game.GameManager.distance, game.Screen());
            Assert.True(game.GameManager.globalMaxVelocity > 4);
            Assert.Equal(5, game.GameManager.levelManager.listActivePart.Count);
            Assert.True(game.GameManager.levelManager.listActivePart[0].transform.position.x > firstPart);
            PartLevelManager level = game.GameManager.levelManager;
            // The player must sit between the middle part and the one after it, so recycling keeps
            // the player centred in the five-part window.
            Assert.InRange(game.Player.player.position.x, level.listActivePart[level.midlePart].transform.position.x, level.listActivePart[level.midlePart + 1].transform.position.x);
        }

        [Fact]
        public void PressActsByMode()
        {
            Game game = new Game().StartRun();
            // The button is held across the 0.5 second wait, so the hook's line, the start sound
            // and the burst effect are all checked while the press is still down.
            Input.SetMouseButton(0, true);
            string pressed = game.Run("wait 0.5");
            Assert.True(game.Player.swapMovement.hookTransform.GetComponent<LineRenderer>().enabled);
            Assert.Contains("[sound] StartHook", pressed);
            Assert.Contains(EngineLoop.Objects, o => o.name == "Burst(Clone)" && o.activeSelf);
            Input.SetMouseButton(0, false);
            game.Run("wait 0.1");
            Assert.False(game.Player.swapMovement.hookTransform.gameObject.activeSelf);

            game.Touch(Label.TType.Flappy);
            game.Run("tap");
            // Precision 1 compares to one decimal place, allowing for any change to the velocity
            // within the same step as the tap.
            Assert.Equal(game.Player.flappyMovement.powerJump, game.Player.rPlayer.velocity.y, 1);

            game.Touch(Label.TType.Gravity);
            // Read before the tap so the check below can show that one tap flips the vertical
            // direction exactly, for example 1 becomes -1.
            float direction = game.Player.gravityMovement.direction.y;
            Assert.Contains("[sound] SwitchGravity", game.Run("tap"));
            Assert.Equal(-direction, game.Player.gravityMovement.direction.y);
        }

        [Fact]
        public void MoneyIsDoubledByTheBoosterAndByPremium()
        {
            Game game = new Game().StartRun();
            game.Touch(Label.TType.Money);
            // A single money label with no booster and no premium adds exactly 1.
            Assert.Equal(1, game.Profile.money);

            game.MainMenu.SwitchState(game.MainMenu.listBoosters[0], DataBooster.TState.Active);
            game.Profile.premium = true;
            game.Touch(Label.TType.Money);
            // With the booster active and premium on, the next label adds 4, which is 1 doubled
            // twice, bringing the total from 1 to 5.
            Assert.Equal(5, game.Profile.money);
        }

        [Fact]
        public void BonusesGiveTheirSkills()
        {
            Game game = new Game().StartRun();
            game.Touch(Label.TType.Shield);
            Assert.Equal(1, game.Player.currentShield);
            game.Touch(Label.TType.Obstacle);
            // The shield absorbs one obstacle: the count drops back to 0, the run stays in Play,
            // and no obstacle clone is left at or just ahead of the player.
            Assert.Equal(0, game.Player.currentShield);
            Assert.DoesNotContain(EngineLoop.Objects, o => o.name == "Obstacle(Clone)" && o.transform.position.x < game.Player.player.position.x + 1);
            Assert.Equal(GameManager.TStateGame.Play, game.GameManager.typeStateGame);

            game.Touch(Label.TType.Magnet);
            Assert.True(game.Player.effectMagned.activeSelf);
            game.Place(Label.TType.Money);
            game.Place(Label.TType.Money);
            // Relies on the two labels just placed being the last Label objects in
            // EngineLoop.Objects.
            Label[] souls = EngineLoop.Objects.Select(o => o.GetComponent<Label>()).Where(l => l).TakeLast(2).ToArray();
            souls[0].transform.position = game.Player.player.position + new Vector3(2.5f, 1, 0);
            // The first soul is 2.5 units ahead and 1 unit up, and the second is 4 units straight
            // up, so the magnet's pull over 0.5 seconds reaches only the first.
            souls[1].transform.position = game.Player.player.position + new Vector3(0, 4, 0);
            int money = game.Profile.money;
            game.Run("wait 0.5");
            Assert.Equal(money + 1, game.Profile.money);
            // Unity's bool conversion of an object is false once it has been destroyed, so this
            // shows the near soul was collected and the far one was not.
            Assert.False(souls[0]);
            Assert.True(souls[1]);

            game.Touch(Label.TType.Running);
            Assert.Equal(PlayerController.TSkill.Running, game.Player.typeSkill);
            game.Touch(Label.TType.Obstacle);
            Assert.Equal(GameManager.TStateGame.Play, game.GameManager.typeStateGame);
            // Eight seconds outlasts the running skill, after which the skill returns to None and
            // the player's collider is no longer a trigger.
            game.Run("wait 8");
            Assert.Equal(PlayerController.TSkill.None, game.Player.typeSkill);
            Assert.False(game.Player.player.GetComponent<CircleCollider2D>().isTrigger);
        }

        [Fact]
        public void PortalCarriesThePlayerToItsExit()
        {
            Game game = new Game().StartRun();
            float x = game.Player.player.position.x;
            game.Touch(Label.TType.Portal);
            Assert.Equal(PlayerController.TSkill.Portal, game.Player.typeSkill);
            game.Run("wait 1");
            // Within one second the portal moves the player more than 7 units forward and the
            // skill ends.
            Assert.True(game.Player.player.position.x > x + 7);
            Assert.Equal(PlayerController.TSkill.None, game.Player.typeSkill);

            // Key H grants the running skill, as the debug key test shows, so this checks that
            // taking a portal clears the running effect.
            game.Run("key H", "wait 0.5");
            game.Touch(Label.TType.Portal);
            game.Run("wait 2");
            Assert.False(game.Player.effectRunning.activeSelf);
        }

        [Fact]
        public void GateSwitchesTheModeWithItsEffectTutorialAndPromotion()
        {
            Game game = new Game().StartRun();
            game.Touch(Label.TType.Flappy);
            Assert.Equal(PlayerController.TGamePlay.Flappy, game.Player.typeGamePlay);
            Assert.Contains("Tap to jump", game.Screen());
            Assert.Contains(EngineLoop.Objects, o => o.name.StartsWith("Decal") && o.activeInHierarchy);

            game.Run("click TutorialClose Close");
            game.Touch(Label.TType.Gravity);
            // Each mode's tutorial is closed once; entering Flappy a second time must not show the
            // tutorial again.
            game.Run("click TutorialClose Close");
            game.Touch(Label.TType.Flappy);
            Assert.DoesNotContain("== Tutorial ==", game.Screen());
            game.Touch(Label.TType.Swap);
            Assert.Contains(EngineLoop.Objects, o => o.name == "Promotion(Clone)");
        }

        [Fact]
        public void ObstacleEndsTheRunOrOffersToContinueAboveTheHalfRecord()
        {
            Game game = new Game().StartRun();
            game.Touch(Label.TType.Obstacle);
            Assert.Equal(GameManager.TStateGame.Stop, game.GameManager.typeStateGame);
            Assert.Contains("== End ==", game.Screen());

            // Setting this field to 1 makes the next run's distance above the threshold, so the
            // crash that follows offers PreEnd instead of going straight to End.
            game.Profile.midleDistance = 1;
            game.Run("click PlayButton OnPlay", "wait 2", "wait 1");
            game.Touch(Label.TType.Obstacle);
            Assert.Contains("== PreEnd ==", game.Screen());
            // The ad step completes the continue, and after 1.5 seconds the run is back in Play.
            game.Run("click ContinueButton OnContinue", "ad", "wait 1.5");
            Assert.Equal(GameManager.TStateGame.Play, game.GameManager.typeStateGame);

            game.Touch(Label.TType.Obstacle);
            // A second crash in the same run goes straight to End, so a continue is offered at
            // most once per run.
            Assert.Contains("== End ==", game.Screen());

            game.Run("click PlayButton OnPlay", "wait 3");
            game.Profile.midleDistance = 1;
            game.Touch(Label.TType.Obstacle);
            // Declining the offer leads to the same End screen as a crash with no offer.
            game.Run("click DeclineButton OnEnd");
            Assert.Contains("== End ==", game.Screen());
        }

        [Fact]
        public void EndCountsUpSavesTheRecordDoublesAfterTheAdAndGoesHome()
        {
            Game game = new Game().StartRun();
            game.Run("wait 4");
            int distance = game.GameManager.distance;
            game.Touch(Label.TType.Money);
            game.Touch(Label.TType.Obstacle);
            game.Run("wait 3");
            string screen = game.Screen();
            Assert.Contains("Distance: " + distance, screen);
            // A first run on a fresh profile sets the record, so distance and record match and the
            // New marker image is enabled.
            Assert.Contains("Record: " + distance, screen);
            Assert.Contains("Souls: +1", screen);
            Assert.True(game.host.Find("New").GetComponent<UnityEngine.UI.Image>().enabled);
            Assert.Equal(distance, game.Profile.maximumDistance);

            game.Run("click PlayButton OnPlay", "wait 1.5");
            game.Profile.midleDistance = 0;
            // This counter is set to 3 before the crash so that the end screen offers the
            // double-money button used below.
            game.GameManager.sessionCounterDoubleBonus = 3;
            game.Touch(Label.TType.Money);
            game.Touch(Label.TType.Obstacle);
            game.Run("wait 3");
            int money = game.Profile.money;
            game.Run("click DoubleButton OnDoudleMoney", "wait 1.1", "ad", "wait 1");
            // Doubling pays the run's single soul again: money rises by 1 and the end screen shows
            // +2 instead of +1.
            Assert.Equal(money + 1, game.Profile.money);
            Assert.Contains("Souls: +2", game.Screen());

            game.Run("click HomeButton OnHome", "wait 1.2");
            Assert.Equal(GameManager.TStateGame.Home, game.GameManager.typeStateGame);
            Assert.Contains("== MainMenu ==", game.Screen());
            int record = game.Profile.maximumDistance;
            // A new Game built from the same prefs reads back the saved record, so the record was
            // written to storage before going home.
            Assert.Equal(record, new Game(game.prefs).Profile.maximumDistance);
        }

        [Fact]
        public void DebugKeysGiveMagnetShieldAndRunning()
        {
            Game game = new Game().StartRun();
            // Each key grants one skill: U the magnet, G one shield, H running.
            game.Run("key U", "key G", "key H");
            Assert.True(game.Player.effectMagned.activeSelf);
            Assert.Equal(1, game.Player.currentShield);
            Assert.Equal(PlayerController.TSkill.Running, game.Player.typeSkill);
        }
    }
}
