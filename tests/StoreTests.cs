/*
 * Checks the store scene: gun figures and locks, unlocking guns and buying ammo, repairing and
 * upgrading the base and player, buying turrets, caps at the top level, saving on exit, list
 * scrolling and ClearAll. Store loads the scene with the given PlayerPrefs and runs one frame so
 * Play.Click finds drawn items. SelectDefence switches to the defence list before choosing an
 * item. The tests read the same static fields the battle uses and, after an exit, the saved
 * PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class StoreTests
{
	static void Store(params (string key, int value)[] prefs)
	{
		Play.Load("gamestore", prefs);
		Play.Frames(1);
	}

	static void SelectDefence(string button)
	{
		// Clicking the gui_hourse texture switches the list to the defences.
		Play.Click("texture", "gui_hourse");
		Play.Click("button", button);
	}

	[Fact]
	public void SelectingAGunShowsItsFiguresAndUnownedGunsCarryTheLock()
	{
		Store(("game_has_w3", 1), ("gun3_bullet", 7));
		// Gun 2 is the only unowned gun in view, and the single lock icon is drawn over its
		// button.
		Assert.Equal(Play.At("button", "btn_gun2"), Play.At("texture", "lock_icon"));
		Assert.Single(Play.Drawn("texture", "lock_icon"));
		Play.Click("button", "btn_gun2");
		Assert.True(Play.Shows("label", "Range:3") && Play.Shows("label", "Power:100"));
		// The unowned gun shows 0 rounds, a 5000 price and Unlock. An owned gun shows its rounds,
		// 600 and Buy.
		Assert.True(Play.Shows("label", ":0") && Play.Shows("label", "5000") && Play.Shows("label", "Unlock"));
		Play.Click("button", "btn_gun3");
		Assert.True(Play.Shows("label", ":7") && Play.Shows("label", "600") && Play.Shows("label", "Buy"));
	}

	[Fact]
	public void UnlockSets200RoundsBuyAdds500AndBothPay()
	{
		Store(("game_score", 6000));
		Play.Click("button", "btn_gun2");
		// Unlocking costs 5000 and gives 200 rounds: 6000 → 1000 gold.
		Play.Click("label", "Unlock");
		Assert.Equal(1, CountDisplay.game_has_w2);
		Assert.Equal(200, PlayerWeapons.gun2_bullet);
		Assert.Equal(1000, CountDisplay.game_score);
		// Buying adds 500 rounds for 500 gold: 200 → 700 rounds, 1000 → 500 gold.
		Play.Click("label", "Buy");
		Assert.Equal(700, PlayerWeapons.gun2_bullet);
		Assert.Equal(500, CountDisplay.game_score);
	}

	[Fact]
	public void TooLittleGoldChangesNothing()
	{
		// 499 gold is one short of the cheapest price shown here (500), so no click below changes
		// anything.
		Store(("game_score", 499), ("game_has_w3", 1));
		Play.Click("button", "btn_gun2");
		Play.Click("label", "Unlock");
		Assert.Equal(0, CountDisplay.game_has_w2);
		Play.Click("button", "btn_gun3");
		Play.Click("label", "Buy");
		SelectDefence("btn_defense1");
		Play.Click("label", "Repair");
		Play.Click("label", "Upgrade");
		Assert.Equal(499, CountDisplay.game_score);
		Assert.Equal(0, PlayerWeapons.gun3_bullet);
		Assert.Equal(1, base_hp.baselevel);
	}

	[Fact]
	public void DefencesRepairUpgradeAndBuyTurrets()
	{
		Store(("game_score", 20000), ("baselive", 2000), ("cursecurity_gun", 3));
		SelectDefence("btn_defense1");
		// Repair fills base level 1 to 6000.
		Play.Click("label", "Repair");
		Assert.Equal(6000, base_hp.baselive);
		Play.Click("label", "Upgrade");
		// Upgrading to base level 2 raises life to 8000.
		Assert.Equal(2, base_hp.baselevel);
		Assert.Equal(8000, base_hp.baselive);
		Play.Click("button", "btn_defense2");
		Play.Click("label", "Upgrade");
		Assert.Equal(2, FPSPlayer.userlevel);
		Play.Click("button", "btn_defense3");
		Play.Click("label", "Buy");
		// The second Buy is refused: the sentry count rises from 3 only to 4, and 500 is charged
		// once.
		Play.Click("label", "Buy");
		Assert.Equal(4, CountDisplay.cursecurity_gun);
		// The list is scrolled to bring the fourth defence into view.
		Play.Drag(-100);
		Play.Click("button", "btn_defense4");
		Play.Click("label", "Buy");
		Assert.Equal(1, CountDisplay.cursecurity_sam);
		// Charges in order: repair 500, base upgrade 2000, player upgrade 2500, one sentry gun 500
		// and one SAM 3000.
		Assert.Equal(20000 - 500 - 2000 - 2500 - 500 - 3000, CountDisplay.game_score);
	}

	[Fact]
	public void RepairIsCappedAndLimitsCostNothing()
	{
		Store(("game_score", 20000), ("baselive", 5500), ("baselevel", 20), ("userlevel", 20), ("cursecurity_sam", 2));
		SelectDefence("btn_defense1");
		// At level 20 for base and player, and with two SAMs owned, every purchase here is refused
		// and no gold is spent.
		Play.Click("label", "Upgrade");
		Play.Click("button", "btn_defense2");
		Play.Click("label", "Upgrade");
		Play.Drag(-100);
		Play.Click("button", "btn_defense4");
		Play.Click("label", "Buy");
		Assert.Equal(20000, CountDisplay.game_score);
		Assert.Equal(20, base_hp.baselevel);
		Play.Drag(100);
		Play.Click("button", "btn_defense1");
		base_hp.baselive = 48000;
		Play.Click("label", "Repair");
		// Repair stops at level 20's 50000 maximum.
		Assert.Equal(50000, base_hp.baselive);
	}

	[Fact]
	public void ExitOrEscapeSavesEverythingAndLoadsTheMenu()
	{
		Store(("game_score", 6000));
		Play.Click("button", "btn_gun2");
		Play.Click("label", "Unlock");
		// Exit saves the gold, the unlocked gun, its rounds and the default base life of 6000.
		Play.Click("label", "Exit");
		Assert.Equal("gamestart", Play.Scene);
		Assert.Equal(1000, PlayerPrefs.GetInt("game_score"));
		Assert.Equal(1, PlayerPrefs.GetInt("game_has_w2"));
		Assert.Equal(200, PlayerPrefs.GetInt("gun2_bullet"));
		Assert.Equal(6000, PlayerPrefs.GetInt("baselive"));
		Store(("game_score", 300));
		// Escape saves in the same way and returns to the menu.
		Play.Key("Escape");
		Assert.Equal("gamestart", Play.Scene);
		Assert.Equal(300, PlayerPrefs.GetInt("game_score"));
	}

	[Fact]
	public void AStoreVisitUnlocksNoGunForNothing()
	{
		Store();
		Play.Click("label", "Exit");
		// A default of −1 separates a missing key from a saved 0: Exit writes 0 for both guns.
		Assert.Equal(0, PlayerPrefs.GetInt("game_has_w2", -1));
		Assert.Equal(0, PlayerPrefs.GetInt("game_has_w3", -1));
	}

	[Fact]
	public void ATouchDragScrollsTheList()
	{
		Store();
		Assert.False(Play.Shows("button", "btn_gun5"));
		// Scrolling left by 100 brings gun 5 into view and pushes gun 1 out.
		Play.Drag(-100);
		Assert.True(Play.Shows("button", "btn_gun5"));
		Assert.False(Play.Shows("button", "btn_gun1"));
	}

	[Fact]
	public void ClearAllResetsInMemoryOnly()
	{
		Store(("game_score", 9000), ("game_level", 4));
		Menustart.game_level = 4;
		CountDisplay.cursecurity_gun = 3;
		// ClearAll sets the statics back to their start values (level 1, 200 gold, no turrets),
		// while PlayerPrefs keep the saved 9000.
		Play.Get<Menu_Store>("Store").ClearAll();
		Assert.Equal(1, Menustart.game_level);
		Assert.Equal(200, CountDisplay.game_score);
		Assert.Equal(0, CountDisplay.cursecurity_gun);
		Assert.Equal(9000, PlayerPrefs.GetInt("game_score"));
	}
}
