/*
 * A level-up window reacts to Player.LevelUpEvent. It counts the shop types unlocked at the
 * current level, plays the level_up character action and grants one crystal and one dragon_energy
 * at once. The window appears after a 2 second delay. OnWnd shows the level, the reward icons and
 * slots for the newly unlocked items.
 */
using UnityEngine;

public class GuiLevelUp : GuiWindow {

	public static GuiLevelUp instance;

	public	GUIStyle levelStyle;

	int newItemsCount;

	//-------------------------------------------------------------------------------
	void Awake() {
		instance = this;
		Player.LevelUpEvent += Display;
	}

	//-------------------------------------------------------------------------------
	private void Display() {
		// Counted here so OnWnd can skip the new-items section when nothing unlocks. Both places
		// use the same requiredLevel == level test.
		newItemsCount = GetNewItemsCount();
		StartCoroutine(PlayerCharacter.Action("level_up"));
		StartCoroutine(DelayedDisplay(2.0f));
		// add rewards
		PlayerItems.AddItem("crystal", 1);
		PlayerItems.AddItem("dragon_energy", 1);
	}

	//-------------------------------------------------------------------------------
	int GetNewItemsCount() {
		int count = 0;
		for(int i = 0; i < Shop.instance.types.Length; i++) {
			if(Shop.instance.types[i].requiredLevel == Player.instance.level) {
				count++;
			}
		}
		return count;
	}

	//-------------------------------------------------------------------------------
	void OnGUI() {
		Wnd(OnWnd);
	}

	//-------------------------------------------------------------------------------
	void OnWnd(int windowID) {
		WndTitle("LEVEL_UP_TITLE");
		GUILayout.BeginVertical();
		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Player.instance.level.ToString(), levelStyle);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.Label(Language.GetValue("LEVEL_UP_REWARDS"), GuiQuests.instance.rewardStyle);
		// The "1" labels are fixed text and must match the amounts added in Display.
		GUILayout.Label(new GUIContent("1", Items.GetItemType("crystal").icon), GuiQuests.instance.rewardStyle);
		GUILayout.Label(new GUIContent("1", Items.GetItemType("dragon_energy").icon), GuiQuests.instance.rewardStyle);
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		if(newItemsCount > 0) {
			GUILayout.Label(Language.GetValue("LEVEL_UP_NEW"));
			GUILayout.BeginHorizontal(Gui.boxStyle);
			GUILayout.FlexibleSpace();
			for(int i = 0; i < Shop.instance.types.Length; i++) {
				if(Shop.instance.types[i].requiredLevel != Player.instance.level) {
					continue;
				}
				ItemType itemType = Shop.instance.types[i].GetItemType();
				// buy is false, so these slots show only the name and icon, with no purchase
				// button.
				GuiItemSlotElement.SimpleSlot(this, itemType, string.Empty, false);
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndVertical();
		EndWndScroll();
	}
}
