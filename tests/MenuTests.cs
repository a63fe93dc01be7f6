/*
 * Checks the start menu's level gates, help button and quit dialog, and the game-over screen's
 * retry and quit. Every click goes through Host at coordinates taken from what the previous frame
 * drew, so each test runs a frame before reading positions.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void LevelSelectOpensTheUnlockedGatesAndLoadsTheBattle()
	{
		Play.Load("gamestart", ("game_level", 3));
		Play.Frames(1);
		// game_level 3 opens three of the ten gates, and the other seven are drawn closed.
		Assert.Equal(3, Play.Drawn("button", "btn_gateo").Count());
		Assert.Equal(7, Play.Drawn("button", "btn_gatec").Count());
		Rect second = Play.Drawn("button", "btn_gateo").ElementAt(1).rect;
		// A click just inside the second open gate picks level 2 and draws the loading texture.
		// Three more frames load the battle.
		Host.Click(second.x + 1, second.y + 1);
		Play.Frames(2);
		Assert.Equal(2, Menustart.game_p_level);
		Assert.True(Play.Shows("texture", "gui_load"));
		Play.Frames(3);
		Assert.Equal("gamefire", Play.Scene);
	}

	[Fact]
	public void ALockedGateIgnoresItsClick()
	{
		Play.Load("gamestart");
		Play.Frames(1);
		Play.Click("button", "btn_gatec");
		Play.Frames(5);
		// The level stays at the 1 that Play.Load sets, and no load begins.
		Assert.Equal(1, Menustart.game_p_level);
		Assert.Equal("gamestart", Play.Scene);
		Assert.False(Play.Shows("texture", "gui_load"));
	}

	[Fact]
	public void TheHelpIconOpensTheStore()
	{
		Play.Load("gamestart");
		Play.Frames(1);
		Play.Click("button", "btn_help");
		Assert.Equal("gamestore", Play.Scene);
	}

	[Fact]
	public void EscapeOpensTheQuitDialogCancelClosesItYesQuits()
	{
		Play.Load("gamestart");
		Play.Key("Escape");
		Assert.True(Play.Shows("button", "dialog_yes"));
		// Cancel closes the dialog and leaves the scene as it was.
		ClickWhereHelpLies("dialog_cancel");
		Play.Frames(1);
		Assert.False(Play.Shows("button", "dialog_yes"));
		Assert.Equal("gamestart", Play.Scene);
		Play.Key("Escape");
		ClickWhereHelpLies("dialog_yes");
		// Yes sets the host's quit flag.
		Assert.True(Host.quit);
	}

	// At 800x600 Yes and Cancel each overlap the help icon; the click lands in the overlap.
	static void ClickWhereHelpLies(string button)
	{
		Rect b = Play.At("button", button), help = Play.At("button", "btn_help");
		// The larger of the two left edges and of the two top edges is the overlap's corner, and
		// +1 puts the click inside it.
		Host.Click(System.Math.Max(b.x, help.x) + 1, System.Math.Max(b.y, help.y) + 1);
		Play.Frames(2);
	}

	[Fact]
	public void TheGameOverScreenRetriesOrQuits()
	{
		Play.Load("gameover");
		Play.Frames(1);
		Play.Click("button", "btn_retry");
		// Retry returns to the start menu, and Escape on this screen quits.
		Assert.Equal("gamestart", Play.Scene);
		Play.Load("gameover");
		Play.Key("Escape");
		Assert.True(Host.quit);
	}
}
