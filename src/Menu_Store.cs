/*
 * Runs a shop screen where the player spends the saved score on weapons, ammunition, base repairs
 * and defense upgrades, then returns to the "gamestart" scene. Start loads progress from
 * PlayerPrefs into static fields on CountDisplay, PlayerWeapons, base_hp and FPSPlayer, and lays
 * out every rectangle once from the screen size. OnGUI redraws each frame in one of two modes
 * chosen by gunordefense, and its buttons call the purchase methods, which change those static
 * fields directly. Nothing is written back until StoreBeforeExit runs, on Escape or the Exit
 * button, so purchases made here last only if the screen is left that way.
 */
using System;
using UnityEngine;

[Serializable]
public class Menu_Store : MonoBehaviour
{
	public Texture2D bg;

	public GUISkin skin;

	public Texture2D gui_icon;

	public Texture2D lock_icon;

	public Texture2D list_img;

	public Texture2D money_icon;

	public Texture2D gui_gun;

	public Texture2D gui_hourse;

	public Texture2D gui_gold;

	public Texture2D gui_gun1;

	public Texture2D gui_gun2;

	public Texture2D gui_gun3;

	public Texture2D gui_gun4;

	public Texture2D gui_gun5;

	public Texture2D gui_defense1;

	public Texture2D gui_defense2;

	public Texture2D gui_defense3;

	public Texture2D gui_defense4;

	public Texture2D gui_hpbot;

	public Texture2D gui_hpgood;

	public Texture2D gui_hplow;

	public Texture2D gui_bullet;

	public AudioClip sound_btn;

	public AudioClip sound_bg;

	private Rect w_list_back;

	private Rect w_list_v;

	private Rect w_list_g;

	private Rect w_list_d;

	private Rect gold_rectB;

	private Rect gold_rectT;

	private Rect detail_rect;

	private Rect detail_G;

	private Rect back_rect;

	private Rect change_rect;

	private Rect textlevel_rect;

	private Rect textrange_rect;

	private Rect textbullet_rect;

	private Rect money_rect;

	private Rect moneyg_rect;

	private Rect moneyt_rect;

	private Rect buy_rect;

	private Rect baselife_rect;

	private Rect upgrade_rect;

	private Rect moneyr_rect;

	private Rect moneygr__rect;

	private Rect moneytr_rect;

	private Rect buyr_rect;

	private Rect bullet_rect;

	private float w_width;

	private float w_space;

	private float w_height;

	private float w_y;

	private Vector2 scrollPosition;

	private Touch touch;

	private float row1H;

	private GUIStyle textFont;

	private GUIStyle textDFont;

	private GUIStyle textMFont;

	private GUIStyle textBFont;

	/// <summary>
	/// Selected weapon tile, 1 to 5; OnGUI and the purchase methods branch on it, and values
	/// outside that range match no branch.
	/// </summary>
	private int gunselect;

	/// <summary>
	/// Selected defense tile, 1 to 4, read the same way as gunselect.
	/// </summary>
	private int defensesel;

	/// <summary>
	/// True shows the weapon list and weapon details; false shows the defense list and defense
	/// details.
	/// </summary>
	private bool gunordefense;

	/// <summary>
	/// Fixed price of one base repair, shown on the Repair button and charged by BaseGetRepair.
	/// </summary>
	private int repair_money;

	private int dsp_range;

	private int dsp_power;

	/// <summary>
	/// Action label, "Unlock" or "Buy", that Get_Weaphon_Stauts writes; Buy_Bullet_Unlock compares
	/// against these exact strings to decide what a click does.
	/// </summary>
	private string dsp_act;

	/// <summary>
	/// Price for the current weapon action, set with dsp_act and charged by Buy_Bullet_Unlock.
	/// </summary>
	private int dsp_money;

	private int dsp_bullet;

	/// <summary>
	/// Gives the selection fields their starting values; Start assigns the same values again each
	/// time the scene loads.
	/// </summary>
	public Menu_Store()
	{
		gunselect = 1;
		defensesel = 1;
		gunordefense = true;
		repair_money = 500;
		dsp_act = string.Empty;
	}

