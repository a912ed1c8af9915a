/*
 * Runs the store popups from the menu against a store that answers every purchase unpaid. While an
 * answer is pending, input is off and a waiting panel shows. Once the answer arrives, input
 * returns and nothing is bought, so the arena stays locked and ads stay on. GiveItem is undone in
 * a finally block, so the owned item does not outlive the restore test.
 */
using Soomla.Store;
using Soomla.Store.Example;
using UnityEngine;
using Xunit;

namespace Game.Tests {
	/// <summary>
	/// The store answers every purchase unpaid; only GiveItem owns an item, taken back at once.
	/// </summary>
	public class StoreTests : GameTest {
		[Fact]
		public void TheUnpaidBonusLevelAnswerBringsTheArenaBoardBackWithInputOn() {
			Ui.Menu();
			Run("tap Play", "tap Arena", "tap Unlock");
			Assert.True(Ui.Shown("ArenaUnlockPopup"));
			Run("tap Buy");
			Assert.False(TraceCollider.Instance.IsEnabled);
			Assert.True(Ui.Shown("ArenaUnlockWaiting"));
			Run("wait 3.5");
			Assert.True(TraceCollider.Instance.IsEnabled);
			Assert.False(Ui.Shown("ArenaUnlockPopup"));
			Assert.True(Ui.Shown("ArenaChapterSelectBoard"));
			Assert.True(Ui.Shown("Arena1Cover"));
			// The arena cover shows, yet the bonus level is unbought, so tapping Arena1 reopens
			// the unlock popup.
			Assert.False(Saver.Instance.isBuyBonusLevel());
			Run("tap Arena1");
			Assert.True(Ui.Shown("ArenaUnlockPopup"));
			Run("tap Close");
			Assert.False(Ui.Shown("ArenaUnlockPopup"));
		}

		[Fact]
		public void TheUnpaidRemoveAdsAnswerClosesThePopupAndKeepsTheAds() {
			Ui.Menu();
			Run("tap RemoveAds", "tap Close");
			Assert.False(Ui.Shown("AdsPopup"));
			Run("tap RemoveAds", "tap Buy");
			Assert.False(TraceCollider.Instance.IsEnabled);
			Assert.True(Ui.Shown("AdsWaiting"));
			Run("wait 3.5");
			Assert.False(Ui.Shown("AdsPopup"));
			Assert.True(Saver.Instance.ShowAdvertisement);
			Run("tap Play");
			Assert.True(Ui.Shown("PlayBoard"));
		}

		[Fact]
		public void AnOwnedRemoveAdsRestoredHidesItsButtonAndStopsTheAds() {
			Ui.Menu();
			StoreInventory.GiveItem(FredericROMAssets.NO_ADS_LIFETIME_PRODUCT_ID, 1);
			try {
				Saver.Instance.restoreTransactions();
			} finally {
				// Taking the item back at once keeps later tests from seeing it owned.
				StoreInventory.GiveItem(FredericROMAssets.NO_ADS_LIFETIME_PRODUCT_ID, -1);
			}
			Run("wait 2");
			Assert.False(Ui.Shown("RemoveAds"));
			Assert.False(Saver.Instance.ShowAdvertisement);
		}
	}
}
