/*
 * Drives the menu scene with text commands to Host.Run, which returns the screen as text, and
 * checks that text along with the progress InfoPlayer saves. Each test starts from the fresh save
 * folder set up by the GameTest constructor, so it begins with no keys, no unlocked themes and the
 * default theme. The assertions tie btnChoose#2, #3 and #4 to theme ids 15, 16 and 17. Calling
 * Host.Start again restarts the program on the same folder, which is how the tests check that a
 * choice was saved.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void MenuIsFirstScreenInThemeColoursAndPlayOpensGame()
	{
		// menu holds the first screen, which Host.Start returned in the GameTest constructor.
		Assert.Contains("== GlobalMenuScene", menu);
		// The five hex colours are the default theme's menu cells, in the order the screen lists
		// them.
		Assert.Contains("menu cells #E74C3C #3498DB #2ECC71 #F1C40F #9B59B6", menu);
		Assert.Contains("== GameScene", Play());
	}

	[Fact]
	public void ChosenThemeIsAppliedSavedAndBackOnNextStart()
	{
		// Marks theme 15 as owned, so choosing it applies it at once instead of opening the key
		// panel.
		InfoPlayer.Instance.SetAvailableThema(new[] { 15 });
		Host.Run("click Theme");

		string screen = Host.Run("click btnChoose#2");

		Assert.Contains("background Waves #0B3C5D", screen);
		Assert.Contains("menu cells #00B4D8", screen);
		// Host.Start rebuilds the program on the same persistentDataPath, so Waves here can only
		// come from the saved choice.
		Assert.Contains("background Waves", Host.Start());
		Assert.Contains("background Waves", Play());
		// Cell (0, 0) of a new game takes its colour from the saved theme: #1D5C82, not a Paper
		// colour.
		Assert.Equal("#1D5C82", Grids.mainGrid[new Gamelogic.Grids.RectPoint(0, 0)].Color.ToString());
	}

	[Fact]
	public void PreviewShowsThemeAndClosingRestoresThePreviousOne()
	{
		Host.Run("click Theme");

		Assert.Contains("background Leaves", Host.Run("click btnPreview#3"));
		string screen = Host.Run("click BtnClosePreview");

		// Closing the preview redraws the default Paper background, and previewing never changed
		// the saved theme.
		Assert.Contains("background Paper", screen);
		Assert.Equal(InfoPlayer.DEFAULT_THEMA, InfoPlayer.Instance.GetSavingThema());
	}

	[Fact]
	public void LockedThemeWithoutKeyOpensNeedKeyPanelAndShop()
	{
		Host.Run("click Theme");

		// A fresh save has no keys, so the locked theme 16 opens the need-key panel, whose shop
		// button leads to the shop.
		Assert.Contains("txtNeedKey", Host.Run("click btnChoose#3"));
		Assert.Contains("txtTitle: Shop", Host.Run("click btnShop"));
	}

	[Fact]
	public void ConfirmingUnlockSpendsOneKeyAndAppliesTheme()
	{
		InfoPlayer.Instance.SetNumberKeys(2);
		// The two key messages differ in where the space sits around the colour tag, so each
		// assertion matches its own panel's text exactly.
		Assert.Contains("You have<color=#008000ff> 2 keys</color>", Host.Run("click Theme"));

		Assert.Contains("You have <color=#008000ff>2 keys</color>.", Host.Run("click btnChoose#3"));
		string screen = Host.Run("click btnYes");

		// Confirming spends one of the two keys, adds theme 16 to the owned list and saves it as
		// the current theme.
		Assert.Equal(1, InfoPlayer.Instance.GetNumberKeys());
		Assert.Equal(new[] { 16 }, InfoPlayer.Instance.GetAvailableThema());
		Assert.Equal(16, InfoPlayer.Instance.GetSavingThema());
		Assert.Contains("background Leaves", screen);
		Assert.Contains("txtQuote: Green all around.", screen);
	}

	[Fact]
	public void GoldenKeyUnlocksWithoutSpendingKeys()
	{
		InfoPlayer.Instance.SetGoldenKey(true);
		string screen = Host.Run("click Theme");
		// With the golden key, the theme screen shows its note and no buy-key button.
		Assert.Contains("goldenKeyInformation", screen);
		Assert.DoesNotContain("BtnBuyKey", screen);

		Assert.Contains("You have <color=#e2c626ff>The golden key</color>!", Host.Run("click btnChoose#4"));
		Host.Run("click btnYes");

		// Keys stay at the fresh save's zero, so the unlock of theme 17 cost nothing.
		Assert.Equal(0, InfoPlayer.Instance.GetNumberKeys());
		Assert.Equal(new[] { 17 }, InfoPlayer.Instance.GetAvailableThema());
	}

	[Fact]
	public void InfoScreenOpensWithSocialButtonsAndCloses()
	{
		string screen = Host.Run("click Info");
		Assert.Contains("[btnBuyShop]", screen);
		Assert.Contains("[btnRank]", screen);

		// After closing, neither the info text nor the rank button is on screen.
		screen = Host.Run("click btnClose");
		Assert.DoesNotContain("txtInfo", screen);
		Assert.DoesNotContain("btnRank", screen);
	}

	[Fact]
	public void InfoScreenShowsGoldenKeyNoteInPlaceOfShop()
	{
		InfoPlayer.Instance.SetGoldenKey(true);
		string screen = Host.Run("click Info");

		Assert.Contains("goldenKeyComment", screen);
		Assert.DoesNotContain("btnBuyShop", screen);
	}

	[Fact]
	public void OptionsOpenSoundAndCloseButResetWaitsForAGame()
	{
		// On the menu, before any game, the reset button is listed with (off).
		Assert.Contains("[btnReset (off)]", Host.Run("click Options"));
		Assert.Contains("txtTitle: Sound", Host.Run("click btnSound"));
		// Removing the menu's own [Options] button label leaves only text from the panel that was
		// closed to match against.
		Assert.DoesNotContain("Options", Host.Run("click btnClose").Replace("[Options]", ""));
	}

	[Fact]
	public void ResetClearsProgressKeepsKeysAndLoadsMenu()
	{
		// This is the progress to be cleared; the three keys are set to show that reset keeps
		// them.
		InfoPlayer.Instance.SetBestScore(500);
		InfoPlayer.Instance.SetAvailableThema(new[] { 15 });
		InfoPlayer.Instance.SetSavingThema(15);
		InfoPlayer.Instance.SetNumberKeys(3);
		// Reset is pressed from the options of a game scene, where the button can be used.
		Play();
		Host.Run("click Options");

		Host.Run("click btnReset");
		string screen = Host.Run("click btnYes");

		Assert.Contains("== GlobalMenuScene", screen);
		Assert.Contains("background Paper", screen);
		Assert.Equal(0, InfoPlayer.Instance.GetBestScore());
		Assert.Empty(InfoPlayer.Instance.GetAvailableThema());
		Assert.Equal(3, InfoPlayer.Instance.GetNumberKeys());
		// Back on the menu, the reset button is off again.
		Assert.Contains("[btnReset (off)]", Host.Run("click Options"));
	}

	[Fact]
	public void SoundTogglesVolumesAndSpritesAndStartsMatchingMute()
	{
		Host.Run("click Options");
		Host.Run("click btnSound");

		// Turning sounds off swaps the button sprite and sets both effect sources to volume 0.
		Assert.Contains("[btnSounds SoundOff]", Host.Run("click btnSounds"));
		Assert.Equal(0, SoundManager.Instance.efxSourceMultiple.volume);
		Assert.Equal(0, SoundManager.Instance.efxSource[0].volume);
		Assert.Contains("[btnMusic MusicOff]", Host.Run("click btnMusic"));
		Assert.Equal(0, SoundManager.Instance.musicSource.volume);
		// A second press restores music volume 1 and the MusicOn sprite.
		Assert.Contains("[btnMusic MusicOn]", Host.Run("click btnMusic"));
		Assert.Equal(1, SoundManager.Instance.musicSource.volume);
		string closed = Host.Run("click btnCloseSound");
		Assert.DoesNotContain("txtTitle: Sound", closed);
		Assert.Contains("txtTitle: Options", closed);
		// The sound panel can be reopened after it was closed.
		Assert.Contains("txtTitle: Sound", Host.Run("click btnSound"));

		// Sounds were left off, so in the new game scene the sound button still shows SoundOff:
		// the mute carries over.
		Play();
		Host.Run("click Options");
		Assert.Contains("[btnSounds SoundOff]", Host.Run("click btnSound"));
	}
}
