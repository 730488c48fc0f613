/*
 * An inventory window lists the player's removable items as slots that wrap into rows, with sort
 * and pack-all buttons. It also drives the placing of an unpacked entity. OnAddEntity moves the
 * entity to the character and hands it to move-target mode. The confirm handler then consumes one
 * inventory item, and the cancel handler destroys the entity. Both handlers restore targeting and
 * unsubscribe.
 */
using UnityEngine;

public class GuiInventory : GuiWindow {

	public static GuiInventory instance;

	Vector2 scroll;

	//-------------------------------------------------------------------------------
	void Awake() {
		instance = this;
	}

	//-------------------------------------------------------------------------------
	void OnGUI() {
		Wnd(OnWnd, false, true);
	}

	//-------------------------------------------------------------------------------
	void OnWnd(int windowID) {
		WndTitle("INVENTORY");
		// The window closes itself while the global GUI is hidden.
		if(!Gui.display) {
			display = false;
		}
		GUILayout.BeginVertical();
		scroll = GUILayout.BeginScrollView(scroll, false, true);
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();
		int width = 0;
		for(int i = 0; i < PlayerItems.instance.playerItems.Count; i++) {
			PlayerItem playerItem = PlayerItems.instance.playerItems[i];
			if(playerItem.type.notRemovable) {
				continue;
			}
			string bottomText = playerItem.count.ToString();
			// Items with a usage limit get an empty bottom text, which makes GuiItemSlotElement
			// draw a usage bar instead of the count.
			if(playerItem.type.maxUsage != 0) {
				bottomText = string.Empty;
			}
			GuiItemSlotElement.PlayerItem(this, playerItem.type, bottomText, false, playerItem, true);
			width += GuiItemSlotElement.instance.slotWidth;
			// A row breaks once its width passes the window width less one slot and a 40 px
			// margin. With a 600 px window and 100 px slots the limit is 460, so the fifth slot
			// brings width to 500 and ends the row, giving five per row.
			if(width > wndRect.width - GuiItemSlotElement.instance.slotWidth - 40) {
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				width = 0;
			}
		}
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndScrollView();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(GUILayout.Button(Language.GetValue("INVENTORY_SORT"), GUILayout.MaxWidth(220))) {
			PlayerItems.SortItems();
		}
		if(Scenes.loadedSceneType != null && Scenes.loadedSceneType.playerLocation) {
			if(GUILayout.Button(Language.GetValue("DIALOG_INVENTORY_PACK_TITLE"), GUILayout.MaxWidth(220))) {
				// The inventory hides while the question is open, and OnPackAllEntities reopens it
				// on No.
				GuiDialog.YesNoDialog("DIALOG_INVENTORY_PACK_TITLE", "DIALOG_INVENTORY_PACK", wndIcon, OnPackAllEntities);
				display = false;
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		EndWndScroll();
	}

	//-------------------------------------------------------------------------------
	public void OnAddEntity(GameObject entity) {
		display = false;
		entity.transform.position = PlayerCharacter.instance.character.transform.position;
		Control.instance.ChangeCurrentTarget(entity);
		// Target switching is locked so the new entity stays selected while it is moved.
		Control.enableTargetChange = false;
		ControlMoveTarget.Enable();
		// Both handlers are removed again in OnConfirmButton and OnCancelButton, so repeated
		// placements don't stack subscriptions.
		GuiActions.ConfirmButtonHandler += OnConfirmButton;
		GuiActions.CancelButtonHandler += OnCancelButton;
		GuiActions.Display(true, true);
	}

	//-------------------------------------------------------------------------------
	public void OnConfirmButton() {
		// The item is consumed only on confirmation. Cancelling destroys the placed entity and
		// leaves the item in the inventory.
		PlayerItems.RemoveItem(Control.currentTarget.name, 1);
		if(Control.currentTargetEntity.state) {
			Control.currentTargetEntity.state.frozen = false;
			Control.currentTargetEntity.state.UpdateState(false, false);
		}
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;
	}

	//-------------------------------------------------------------------------------
	public void OnCancelButton() {
		Entities.DestroyEntity(Control.currentTarget, true);
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;
	}

	//-------------------------------------------------------------------------------
	public void OnPackAllEntities(bool answer) {
		if(answer) {
			foreach(Entity entity in PlayerEntities.GetPlayerEntities()) {
				if(entity.control.packable) {
					entity.Pack();
				}
			}
		}
		else {
			Display();
		}
	}

}
