/*
 * Drives the title scene with key presses to check its menus: the main list, the ship and
 * difficulty choice that starts stage one, the locked or unlocked extra stage, the graphics and
 * volume options, quit, and the mute, full-screen and screenshot keys. Each test walks the menus
 * with arrow keys and Space, then runs about 60 to 70 frames so a menu can slide in before its
 * "menu" text is read. Preferences set before the title is reloaded take effect on that load.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests : GameTest
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test begins on a freshly started scene 0
	/// with one frame already run.
	/// </summary>
	public TitleTests() { Scenes.Start(0); Run(1); }

	static string Menu { get { return Text("menu").text; } }

	[Fact]
	public void PlaySlidesInTheShipMenu()
	{
		Assert.Equal("Play\nExtra\nOptions\nQuit", Menu);
		Press(KeyCode.Space);
		Run(60);
		Assert.Equal("Ship 1\nShip 2", Menu);
	}

	[Fact]
	public void PlayWithShipTwoOnDifficultStartsANewRunInStageOne()
	{
		Switcher.gameScore = 900;
		Press(KeyCode.Space);
		Run(70);
		// Moves from Ship 1 to Ship 2 before confirming, which the sprite and scale checks below
		// rely on.
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Run(70);
		Assert.Equal("Normal\nDifficult\nImpossible", Menu);
		// Picks Difficult, the second row, which the switcher reports below as difficulty 1.
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		RunUntil(() => Application.loadedLevel == 1, 70);
		Run(3);
		Assert.Equal(1, Switcher.GetComponent<game_difficulty>().GetDifficulty());
		Assert.Same(Player.playerTwo, Player.GetComponent<SpriteRenderer>().sprite);
		Assert.Equal(0.5f, Player.transform.localScale.x);
		AssertPlayer(0, 3, 10f, 0f);
	}

	[Fact]
	public void ShipChoiceIsIgnoredWithinTheFirstSecond()
	{
		Press(KeyCode.Space);
		// 40 frames is under one second at 60 frames a second, so this second Space falls inside
		// the window where the ship choice is ignored.
		Run(40);
		Press(KeyCode.Space);
		Run(60);
		Assert.Equal("Ship 1\nShip 2", Menu);
	}

	/// <summary>
	/// Goes down to Extra, opens it, waits for the slide, then presses Space on the single item it
	/// shows.
	/// </summary>
	void OpenExtra()
	{
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Run(70);
		Press(KeyCode.Space);
		Run(70);
	}

	[Fact]
	public void ExtraIsLockedUntilBeatWithoutDying()
	{
		OpenExtra();
		Assert.Equal("Beat the game\nwithout dying\nto continue!", Menu);
		Press(KeyCode.Space);
		Run(120);
		Assert.Equal(0, Application.loadedLevel);
	}

	[Fact]
	public void UnlockedExtraLoadsSceneSevenAtDifficultyOneWithOneContinue()
	{
		// The unlock flag counts only once the title reloads, hence the scene restart after
		// setting it.
		PlayerPrefs.SetInt("Beat Without Dying", 1);
		Scenes.Start(0);
		Run(1);
		OpenExtra();
		Assert.Equal("Start Extra Stage!", Menu);
		Press(KeyCode.Space);
		RunUntil(() => Application.loadedLevel == 7, 70);
		Run(3);
		Assert.Equal(1, Switcher.GetComponent<game_difficulty>().GetDifficulty());
		Assert.Equal(1, Player.GetContinue());
	}

	void OpenOptions(int row)
	{
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Run(70);
		// Row 0 opens graphics and row 1 opens volume, as the tests calling this show.
		for (int i = 0; i < row; i++) Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Run(70);
	}

	[Fact]
	public void GraphicsLevelIsListedSetSavedAndAppliedByTheNextTitle()
	{
		OpenOptions(0);
		Assert.Equal("0 - Fastest\n1 - Good\n2 - Fantastic", Menu);
		Press(KeyCode.DownArrow);
		Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Assert.Equal(2, PlayerPrefs.GetInt("Graphics Level"));
		// Drops the live level back to 0, so only the saved preference can bring it back to 2 when
		// the title reloads.
		QualitySettings.SetQualityLevel(0);
		Scenes.Start(0);
		Run(1);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
	}

	[Fact]
	public void VolumeMovesAStepAFrameWithinRangeAndIsSaved()
	{
		OpenOptions(1);
		Assert.Equal("Up/Down Arrow Keys to Change Volume:\n100%", Menu);
		// Holding Up at 100% leaves it unchanged, showing the top bound; 30 frames of Down then
		// take one step a frame, 100 to 70.
		Run(5, KeyCode.UpArrow);
		Run(30, KeyCode.DownArrow);
		Assert.Equal("Up/Down Arrow Keys to Change Volume:\n70%", Menu);
		Press(KeyCode.Return);
		Assert.Equal(70, PlayerPrefs.GetInt("Volume Level"));
		// The saved 70 becomes a listener volume of 0.7, compared to 3 decimal places.
		Assert.Equal(0.7f, AudioListener.volume, 3);
		Press(KeyCode.Escape);
		Run(70);
		Assert.Equal("Play\nExtra\nOptions\nQuit", Menu);
	}

	[Fact]
	public void VolumeSavedWhileMutedLeavesTheListenerSilent()
	{
		Press(KeyCode.M);
		OpenOptions(1);
		// 50 frames down from 100 gives 50, which is saved while M keeps the listener at 0.
		Run(50, KeyCode.DownArrow);
		Press(KeyCode.Space);
		Assert.Equal(50, PlayerPrefs.GetInt("Volume Level"));
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void QuitEndsTheRun()
	{
		for (int i = 0; i < 3; i++) Press(KeyCode.DownArrow);
		Press(KeyCode.Space);
		Assert.True(Engine.quitRequested);
	}

	[Fact]
	public void MMutesAndUnmutesToTheSavedVolumeFTogglesFullScreenGWritesAScreenshot()
	{
		Assert.Equal(1f, AudioListener.volume);
		Press(KeyCode.M);
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("M - Unmute", Text("mute").text);
		Press(KeyCode.M);
		Assert.Equal(1f, AudioListener.volume);
		Assert.Equal("M - Mute", Text("mute").text);

		Press(KeyCode.F);
		Assert.True(Screen.fullScreen);
		Assert.Equal("F - Windowed", Text("fullscreen").text);

		// HOME points at a temp folder so the screenshot lands in its Desktop subfolder; the
		// finally block restores HOME and deletes that folder even when an assertion fails.
		string home = Environment.GetEnvironmentVariable("HOME"), desktop = Path.Combine(Path.GetTempPath(), "tests-home", "Desktop");
		Directory.CreateDirectory(desktop);
		Environment.SetEnvironmentVariable("HOME", Path.GetDirectoryName(desktop));
		try
		{
			Press(KeyCode.G);
			Assert.Equal(desktop, Switcher.filepath);
			Assert.Single(Directory.GetFiles(desktop, "Screenshot-????-??-??-??-??-??.png"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("HOME", home);
			Directory.Delete(desktop, true);
		}
	}
}
