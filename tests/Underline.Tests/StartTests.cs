/*
 * Checks that a first start writes the settings file with 40000 coins, then moves from splash to
 * main menu.
 */
using System.IO;
using Xunit;

namespace Underline.Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void J1_StartWritesDefaultsShowsSplashThenMainMenu()
		{
			Start("wait 1");
			Screen<SplashScene>();
			Assert.True(File.Exists("/Documents/GameSettings.xml"));
			Assert.Equal(40000, Globals.gameSettings.CoinsTotal);

			Play("wait 3");
			Screen<MainMenu>();
		}
	}
}
