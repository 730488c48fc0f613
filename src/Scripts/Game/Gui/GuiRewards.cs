/*
 * Shows the rewards window. The player flips one of four face-down prize cards, may enter a promo
 * code, and then takes the rewards, while a strip below lists the daily rewards from today on.
 * Display() resets the pick and promo state before showing the window. OnWnd draws every frame and
 * reads the prize and the daily list from GameRewards. Taking the rewards closes the window and
 * calls GameRewards.GiveRewards, and the promo code is spent only if one was accepted.
 */
using System;
using UnityEngine;

public class GuiRewards : GuiWindow
{
	public GUIStyle prizeStyle;
	public Texture2D prizeIcon;
	public Texture2D promoIcon;

	public static string promoCode = string.Empty;

	private bool promoDisplay;

	private PromoType promoType;


	private Vector2 scroll;
	
	/// <summary>
	/// -1 means no card has been flipped yet; the first click sets it, and it stays set until
	/// Display() resets it.
	/// </summary>
	private int selectedPrize = -1;
	
	public static GuiRewards instance;


	void Awake()
	{
		instance = this;
	}
	
	public void Display()
	{
		selectedPrize = -1;
		promoDisplay = false;
		promoCode = string.Empty;
		promoType = null;
		display = true;
	}

	void OnGUI()
	{
		Wnd(OnWnd, false, true);
	}
	
	void OnWnd(int windowID)
	{
		WndTitle(Language.GetValue("REWARDS_TITLE"));
		
		bool enabled = GUI.enabled; // for returning disabled buttons
		
		GUILayout.BeginVertical();
		
		GUILayout.Label(Language.GetValue("REWARDS_SELECT"));
				
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		for(int i=0; i<4; i++)
		{
			// Once a card is picked, the other cards are disabled; whichever index is picked, it
			// reveals the same GameRewards.currentPrize.
			if(selectedPrize != -1 && selectedPrize != i) GUI.enabled = false;
			if(selectedPrize == i)
			{
				ItemPrice prize = GameRewards.instance.currentPrize;
				
				GUILayout.Button(new GUIContent(prize.count.ToString(),prize.GetItemType().icon),prizeStyle);
			}
			else
			{
				if(GUILayout.Button(prizeIcon, prizeStyle))
					selectedPrize = i;
			}
			GUI.enabled = enabled;
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.FlexibleSpace();
		
		if(promoDisplay && promoType == null) GUILayout.Label(Language.GetValue("PROMO_HINT"));
		
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		if(promoDisplay)
		{
			if(promoType == null)
			{
				promoCode = GUILayout.TextField(promoCode,14,GUILayout.Width(360));
				
				// The typed code is checked every frame, so the field turns into the reward label
				// as soon as a valid code is entered.
				if(promoCode != string.Empty && GamePromo.CheckCode(promoCode))
				{
					promoType = GamePromo.GetPromoType(promoCode);
				}
			}
			else
			{
				GUILayout.Label(new GUIContent(promoType.reward.count.ToString(),promoType.reward.GetItemType().icon),GuiQuests.instance.rewardStyle);
			}
			// Confirm stays disabled until a code is accepted, and cancel is drawn only while no
			// code has been accepted.
			if(promoType == null) GUI.enabled = false;
			if(GUILayout.Button(Gui.instance.agreeButtonTexture,GUILayout.Width(100)))
			{
				promoDisplay = false;
			}
			GUI.enabled = enabled;
			
			if(promoType == null) if(GUILayout.Button(Gui.instance.cancelButtonTexture,GUILayout.Width(100)))
			{
				promoDisplay = false;
			}
		}
		else
		{
			// Taking the rewards needs a flipped card.
			if(selectedPrize < 0) GUI.enabled = false;
			if(GUILayout.Button(new GUIContent(Language.GetValue("REWARDS_TAKE"),Gui.instance.agreeButtonTexture),GUILayout.Width(300)))
			{
				Sound.PlaySound("success");
			
				display = false;
			
				StartCoroutine(PlayerCharacter.Action("level_up",1));
				
				GameRewards.GiveRewards();
				
				if(promoType != null) GamePromo.Use(promoCode);
			}
			GUI.enabled = enabled;
			
			if(GUILayout.Button(promoIcon,GUILayout.Width(100)))
			{
				promoDisplay = true;
			}
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.Label(Language.GetValue("REWARDS_DAILY"));
		scroll = GUILayout.BeginScrollView(scroll,GUILayout.MinHeight(250));
		GUILayout.BeginHorizontal(Gui.boxStyle);
		
		for(int day = Player.instance.lastRewardsDay; day != GameRewards.instance.rewards.Length+1; day++)
		{
			// Days are 1-based: with lastRewardsDay 3 and five rewards, days 3, 4 and 5 are shown
			// from indices 2 to 4, with day 3 marked as today and the later days drawn disabled.
			ItemPrice prize = GameRewards.instance.rewards[day-1];
			
			string description = prize.count+"\n";
			
			if(day == Player.instance.lastRewardsDay)
			{
				description += Language.GetValue("REWARDS_TODAY");
			}
			else
			{
				description += Language.GetValue("REWARDS_DAY",day.ToString());
				
				GUI.enabled = false;
			}
			
			GuiItemSlotElement.SimpleSlot(this,prize.GetPlayerItem().type,description,false,prize.count);
			
			GUI.enabled = enabled;
		}
		
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		
		GUILayout.EndVertical();

		
		EndWndScroll();
	}
}
