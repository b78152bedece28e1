using System.Reflection;
using Sce.PlayStation.Core.Services;
using Sce.PlayStation.HighLevel.UI;
using Xunit;

namespace Underline.Tests
{
	// The weapon select (weapons paid from the coins) and the coins store opened from it.
	public class StoreTests : GameTest
	{
		// Weapon select: the six weapons (cost order: Vowel Blast, Shuffle, Head Start, Freeze, Anything Goes, Line Clear), the three slots.
		const string VowelBlast = "tap 151 217", Shuffle = "tap 244 217", HeadStart = "tap 336 217", Freeze = "tap 428 217", AnythingGoes = "tap 520 217", LineClear = "tap 612 217";
		const string Slot2 = "tap 377 393", PlayButton = "tap 793 400", BuyCoins = "tap 791 69";
		// The coins store popup: its four products and its close button.
		const string Product1 = "tap 480 208", Product2 = "tap 480 269", CloseStore = "tap 718 117";

		// From the game-mode select to the Classic weapon select, past the first visit's coins info popup.
		static void OpenWeaponSelect()
		{
			Start("");
			UISystem.SetScene(new GameSelectScene());
			Play("tap 140 250\nwait 1\ntap 718 117\nwait 1");
			Screen<WeaponSelectScene>();
		}

		// The coins the weapon select shows.
		static string Coins()
		{
			// coinsTotal is private and read by name; renaming it makes GetField return null.
			FieldInfo label = typeof(WeaponSelectScene).GetField("coinsTotal", BindingFlags.NonPublic | BindingFlags.Instance);
			return ((Label)label.GetValue(Screen<WeaponSelectScene>())).Text;
		}

		[Fact]
		public void J4_WeaponSelectPaysRefundsAndSaves()
		{
			OpenWeaponSelect();
			Assert.Equal("40000", Coins());
			// 40000 − 6000 − 4500 − 3000 = 26500; with all three slots full, Shuffle is refused.
			Play(Freeze + "\n" + LineClear + "\n" + VowelBlast);
			Assert.Equal("26500", Coins());
			Play(Shuffle);
			Assert.Equal("26500", Coins());

			// Tapping a chosen weapon again refunds it: 26500 + 6000 = 32500.
			Play(Freeze);
			Assert.Equal("32500", Coins());
			// Emptying slot 2 refunds Line Clear: 32500 + 4500 = 37000.
			Play(Slot2);
			Assert.Equal("37000", Coins());
			// Play saves 37000 − 5000 = 32000.
			Play(HeadStart + "\n" + PlayButton);
			Screen<Loading>();
			Assert.Equal("32000", ScreenTests.Saved("CoinsTotal"));
			Assert.Equal("kVowelBlast", ScreenTests.Saved("Bonus1"));
			Assert.Equal("kHeadStart", ScreenTests.Saved("Bonus2"));
			Assert.Equal("kNone", ScreenTests.Saved("Bonus3"));

			// A saved weapon is paid already: it stays chosen when the coins left are below its cost.
			Globals.gameSettings.CoinsTotal = 1000;
			Globals.gameSettings.BonusTypes = new[] { BonusType.kFreeze, BonusType.kNone, BonusType.kNone };
			UISystem.SetScene(new WeaponSelectScene());
			Play(PlayButton);
			Assert.Equal("1000", ScreenTests.Saved("CoinsTotal"));
			Assert.Equal("kFreeze", ScreenTests.Saved("Bonus1"));
		}

		[Fact]
		public void J4_EachWeaponCostsItsPriceAndOneCostingMoreThanTheCoinsLeftIsRefused()
		{
			OpenWeaponSelect();
			string[] weapons = { VowelBlast, Shuffle, HeadStart, Freeze, AnythingGoes, LineClear };
			int[] costs = { 3000, 4000, 5000, 6000, 5500, 4500 };
			// Each weapon is bought and then refunded, so every step starts from 40000.
			for (int i = 0; i < 6; i++)
			{
				Play(weapons[i]);
				Assert.Equal((40000 - costs[i]).ToString(), Coins());
				Play(weapons[i]);
				Assert.Equal("40000", Coins());
			}

			Globals.gameSettings.CoinsTotal = 5000;
			UISystem.SetScene(new WeaponSelectScene());
			// At 5000 coins Freeze (6000) and Anything Goes (5500) are refused; Head Start then
			// takes all 5000, so Vowel Blast (3000) is refused too.
			Play(Freeze + "\n" + AnythingGoes);
			Assert.Equal("5000", Coins());
			Play(HeadStart + "\n" + VowelBlast + "\n" + PlayButton);
			Assert.Equal("0", ScreenTests.Saved("CoinsTotal"));
			Assert.Equal("kHeadStart", ScreenTests.Saved("Bonus1"));
			Assert.Equal("kNone", ScreenTests.Saved("Bonus2"));
		}

		[Fact]
		public void J19_CoinsStoreListsTheProductsCreditsNothingUnpaidAndCloses()
		{
			OpenWeaponSelect();
			string seen = Seen(BuyCoins + "\nwait 1\nlook");
			Assert.Contains("dialog: IAPPopup shown", seen);
			foreach (string name in new[] { "25,000 Coins", "50,000 Coins", "100,000 Coins", "250,000 Coins" })
				Assert.Contains("\"" + name + "\"", seen);

			// Without a paid purchase nothing is credited.
			Play(Product1 + "\nwait 1");
			Assert.Equal(40000, Globals.gameSettings.CoinsTotal);
			Assert.Equal("40000", Coins());
			Assert.Contains("dialog: IAPPopup hidden", Seen(CloseStore + "\nwait 1"));
		}

		[Fact]
		public void J19_APaidCoinsPurchaseIsCreditedShownAndSaved()
		{
			OpenWeaponSelect();
			Play(BuyCoins + "\nwait 1");
			// Set after the store opens: product 2 adds 50000 to the 40000, making 90000, and the
			// store closes.
			InAppPurchaseDialog.NextPurchasePaidForTests = true;
			string seen = Seen(Product2 + "\nwait 1");
			Assert.Contains("dialog: IAPPopup hidden", seen);
			Assert.Equal(90000, Globals.gameSettings.CoinsTotal);
			Assert.Equal("90000", Coins());
			Assert.Equal("90000", ScreenTests.Saved("CoinsTotal"));
		}
	}
}
