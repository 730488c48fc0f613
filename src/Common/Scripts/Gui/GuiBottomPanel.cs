/*
 * Draws the bottom toolbar. GuiBottomButton describes one button, and GuiBottomPanel draws the
 * panel texture and then each button by kind. Slot buttons holding an item open the shop on its
 * payments category, stickers are drawn with "friends" disabled, and ordinary buttons toggle the
 * shop or inventory. OnItemsUpdated refreshes the slot contents whenever the player's items
 * change.
 */
using UnityEngine;

[System.Serializable]
public class GuiBottomButton {
	public string name;
	public Rect rect;
	public GUIContent content;
    public bool isSlot = false;
	public bool isSticker = false;
    [System.NonSerialized]
    public PlayerItem item;
    public string slotItemName;
}

public class GuiBottomPanel : MonoBehaviour
{
    public Texture2D panelTexture;
    public Rect panelRect = new Rect();
    public GUIStyle buttonStyle;
    public GUIStyle slotStyle;
	public GUIStyle stickerStyle;
    public GuiBottomButton[] buttons;


    public static GuiBottomPanel instance;

	
	void Awake() {
        instance = this;
		PlayerItems.ItemsUpdatedEvent += OnItemsUpdated;
	}

    void OnResize() {
        // Centres the panel and places its bottom one unit below the scaled screen edge.
        panelRect = new Rect(GuiScale.width / 2 - panelRect.width / 2, GuiScale.height - panelRect.height + 1, panelRect.width, panelRect.height);
	}

	
	void OnGUI() {
		if(!Gui.display) return;
		GuiScale.Scale();
		
		// The saved value restores GUI.enabled after each ordinary button.
		bool guiEnabled = GUI.enabled;
		
		GUI.DrawTexture(panelRect, panelTexture);
	    GUILayout.BeginArea(panelRect);

		foreach(GuiBottomButton button in buttons) {
			if(button.isSlot) {
				if(GUI.Button(button.rect, button.content, slotStyle) && Scenes.loadedSceneType.playerLocation) {
                    if (button.item != null)
                    {
                        GuiShop.instance.currentCategory = "PAYMENTS";

                        GuiShop.instance.Display(true);
                    }
				}
			} else if(button.isSticker) {
				if(button.name == "friends")
					GUI.enabled = false;
				if(GUI.Button(button.rect, button.content, stickerStyle)) {
					
				}
			} else {	
				// While move mode is on, every ordinary button is disabled. The shop is also
				// disabled outside player locations.
				if((button.name == "shop" && !Scenes.loadedSceneType.playerLocation) || ControlMoveTarget.enable)
					GUI.enabled = false;
				else if(button.name == "inventory" && ControlMoveTarget.enable)
					GUI.enabled = false;
				if(GUI.Button(button.rect, button.content, buttonStyle)) {
					if(button.name == "shop")
						GuiShop.instance.display = !GuiShop.instance.display;
					if(button.name == "inventory")
						GuiInventory.instance.display = !GuiInventory.instance.display;
				}
				GUI.enabled = guiEnabled;
			}
		}
		GUILayout.EndArea();
	}
	
	void OnItemsUpdated() {
		// Slots are the buttons at indices 2 to 5, so the array needs at least six entries.
		for(int i = 0; i < 4; i++) {
			GuiBottomButton button = buttons[i + 2];
			if(PlayerItems.GetItem(button.slotItemName, false) != null) {
				button.item = PlayerItems.GetItem(button.slotItemName);
				button.content = new GUIContent(button.item.count.ToString(), button.item.type.icon);
			} else {
				button.item = null;
				button.content = new GUIContent(string.Empty);
			}
		}
	}
}
