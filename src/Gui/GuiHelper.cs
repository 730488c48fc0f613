/*
 * Draws a pointer texture above the bottom panel while the MAIN_ANVIL quest is open and not
 * completed. The pointer stays up until the shop window is shown.
 */
using UnityEngine;

public class GuiHelper : MonoBehaviour {

	public Texture2D helperTexture;
	bool shopArrow = false;

	//-------------------------------------------------------------------------------
	void Start() {
		PlayerQuests.QuestsUpdateEvent += CheckQuests;
	}

	//-------------------------------------------------------------------------------
	void CheckQuests() {
		PlayerQuest quest = PlayerQuests.GetPlayerQuest("MAIN_ANVIL");
		if(quest != null && !quest.completed) {
			shopArrow = true;
		}
	}

	//-------------------------------------------------------------------------------
	void OnGUI() {
		// Draws only when no other GUI is active, or when the shop is the one open.
		if(Gui.isActive && !GuiShop.instance.display) {
			return;
		}
		GuiScale.Scale();
		// A negative depth puts this layer in front of other OnGUI scripts.
		GUI.depth = -1000;
		if(shopArrow) {
			// Placed 115 px right of and 40 px above the panel corner, 64 px square. The flag
			// clears once the shop opens, but a later quest update sets it again if the quest is
			// still incomplete.
			GUI.DrawTexture(new Rect(GuiBottomPanel.instance.panelRect.x + 115, GuiBottomPanel.instance.panelRect.y - 40, 64, 64), helperTexture);
			if(GuiShop.instance.display) {
				shopArrow = false;
			}
		}
	}
}
