/*
 * Checks the ad and store paths: an interstitial after enough runs, a run that ends at once on an
 * obstacle when the network is off, and store rewards that arrive only through the stub's
 * ApprovePurchase.
 */
using Paradigm;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Paradigm.Tests
{
    public class AdsStoreTests
    {
        [Fact]
        public void InterstitialShowsAfterEnoughRunsAtTheEndAndAtHome()
        {
            Game game = new Game().StartRun();
            // At 9, the obstacle that ends the run shows the interstitial and resets the counter
            // to 0; from the home button, 6 is already enough.
            game.GameManager.sessionCounterAdv = 9;
            Assert.Contains("[ad] interstitial shown", game.Touch(Label.TType.Obstacle));
            Assert.Equal(0, game.GameManager.sessionCounterAdv);

            game.GameManager.sessionCounterAdv = 6;
            Assert.Contains("[ad] interstitial shown", game.Run("click HomeButton OnHome"));
        }

        [Fact]
        public void WithoutTheNetworkAnObstacleEndsTheRunAtOnce()
        {
            Game game = new Game().StartRun();
            game.Profile.midleDistance = 1;
            game.Run("wait 2", "network off");
            game.Touch(Label.TType.Obstacle);
            Assert.Contains("== End ==", game.Screen());
        }

        [Fact]
        public void OnlyAnApprovedStorePurchasePaysOut()
        {
            Game game = new Game();
            game.Run("wait 0.5");
            Assert.Equal(0, game.Profile.money);
            Assert.False(game.Profile.premium);

            // add_money_1 pays 300 at once; premium also takes effect at once, and the bank
            // afterwards shows Pack4 as off.
            UnityPurchasing.ApprovePurchase("add_money_1");
            Assert.Equal(300, game.Profile.money);

            UnityPurchasing.ApprovePurchase("premium");
            game.Run("click TabBank CellWindow 4");
            Assert.True(game.Profile.premium);
            Assert.Contains("[Pack4] off", game.Screen());
        }
    }
}
