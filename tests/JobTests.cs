/*
 * Runs the example scenes end to end: each test starts one through Example.Run with console
 * commands and matches what it prints, mostly the dumps from "show". Outputs with several dumps
 * are split at "GUI:". Piece 0 is then the first dump's display list, and each later piece k
 * starts with the GUI text of dump k and goes on with the display list of dump k+1, counting dumps
 * from 1. One test instead builds a Scale9MovieClip in this process, on a stage of its own.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using pumpkin.display;
using UnityEngine;
using Xunit;

public class JobTests
{
	[Fact]
	public void CSharpEventsReachEachListenerOnce()
	{
		// The whole output is compared, so a listener called twice or any stray line fails the
		// test.
		Assert.Equal("onComplete() fired\nonMouseDown() fired stageX:0, stageY:0\n", Example.Run("CSharpEvents", "frames 3"));
	}

	[Fact]
	public void PlayerIsClampedIntoLimitSpaceWithHeightFree()
	{
		string output = Example.Run("PlayerBehaviour", "set player position 10 1 -7", "frames 1", "show", "set player position -8 4 2", "frames 1", "show");
		// x is clamped into ±5 (10 gives 5, -8 gives -5), z is raised from -7 to -3 while 2 stays,
		// and y passes through unchanged at 1 and 4.
		Assert.Contains("player (5, 1, -3)", output);
		Assert.Contains("player (-5, 4, 2)", output);
	}

	[Fact]
	public void RunnerReversesOnClickRespawnsRocksForPointsAndScrollsTheBackground()
	{
		string output = Example.Run("game", "click", "frames 1", "show", "send rocha OnBecameInvisible", "frames 1", "send rocha OnBecameInvisible", "frames 1", "show");
		Assert.Contains("Rigidbody2D velocity (-3, 0)", output);
		// Only the text after the last "player" is searched, so the final dump must list exactly
		// one rock back at (8, -2, 0) and at rest; its drag may be 1, 2 or 3.
		Assert.Single(Regex.Matches(output.Substring(output.LastIndexOf("player")), @"rocha \(8, -2, 0\)\n  Rigidbody2D velocity \(0, 0\) drag [123]\n"));
		// Each of the two OnBecameInvisible messages is expected to score one point, so the score
		// text reads 2.
		Assert.Contains("Text \"2\"", output);
		Assert.Contains("_MainTex offset (0.015, 0)", output);
	}

	[Fact]
	public void RunnerEndsOnSpikeContactOrRockTrigger()
	{
		string gameOver = "gameover (0, 0, 0)\n  gameover\nGUI: \n";
		string output = Example.Run("game", "send player OnCollisionEnter2D rocha", "show", "send player OnCollisionEnter2D espinho", "show");
		// The last dump must be the game-over screen alone, while the spike must still appear in
		// the output, which the game-over screen alone would not give.
		Assert.EndsWith("\n" + gameOver, output);
		Assert.Contains("espinho", output);
		// Prefixing "\n" lets the same suffix check pass when the game-over screen is the whole
		// output of this second run.
		Assert.EndsWith("\n" + gameOver, "\n" + Example.Run("game", "send player OnTriggerEnter2D rocha", "show"));
	}

	static string screens(string show)
	{
		// Lists, in order, the screen symbols named in one piece; e.g. a piece showing symbol Menu
		// and then symbol Hud gives "Menu Hud", one with neither gives "".
		return string.Join(" ", Regex.Matches(show, @"symbol (Menu|WorldSelect|LevelSelect|Hud) ").Select(m => m.Groups[1].Value));
	}

	[Fact]
	public void FluidLayoutsGoesFromMenuThroughWorldsAndLevelsToHudAndBack()
	{
		string output = Example.Run("FluidLayouts", "show", "click btn2", "click btn3", "click btn1", "show", "click btn_shop", "click btn_back", "click btn1", "click btn_world2", "show", "click btn_level9", "show", "click btn_sound", "click btn_pause", "show");
		string[] shows = output.Split("GUI:");
		// Five shows give six pieces; the last holds only the GUI text of the final show, so its
		// screen list is empty.
		Assert.Equal(new[] { "Menu", "WorldSelect", "LevelSelect", "Hud", "Menu", "" }, shows.Select(screens));
		Assert.Matches("\"PLAY\"(.|\n)*\"OPTIONS\"(.|\n)*\"EXIT\"", shows[0]);
		Assert.Matches("\"BACK\"(.|\n)*\"SHOP\"(.|\n)*\"1\"(.|\n)*\"2\"(.|\n)*\"3\"", shows[1]);
		// Levels 1 to 8 must be stopped on frame 1 of 2 and show their number; level 9 is checked
		// only for being stopped on frame 2 of 2.
		for (int i = 1; i <= 8; i++)
			Assert.Matches("btn_level" + i + " .*\n.*frame 1/2 stopped\n.*\"" + i + "\"", shows[2]);
		Assert.Matches("btn_level9 .*\n.*frame 2/2 stopped", shows[2]);
		// The Options and Exit lines must come in this order, the Exit one with a trailing space.
		Assert.Contains("Options CLICK!\nExit CLICK! \n", output);
		Assert.Contains("Shop CLICK!", output);
		Assert.Contains("Sound CLICK!", output);
	}

	[Fact]
	public void ARPanelOpensAnswersTheMouseAndClosesBack()
	{
		string[] shows = Example.Run("ARPanel", "frames 1", "show", "click activate_btn", "frames 70", "show", "over itemtile_3", "show", "down itemtile_3", "frames 40", "show", "click close_btn", "frames 70", "show").Split("GUI:");
		// Before activation the light is dimmed to 0.31 and the panel rests on its first frame; 70
		// frames after the click it must rest on frame 65 of 65.
		Assert.Contains("Light intensity 0.31\n", shows[0]);
		Assert.Contains("symbol Panel frame 1/65 stopped", shows[0]);
		Assert.Contains("Light intensity 1\n", shows[1]);
		Assert.Contains("z space -0.3\n", shows[1]);
		Assert.Contains("symbol Panel frame 65/65 stopped", shows[1]);
		for (int i = 1; i <= 9; i++)
			Assert.Contains("weapon_" + i + " (0, 0) 0x0 scale (1, 1) alpha 1 symbol Weapon frame " + i + "/9", shows[1]);
		Assert.Contains("itemtile_3 (0, 0) 0x0 scale (1, 1) alpha 1 symbol Button frame 2/2", shows[2]);
		// Holding the mouse down on a tile for 40 frames moves the z space from -0.3 to 0.19.
		Assert.Contains("z space 0.19", shows[3]);
		Assert.Contains("symbol Panel frame 1/65 stopped", shows[4]);
	}

	[Fact]
	public void ARPanelActsOnlyWithinReachAndKeepsThePlayerInBounds()
	{
		string output = Example.Run("ARPanel", "set player position 0 0 9", "click activate_btn", "frames 70", "axis 1 0", "frames 200", "show");
		// Starting at z 9 the player is out of reach, so the click leaves the panel closed; 200
		// frames of axis 1 0 push x only up to the bound 10.
		Assert.Contains("player (10, 0, 9)", output);
		Assert.Contains("symbol Panel frame 1/65 stopped", output);
		// From the default position the panel opens, and 100 frames of axis 0 1 bring it back to
		// its first frame.
		string[] shows = Example.Run("ARPanel", "click activate_btn", "frames 70", "show", "axis 0 1", "frames 100", "show").Split("GUI:");
		Assert.Contains("symbol Panel frame 65/65 stopped", shows[0]);
		Assert.Contains("symbol Panel frame 1/65 stopped", shows[1]);
	}

	[Fact]
	public void MemoryManagementLoadsFadesCachesUnloadsAndChangesScene()
	{
		string[] shows = Example.Run("MemoryManagement", "frames 2", "show", "frames 120", "show", "frames 150", "gui Show loaded swfs", "frames 2", "show",
			"gui Load swf", "frames 2", "show", "gui Unload swf[1]", "frames 2", "show", "gui Unload all", "frames 2", "show", "gui Change scene", "frames 60", "show").Split("\nGUI:");
		// With the split on "\nGUI:", shows[4], for example, starts with the GUI text shown right
		// after Load swf and shows[6] with the one after Unload all, followed by the display list
		// after Change scene.
		Assert.Matches("symbol LoadingScreen .*\n.*\n.*\"TIP: Random hint #1\"(.|\n)*symbol Civ2 ", shows[0]);
		Assert.StartsWith(" gc total kb: ", shows[1]);
		Assert.Contains("| cached textures: 2 | cached swfs: 2 | dynamic materials: 0 | stage objects: 2 | stage objects: 1 | [Load swf] | [Unload all] | [Change scene] | [Show loaded swfs]\n", shows[1]);
		Assert.Contains("\"TIP: Random hint #2\"", shows[1]);
		// After 270 frames the third dump must no longer list the overlay camera.
		Assert.DoesNotContain("overlayCam", shows[2]);
		// The swf list asked for with Show loaded swfs keeps the game swf but no longer the
		// loading one.
		Assert.Contains("memGameAssets2.swf", shows[3]);
		Assert.DoesNotContain("memLoadingAssets1.swf", shows[3]);
		Assert.Contains("| cached swfs: 2 |", shows[4]);
		Assert.Contains("| [Unload swf[1]] | [Unload swf[2]] |", shows[4]);
		Assert.Contains("| cached swfs: 1 |", shows[5]);
		Assert.Contains("| [Load swf] |", shows[5]);
		// After Unload all, nothing stays cached or on stage, and the scene reloaded by Change
		// scene starts again from hint #1.
		Assert.Contains("| cached swfs: 0 | dynamic materials: 0 | stage objects: 0 |", shows[6]);
		Assert.Contains("\"TIP: Random hint #1\"", shows[6]);
	}

	[Fact]
	public void AdvancedKeyboardInputLogsEachTypedKeyDownThenUp()
	{
		// Each typed character must log its key down and then its key up before the next one, with
		// charCode its code, e.g. 'a' gives 97.
		Assert.Equal("Type to trigger key events\nKEY_DOWN: a, charCode:97, controlKey: False\nKEY_UP: a, charCode:97, controlKey: False\n"
			+ "KEY_DOWN: b, charCode:98, controlKey: False\nKEY_UP: b, charCode:98, controlKey: False\n", Example.Run("AdvancedKeyboardInput", "type ab", "frames 1", "frames 2"));
	}

	[Fact]
	public void TouchInputOpensTheKeyboardOnATextFieldAndCopiesTypingUntilDone()
	{
		string[] shows = Example.Run("TouchInput", "click Root", "show", "click inputTxt", "show", "type hello", "frames 2", "show", "done", "frames 1", "type later", "frames 2", "show",
			"click inputTxt", "type again", "frames 1", "click Root", "type lost", "frames 1", "show").Split("GUI:");
		Assert.Contains("symbol Root", shows[0]);
		// After clicking Root, no keyboard is open yet.
		Assert.Contains("MovieClip Root (300, 100) ", shows[0]);
		Assert.DoesNotContain("Keyboard", shows[0]);
		Assert.Contains("Keyboard \"Tap to type\" open", shows[1]);
		// The quotes make this an exact text match: the field holds hello and keeps focus.
		Assert.Contains("inputTxt (0, 0) 200x40 scale (1, 1) alpha 1 \"hello\"", shows[2]);
		Assert.Contains("alpha 1 focus inputTxt", shows[2]);
		// After done, the "later" typing must leave the field at exactly "hello", and the focus is
		// gone.
		Assert.Contains("\"hello\"", shows[3]);
		Assert.DoesNotContain("focus", shows[3]);
		// Focus leaving the field without done also lets it go.
		Assert.Contains("\"again\"", shows[4]);
		Assert.DoesNotContain("focus", shows[4]);
	}

	[Fact]
	public void BMFontReaderExampleShowsTheFontClipAndAColouredBitmapTextField()
	{
		string output = Example.Run("BMFontReaderExample", "show");
		Assert.Contains("symbol Font ", output);
		// "font registered True" needs some runtime context to hold a font named Times Bold, which
		// is what hasFont looks for.
		Assert.Contains("BitmapTextField  (10, 100) 500x200 scale (1, 1) alpha 1 \"BMText set from code, Appended text\" font Times Bold size 64 colour RGBA(0, 1, 0, 1), "
			+ "RGBA(0, 1, 1, 1) on 7-9, RGBA(1, 0, 0, 1) on 16-19, font registered True\n", output);
	}

	[Fact]
	public void ProgramaticTextFieldsRestylesTheSwfFieldAndAddsABitmapTextField()
	{
		string output = Example.Run("ProgramaticTextFields", "show");
		// The field from the swf keeps its text and its 400x40 box but is restyled to Arial at
		// size 30.
		Assert.Contains("TextField txt (0, 0) 400x40 scale (1, 1) alpha 1 \"Text from the swf\" font Arial size 30 colour", output);
		Assert.Contains("\"Text set from code, Appended text\" font Times Bold size 64 colour RGBA(0, 1, 0, 1), "
			+ "RGBA(0, 1, 1, 1) on 5-8, RGBA(1, 0, 0, 1) on 14-17, font registered True\n", output);
	}

	[Fact]
	public void Scale9CutsNineTilesAndLaysThemOutForTheScale()
	{
		string[] shows = Example.Run("Scale9", "frames 1", "show", "set Scale9 scaleX 2", "frames 1", "show").Split("GUI:");
		string[] clips = shows[0].Split("symbol TimelineUseCaseExample");
		foreach (string clip in clips)
		{
			Assert.Equal(9, Regex.Matches(clip, "Sprite .* uv ").Count);
			// The corner tiles are 6x10 and the middle one 270x50, so the button is 6+270+6 by
			// 10+50+10, the 282x70 reported; the middle uv is (6/282, 10/70, 270/282, 50/70),
			// rounded to four places.
			Assert.Contains("Sprite  (0, 0) 6x10 scale (1, 1) alpha 1 uv (0, 0, 0.0213, 0.1429)", clip);
			Assert.Contains("Sprite  (6, 10) 270x50 scale (1, 1) alpha 1 uv (0.0213, 0.1429, 0.9574, 0.7143)", clip);
			Assert.Contains("Sprite  (276, 60) 6x10 scale (1, 1)", clip);
		}
		Assert.Contains("Scale9MovieClip ButtonSliceExample1 (220, 350) 282x70 ", clips[0]);
		Assert.Contains("Scale9MovieClip button (20, 20) ", clips[1]);
		Assert.Contains("Scale9MovieClip ButtonSliceExample1 (220, 350) 558x70 scale (2, 1) ", shows[1]);
		// At scaleX 2 the corner tiles take scale 0.5 on x and are reported 3 wide, so they stay 6
		// wide on screen.
		Assert.Contains("Sprite  (0, 0) 3x10 scale (0.5, 1) ", shows[1]);
		Assert.Contains("Sprite  (3, 10) 270x50 scale (1, 1) ", shows[1]);
		Assert.Contains("Sprite  (276, 60) 3x10 scale (0.5, 1) ", shows[1]);
	}

	[Fact]
	public void AScale9ClipPutBackOnTheStageKeepsItsNineTiles()
	{
		Stage stage = new Stage();
		Scale9MovieClip clip = new Scale9MovieClip("uniSWF/Examples/Extra examples/Custom Scale9/swf/scale9Example.swf:ButtonSliceExample1");
		stage.addChild(clip);
		stage.removeChild(clip);
		stage.addChild(clip);
		// After being removed and added back, the first child must still hold exactly nine tiles.
		Assert.Equal(9, clip.getChildAt<DisplayObjectContainer>(0).numChildren);
	}

	[Fact]
	public void AssetBundleAddsItsSwfToTheLoaderAndUnloadsOnTheButton()
	{
		string output = Example.Run("AssetBundle", "frames 2", "show", "click btn_ui");
		Assert.StartsWith("Asset bundle loaded, adding to resource loader\n", output);
		Assert.Contains("MovieClip Zombie (350, 225) 100x150 ", output);
		Assert.Matches("MovieClip btn_ui \\(80, 30\\) 80x30 .*\n.*\n.*\"Unload\"", output);
		// Clicking the Unload button prints its line after the last dump's GUI line, as the last
		// output.
		Assert.EndsWith("GUI: \nonUnloadAssetBundle\n", output);
	}

	[Fact]
	public void AMissingAssetBundleLogsItsErrorAndAddsNothing()
	{
		string bundle = Path.Combine(Application.dataPath, "uniSWF/Examples/Extra examples/AssetBundleLoading/assetBundles/assetBundleAssets0.unity3d");
		// The rename is undone in finally, so the bundle is back even when an assertion fails;
		// tests run one at a time, so no other run sees it missing.
		File.Move(bundle, bundle + ".gone");
		try
		{
			string output = Example.Run("AssetBundle", "frames 2", "show");
			// A missing bundle must log the error first and add no symbol to the stage.
			Assert.StartsWith("Error: Failed to load asset bundle\n", output);
			Assert.DoesNotContain("symbol", output);
		}
		finally
		{
			File.Move(bundle + ".gone", bundle);
		}
	}
}