	public virtual void Start()
	{
		// This tests whether the Unity object reference is set, so the scene still runs with
		// no background clip assigned.
		if (sound_bg)
		{
			audio.clip = sound_bg;
			audio.Play();
			audio.volume = 0.8f;
		}
		// Missing keys fall back to a fresh game: level 1, base level 1, 6000 base life.
		FPSPlayer.userlevel = PlayerPrefs.GetInt("userlevel", 1);
		base_hp.baselevel = PlayerPrefs.GetInt("baselevel", 1);
		base_hp.baselive = PlayerPrefs.GetInt("baselive", 6000);
		// A saved life of zero or less is raised to 5000, so a destroyed base is partly restored
		// before the shop shows it.
		if (base_hp.baselive <= 0)
		{
			base_hp.baselive = 5000;
		}
		base_hp.preset_live();
		gunselect = 1;
		defensesel = 1;
		gunordefense = true;
		// A new save starts with 200 score, the same value ClearAll resets to.
		CountDisplay.game_score = PlayerPrefs.GetInt("game_score", 200);
		// Weapon 1 counts as owned on every entry; weapons 2 to 5 come from saved state.
		CountDisplay.game_has_w1 = 1;
		CountDisplay.game_has_w2 = PlayerPrefs.GetInt("game_has_w2", 0);
		CountDisplay.game_has_w3 = PlayerPrefs.GetInt("game_has_w3", 0);
		CountDisplay.game_has_w4 = PlayerPrefs.GetInt("game_has_w4", 0);
		CountDisplay.game_has_w5 = PlayerPrefs.GetInt("game_has_w5", 0);
		CountDisplay.cursecurity_gun = PlayerPrefs.GetInt("cursecurity_gun", 0);
		CountDisplay.cursecurity_sam = PlayerPrefs.GetInt("cursecurity_sam", 0);
		PlayerWeapons.gun2_bullet = PlayerPrefs.GetInt("gun2_bullet", 0);
		PlayerWeapons.gun3_bullet = PlayerPrefs.GetInt("gun3_bullet", 0);
		PlayerWeapons.gun4_bullet = PlayerPrefs.GetInt("gun4_bullet", 0);
		PlayerWeapons.gun5_bullet = PlayerPrefs.GetInt("gun5_bullet", 0);
		// Layout is derived from the screen size once, in Start. For example, at 1920x1080 the
		// margin is 54 px and the list row is 270 px high.
		float margin = Screen.height * 0.05f;
		row1H = Screen.height * 0.25f;
		w_list_back = new Rect(0, 0, Screen.width, row1H);
		w_list_v = new Rect(Screen.width * 0.2f / 2, margin, Screen.width * 0.8f, row1H);
		// At 1920 wide each tile is 448 px with a 192 px gap, so tiles repeat every 640 px; the
		// five-gun content is 3200 px inside a 1536 px viewport at x 192, which is why the list
		// scrolls.
		w_width = Screen.width * 0.7f / 3;
		w_space = Screen.width * 0.1f;
		w_height = row1H * 0.7f;
		w_y = row1H * 0.1f;
		w_list_g = new Rect(0, margin, (w_width + w_space) * 5, row1H);
		w_list_d = new Rect(0, margin, (w_width + w_space) * 4, row1H);
		float detailH = Screen.height * 0.6f;
		float detailW = Screen.width * 0.65f;
		// The margin is doubled here, so the detail panel starts below the list row with twice the
		// top margin.
		margin *= 2f;
		detail_rect = new Rect(0, row1H + margin, detailW, detailH);
		detail_G = new Rect(detailW / 2 - w_width / 2, row1H + margin + detailH * 0.1f, w_width, w_height);
		float textY = row1H + margin + detailH * 0.1f + w_height;
		float textAreaH = detailH - w_height;
		float rowH = textAreaH / 4;
		float textX = detailW * 0.1f;
		float textW = detailW * 0.8f;
		// The text area below the weapon image is split into four rows of height rowH; level and
		// range take the left half of the first two rows.
		textlevel_rect = new Rect(textX, textY, textW / 2f, rowH);
		textrange_rect = new Rect(textX, textY + rowH, textW / 2f, rowH);
		// Shifted right by rowH so the count text sits just past the square bullet icon drawn at
		// bullet_rect.
		textbullet_rect = new Rect(textX + rowH, textY + rowH + rowH, textW, rowH);
		bullet_rect = new Rect(textX, textY + rowH + rowH, rowH, rowH);
		textDFont = new GUIStyle();
		textDFont.fontSize = (int)(rowH * 0.7f);
		textDFont.normal.textColor = Color.white;
		// The price block fills 80% of the right half of the text area and spans two rows: the top
		// half holds the gold icon and price, the bottom half the action label.
		float priceW = textW / 2f * 0.8f;
		float priceH = rowH * 2f * 0.8f;
		float priceX = textX + textW / 2f;
		money_rect = new Rect(priceX, textY, priceW, priceH);
		moneyg_rect = new Rect(priceX + 10, textY, priceH / 2f, priceH / 2f);
		moneyt_rect = new Rect(priceX + 10 + priceH / 2f, textY, priceW - priceH / 2f, priceH / 2f);
		textMFont = new GUIStyle();
		textMFont.fontSize = (int)(priceH / 2f * 0.8f);
		textMFont.normal.textColor = Color.yellow;
		buy_rect = new Rect(priceX, textY + priceH / 2f, priceW, priceH / 2f);
		textBFont = new GUIStyle();
		textBFont.fontSize = (int)(priceH / 2f * 0.8f);
		textBFont.normal.textColor = Color.magenta;
		textBFont.alignment = TextAnchor.MiddleCenter;
		// Only the base-life bar sits above the text rows, at the same height as the item image.
		baselife_rect = new Rect(textX, row1H + margin + detailH * 0.1f, textW / 2f / 2f, rowH * 0.7f);
		upgrade_rect = new Rect(textX, textY, priceW, priceH);
		// The repair button rectangles copy the price block but sit at textX, on the left, so the
		// Repair and Upgrade buttons for the base do not overlap.
		moneyr_rect = new Rect(textX, textY, priceW, priceH);
		moneygr__rect = new Rect(textX + 10, textY, priceH / 2f, priceH / 2f);
		moneytr_rect = new Rect(textX + 10 + priceH / 2f, textY, priceW - priceH / 2f, priceH / 2f);
		buyr_rect = new Rect(textX, textY + priceH / 2f, priceW, priceH / 2f);
		// The right-hand column covers the 35% of the width beside the detail panel; it is split
		// into three equal blocks for score, mode switch and exit, with the leftover height as
		// four even gaps.
		float columnW = Screen.width * 0.35f * 0.8f;
		float columnPad = Screen.width * 0.35f * 0.1f;
		float blockH = detailH * 0.8f / 3;
		float blockGap = detailH * 0.2f / 5;
		float blockY = margin + row1H + blockGap;
		gold_rectB = new Rect(detailW + columnPad, blockY, blockH, blockH);
		gold_rectT = new Rect(detailW + columnPad + blockH, blockY + blockH * 0.5f - blockH * 0.3f / 2, columnW - blockH, blockH * 0.3f);
		textFont = new GUIStyle();
		textFont.fontSize = (int)(blockH * 0.3f);
		textFont.normal.textColor = Color.yellow;
		blockY = blockY + blockH + blockGap;
		change_rect = new Rect(detailW + columnPad, blockY, columnW, blockH);
		blockY = blockY + blockH + blockGap;
		back_rect = new Rect(detailW + columnPad, blockY, columnW, blockH);
	}

	public virtual void Update()
	{
		if (Input.GetKey(KeyCode.Escape))
		{
			StoreBeforeExit();
			Application.LoadLevel("gamestart");
		}
		// Only the first touch scrolls the list; vertical movement is ignored.
		if (Input.touchCount > 0)
		{
			touch = Input.touches[0];
			if (touch.phase == TouchPhase.Moved)
			{
				// The position is lowered by the finger delta five times, so the list moves five
				// pixels for each pixel dragged, opposite to the finger.
				scrollPosition.x = scrollPosition.x - touch.deltaPosition.x;
				scrollPosition.x = scrollPosition.x - touch.deltaPosition.x;
				scrollPosition.x = scrollPosition.x - touch.deltaPosition.x;
				scrollPosition.x = scrollPosition.x - touch.deltaPosition.x;
				scrollPosition.x = scrollPosition.x - touch.deltaPosition.x;
			}
		}
	}

	public virtual void OnGUI()
	{
		GUI.skin = skin;
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bg);
		// Weapon mode: the selected gun's image, stats and a price button are drawn into the
		// detail panel.
		if (gunordefense)
		{
			GUI.DrawTexture(detail_rect, gui_icon);
			if (gunselect == 1)
			{
				GUI.DrawTexture(detail_G, gui_gun1);
			}
			else if (gunselect == 2)
			{
				GUI.DrawTexture(detail_G, gui_gun2);
			}
			else if (gunselect == 3)
			{
				GUI.DrawTexture(detail_G, gui_gun3);
			}
			else if (gunselect == 4)
			{
				GUI.DrawTexture(detail_G, gui_gun4);
			}
			else if (gunselect == 5)
			{
				GUI.DrawTexture(detail_G, gui_gun5);
			}
			// Must run before the buy button below, because Buy_Bullet_Unlock reads dsp_act and
			// dsp_money that this call sets for the current gunselect.
			Get_Weaphon_Stauts();
			GUI.Label(textlevel_rect, "Range:" + dsp_range, textDFont);
			GUI.Label(textrange_rect, "Power:" + dsp_power, textDFont);
			// Weapon 1 shows unlimited ammunition and gets no price button, so it can never be
			// bought from here.
			if (gunselect == 1)
			{
				GUI.Label(textbullet_rect, ": ∞", textDFont);
				GUI.DrawTexture(bullet_rect, gui_bullet);
			}
			else
			{
				GUI.Label(textbullet_rect, ":" + dsp_bullet, textDFont);
				GUI.DrawTexture(bullet_rect, gui_bullet);
				if (GUI.Button(money_rect, string.Empty, "btn_buy"))
				{
					audio.PlayOneShot(sound_btn);
					Buy_Bullet_Unlock();
				}
				GUI.DrawTexture(moneyg_rect, gui_gold);
				GUI.Label(moneyt_rect, string.Empty + dsp_money, textMFont);
				GUI.Label(buy_rect, dsp_act, textBFont);
			}
		}
		else
		{
			GUI.DrawTexture(detail_rect, gui_icon);
			if (defensesel == 1)
			{
				// Life is clamped to 0..basemaxHP before scaling, so the fill never runs past the
				// bar or goes negative.
				float life = Mathf.Clamp(base_hp.baselive, 0, base_hp.basemaxHP);
				float lifeW = life * baselife_rect.width / base_hp.basemaxHP;
				GUI.DrawTexture(baselife_rect, gui_hpbot);
				// The threshold is in pixels of fill, not life: with a 200 px wide bar the low
				// texture shows at 20% life or less.
				if (lifeW <= 40)
				{
					GUI.DrawTexture(new Rect(baselife_rect.x, baselife_rect.y, lifeW, baselife_rect.height), gui_hplow);
				}
				else
				{
					GUI.DrawTexture(new Rect(baselife_rect.x, baselife_rect.y, lifeW, baselife_rect.height), gui_hpgood);
				}
				GUI.Label(baselife_rect, "Life", textBFont);
				GUI.DrawTexture(detail_G, gui_defense1);
				GUI.Label(textbullet_rect, "Lv:" + base_hp.baselevel + "/" + base_hp.basemaxlevel, textDFont);
				if (GUI.Button(upgrade_rect, string.Empty, "btn_buy"))
				{
					audio.PlayOneShot(sound_btn);
					BaseGetRepair();
				}
				GUI.DrawTexture(moneygr__rect, gui_gold);
				GUI.Label(moneytr_rect, string.Empty + repair_money, textMFont);
				GUI.Label(buyr_rect, "Repair", textBFont);
			}
			else if (defensesel == 2)
			{
				GUI.DrawTexture(detail_G, gui_defense2);
				GUI.Label(textlevel_rect, "Lv:" + FPSPlayer.userlevel + "/" + FPSPlayer.usermaxlevel, textDFont);
				GUI.Label(textrange_rect, string.Empty, textDFont);
			}
			else if (defensesel == 3)
			{
				GUI.DrawTexture(detail_G, gui_defense3);
				GUI.Label(textlevel_rect, "Max:" + CountDisplay.maxsecurity_gun, textDFont);
				GUI.Label(textrange_rect, "You have:" + CountDisplay.cursecurity_gun, textDFont);
				GUI.Label(textbullet_rect, string.Empty, textDFont);
			}
			else if (defensesel == 4)
			{
				GUI.DrawTexture(detail_G, gui_defense4);
				GUI.Label(textlevel_rect, "Max:" + CountDisplay.maxsecurity_sam, textDFont);
				GUI.Label(textrange_rect, "You have:" + CountDisplay.cursecurity_sam, textDFont);
				GUI.Label(textbullet_rect, string.Empty, textDFont);
			}
			// This button is drawn for every defense tile, so tile 1 shows Upgrade on the right in
			// addition to Repair on the left.
			if (GUI.Button(money_rect, string.Empty, "btn_buy"))
			{
				audio.PlayOneShot(sound_btn);
				DefenseGetUpdate();
			}
			GUI.DrawTexture(moneyg_rect, gui_gold);
			GUI.Label(moneyt_rect, string.Empty + DefenseUpgrademoney(), textMFont);
			// Tiles 3 and 4 add one unit per click up to a maximum, so they are labelled Buy;
			// tiles 1 and 2 raise a level.
			if (defensesel == 3 || defensesel == 4)
			{
				GUI.Label(buy_rect, "Buy", textBFont);
			}
			else
			{
				GUI.Label(buy_rect, "Upgrade", textBFont);
			}
		}
		GUI.DrawTexture(gold_rectB, gui_gold);
		GUI.Label(gold_rectT, string.Empty + CountDisplay.game_score, textFont);
		// The switch button only flips the mode; gunselect, defensesel and scrollPosition are
		// kept, so both lists share one scroll offset.
		if (GUI.Button(change_rect, string.Empty, "btn_buy"))
		{
			audio.PlayOneShot(sound_btn);
			if (gunordefense)
			{
				gunordefense = false;
			}
			else
			{
				gunordefense = true;
			}
		}
		// The picture on the switch shows the mode it leads to, and it is drawn after the button
		// so it lies on top of it.
		if (gunordefense)
		{
			GUI.DrawTexture(change_rect, gui_hourse);
		}
		else
		{
			GUI.DrawTexture(change_rect, gui_gun);
		}
		if (GUI.Button(back_rect, string.Empty, "btn_buy"))
		{
			audio.PlayOneShot(sound_btn);
			StoreBeforeExit();
			Application.LoadLevel("gamestart");
		}
		GUI.Label(back_rect, "Exit", textBFont);
		// X position of the next tile inside the scroll view, moved by one tile plus one gap after
		// each button and rounded to whole pixels.
		int tileX = 0;
		if (gunordefense)
		{
			GUI.DrawTexture(w_list_back, list_img);
			GUI.skin.horizontalScrollbar.fixedHeight = w_height * 0.3f;
			GUI.skin.horizontalScrollbarThumb.fixedHeight = w_height * 0.3f;
			// GUIStyle.none for the vertical bar leaves only a horizontal scrollbar, and w_list_g
			// sets the scrollable width for five tiles.
			scrollPosition = GUI.BeginScrollView(w_list_v, scrollPosition, w_list_g, GUI.skin.horizontalScrollbar, GUIStyle.none);
			if (GUI.Button(new Rect(tileX, w_y, w_width, w_height), string.Empty, "btn_gun1"))
			{
				audio.PlayOneShot(sound_btn);
				gunselect = 1;
			}
			tileX += (int)(w_width + w_space);
			if (GUI.Button(new Rect(tileX, w_y, w_width, w_height), string.Empty, "btn_gun2"))
			{
				audio.PlayOneShot(sound_btn);
				gunselect = 2;
			}
			if (CountDisplay.game_has_w2 < 1)
			{
				// The lock is drawn over the button, but the button still works, so a locked gun
				// can be selected to show its unlock price.
				GUI.DrawTexture(new Rect(tileX, w_y, w_width, w_height), lock_icon);
			}
			tileX += (int)(w_width + w_space);
			if (GUI.Button(new Rect(tileX, w_y, w_width, w_height), string.Empty, "btn_gun3"))
			{
				audio.PlayOneShot(sound_btn);
				gunselect = 3;
			}
			if (CountDisplay.game_has_w3 < 1)
			{
				GUI.DrawTexture(new Rect(tileX, w_y, w_width, w_height), lock_icon);
			}
			tileX += (int)(w_width + w_space);
			if (GUI.Button(new Rect(tileX, w_y, w_width, w_height), string.Empty, "btn_gun4"))
			{
				audio.PlayOneShot(sound_btn);
				gunselect = 4;
			}
			if (CountDisplay.game_has_w4 < 1)
			{
				GUI.DrawTexture(new Rect(tileX, w_y, w_width, w_height), lock_icon);
			}
			tileX += (int)(w_width + w_space);
			if (GUI.Button(new Rect(tileX, w_y, w_width, w_height), string.Empty, "btn_gun5"))
			{
				audio.PlayOneShot(sound_btn);
				gunselect = 5;
			}
			if (CountDisplay.game_has_w5 < 1)
			{
				GUI.DrawTexture(new Rect(tileX, w_y, w_width, w_height), lock_icon);
			}
			GUI.EndScrollView();
		}
		else
		{
			GUI.DrawTexture(w_list_back, list_img);
			GUI.skin.horizontalScrollbar.fixedHeight = w_height * 0.3f;
			GUI.skin.horizontalScrollbarThumb.fixedHeight = w_height * 0.3f;
			// Same layout as the weapon list, but the content width w_list_d fits four tiles.
			scrollPosition = GUI.BeginScrollView(w_list_v, scrollPosition, w_list_d, GUI.skin.horizontalScrollbar, GUIStyle.none);
			if (GUI.Button(new Rect(tileX, w_y, w_width, w_height), string.Empty, "btn_defense1"))
			{
				audio.PlayOneShot(sound_btn);
				defensesel = 1;
			}
			tileX += (int)(w_width + w_space);
			if (GUI.Button(new Rect(tileX, w_y, w_width, w_height), string.Empty, "btn_defense2"))
			{
				audio.PlayOneShot(sound_btn);
				defensesel = 2;
			}
			tileX += (int)(w_width + w_space);
			if (GUI.Button(new Rect(tileX, w_y, w_width, w_height), string.Empty, "btn_defense3"))
			{
				audio.PlayOneShot(sound_btn);
				defensesel = 3;
			}
			tileX += (int)(w_width + w_space);
			if (GUI.Button(new Rect(tileX, w_y, w_width, w_height), string.Empty, "btn_defense4"))
			{
				audio.PlayOneShot(sound_btn);
				defensesel = 4;
			}
			GUI.EndScrollView();
		}
	}

	/// <summary>
	/// Writes back every value that Start reads. The game_has_w1 key is written too, although Start
	/// sets weapon 1 to owned without reading it.
	/// </summary>
	public virtual void StoreBeforeExit()
	{
		PlayerPrefs.SetInt("game_score", CountDisplay.game_score);
		PlayerPrefs.SetInt("game_has_w1", CountDisplay.game_has_w1);
		PlayerPrefs.SetInt("game_has_w2", CountDisplay.game_has_w2);
		PlayerPrefs.SetInt("game_has_w3", CountDisplay.game_has_w3);
		PlayerPrefs.SetInt("game_has_w4", CountDisplay.game_has_w4);
		PlayerPrefs.SetInt("game_has_w5", CountDisplay.game_has_w5);
		PlayerPrefs.SetInt("baselevel", base_hp.baselevel);
		// Base life is cast to int for storage, so any fraction is dropped.
		PlayerPrefs.SetInt("baselive", (int)base_hp.baselive);
		PlayerPrefs.SetInt("userlevel", FPSPlayer.userlevel);
		PlayerPrefs.SetInt("cursecurity_gun", CountDisplay.cursecurity_gun);
		PlayerPrefs.SetInt("cursecurity_sam", CountDisplay.cursecurity_sam);
		PlayerPrefs.SetInt("gun2_bullet", PlayerWeapons.gun2_bullet);
		PlayerPrefs.SetInt("gun3_bullet", PlayerWeapons.gun3_bullet);
		PlayerPrefs.SetInt("gun4_bullet", PlayerWeapons.gun4_bullet);
		PlayerPrefs.SetInt("gun5_bullet", PlayerWeapons.gun5_bullet);
	}

	/// <summary>
	/// Fills the dsp_ fields for the selected gun; OnGUI calls it every frame in weapon mode, so
	/// the text and prices always match the current selection and ownership.
	/// </summary>
	public virtual void Get_Weaphon_Stauts()
	{
		if (gunselect == 1)
		{
			dsp_range = 0;
			dsp_power = 5;
			// A locked gun shows "Unlock" with its one-time price and 0 rounds; an owned gun shows
			// "Buy" with a cheaper ammunition price and its current round count.
			if (CountDisplay.game_has_w1 < 1)
			{
				dsp_act = "Unlock";
				dsp_money = 200;
			}
			else
			{
				dsp_act = "Buy";
				dsp_money = 500;
			}
		}
		else if (gunselect == 2)
		{
			dsp_range = 3;
			dsp_power = 100;
			if (CountDisplay.game_has_w2 < 1)
			{
				dsp_act = "Unlock";
				dsp_bullet = 0;
				dsp_money = 5000;
			}
			else
			{
				dsp_act = "Buy";
				dsp_bullet = PlayerWeapons.gun2_bullet;
				dsp_money = 500;
			}
		}
		else if (gunselect == 3)
		{
			dsp_range = 5;
			dsp_power = 100;
			if (CountDisplay.game_has_w3 < 1)
			{
				dsp_act = "Unlock";
				dsp_bullet = 0;
				dsp_money = 7600;
			}
			else
			{
				dsp_act = "Buy";
				dsp_bullet = PlayerWeapons.gun3_bullet;
				dsp_money = 600;
			}
		}
		else if (gunselect == 4)
		{
			dsp_range = 6;
			dsp_power = 150;
			if (CountDisplay.game_has_w4 < 1)
			{
				dsp_act = "Unlock";
				dsp_bullet = 0;
				dsp_money = 15000;
			}
			else
			{
				dsp_act = "Buy";
				dsp_bullet = PlayerWeapons.gun4_bullet;
				dsp_money = 800;
			}
		}
		else if (gunselect == 5)
		{
			dsp_range = 10;
			dsp_power = 1000;
			if (CountDisplay.game_has_w5 < 1)
			{
				dsp_act = "Unlock";
				dsp_bullet = 0;
				dsp_money = 20000;
			}
			else
			{
				dsp_act = "Buy";
				dsp_bullet = PlayerWeapons.gun5_bullet;
				dsp_money = 1000;
			}
		}
	}

	/// <summary>
	/// Charges dsp_money only when the score covers it, otherwise nothing changes. For example, gun
	/// 3 locked with 8000 score: the gun becomes owned with 200 rounds and the score drops to 400;
	/// on the next frame the button reads Buy at 600 for 500 more rounds.
	/// </summary>
	public virtual void Buy_Bullet_Unlock()
	{
		if (dsp_act == "Unlock")
		{
			if (dsp_money > CountDisplay.game_score)
			{
				return;
			}
			else
			{
				if (gunselect == 2)
				{
					CountDisplay.game_has_w2 = 1;
					PlayerWeapons.gun2_bullet = 200;
				}
				else if (gunselect == 3)
				{
					CountDisplay.game_has_w3 = 1;
					PlayerWeapons.gun3_bullet = 200;
				}
				else if (gunselect == 4)
				{
					CountDisplay.game_has_w4 = 1;
					PlayerWeapons.gun4_bullet = 200;
				}
				else if (gunselect == 5)
				{
					CountDisplay.game_has_w5 = 1;
					PlayerWeapons.gun5_bullet = 200;
				}
				// Charged after any branch, so an unlock price for a gunselect that matches no
				// branch would still be taken.
				CountDisplay.game_score -= dsp_money;
			}
		}
		else if (dsp_money > CountDisplay.game_score)
		{
			return;
		}
		else
		{
			if (gunselect == 2)
			{
				PlayerWeapons.gun2_bullet += 500;
			}
			else if (gunselect == 3)
			{
				PlayerWeapons.gun3_bullet += 500;
			}
			else if (gunselect == 4)
			{
				PlayerWeapons.gun4_bullet += 500;
			}
			else if (gunselect == 5)
			{
				PlayerWeapons.gun5_bullet += 500;
			}
			CountDisplay.game_score -= dsp_money;
		}
	}

	/// <summary>
	/// Price table for the defense tiles; any other selection costs 0.
	/// </summary>
	public virtual int DefenseUpgrademoney()
	{
		if (defensesel == 1)
		{
			return 2000;
		}
		else if (defensesel == 2)
		{
			return 2500;
		}
		else if (defensesel == 3)
		{
			return 500;
		}
		else if (defensesel == 4)
		{
			return 3000;
		}
		else
		{
			return 0;
		}
	}

	/// <summary>
	/// The price is checked first, and a tile already at its maximum returns before charging, so
	/// the score only drops when something changed.
	/// </summary>
	public virtual void DefenseGetUpdate()
	{
		int price = DefenseUpgrademoney();
		if (price > CountDisplay.game_score)
		{
			return;
		}
		else
		{
			if (defensesel == 1)
			{
				if (base_hp.baselevel >= base_hp.basemaxlevel)
				{
					return;
				}
				else
				{
					base_hp.baselevel++;
					// preset_live is called after the level rises and before basemaxHP is read, so
					// the refill uses whatever value that call leaves in basemaxHP.
					base_hp.preset_live();
					base_hp.baselive = base_hp.basemaxHP;
				}
			}
			else if (defensesel == 2)
			{
				if (FPSPlayer.userlevel >= FPSPlayer.usermaxlevel)
				{
					return;
				}
				else
				{
					FPSPlayer.userlevel++;
				}
			}
			else if (defensesel == 3)
			{
				if (CountDisplay.cursecurity_gun >= CountDisplay.maxsecurity_gun)
				{
					return;
				}
				else
				{
					CountDisplay.cursecurity_gun++;
				}
			}
			else if (defensesel == 4)
			{
				if (CountDisplay.cursecurity_sam >= CountDisplay.maxsecurity_sam)
				{
					return;
				}
				else
				{
					CountDisplay.cursecurity_sam++;
				}
			}
			CountDisplay.game_score -= price;
		}
	}

	public virtual void BaseGetRepair()
	{
		if (repair_money > CountDisplay.game_score)
		{
			return;
		}
		else
		{
			CountDisplay.game_score -= repair_money;
			// Adds 5000 life, capped at basemaxHP. The full 500 is charged even when the base is
			// nearly full and gains less.
			base_hp.baselive += 5000;
			if (base_hp.baselive > base_hp.basemaxHP)
			{
				base_hp.baselive = base_hp.basemaxHP;
				return;
			}
		}
	}

	/// <summary>
	/// Sets every value to its new-game default, matching the fallbacks used in Start. It also
	/// resets Menustart.game_level, which Start does not load. Nothing is written to PlayerPrefs
	/// here.
	/// </summary>
	public virtual void ClearAll()
	{
		Menustart.game_level = 1;
		CountDisplay.game_score = 200;
		CountDisplay.game_has_w1 = 1;
		CountDisplay.game_has_w2 = 0;
		CountDisplay.game_has_w3 = 0;
		CountDisplay.game_has_w4 = 0;
		CountDisplay.game_has_w5 = 0;
		CountDisplay.cursecurity_gun = 0;
		CountDisplay.cursecurity_sam = 0;
		PlayerWeapons.gun2_bullet = 0;
		PlayerWeapons.gun3_bullet = 0;
		PlayerWeapons.gun4_bullet = 0;
		PlayerWeapons.gun5_bullet = 0;
		base_hp.baselevel = 1;
		FPSPlayer.userlevel = 1;
		base_hp.baselive = 6000;
	}
}
