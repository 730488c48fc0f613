/*
 * Lists the crafting recipes of the entity passed to Display. OnWnd draws one box per recipe with
 * its ingredients and plus signs between them. CraftSlot then draws the result slot with a Create
 * button that is enabled only when every ingredient is sufficient. CraftNow closes the window and
 * crafts through PlayerItems. It then has the target entity drop the crafted item once through its
 * state's drop table, sends OnCraft, and reopens the window if the same entity is still selected.
 */
using UnityEngine;
using System.Collections;

public class GuiCraft : GuiWindow {
	public Texture2D plusTexture;
	public Texture2D exactTexture;
	
	Entity currentEntity;

    Vector2 scroll;
	
	public static GuiCraft instance;
	
	void Awake() {
		instance = this;
	}

	void OnGUI()
	{
        if (GuiQuests.instance.display)
        {
            display = false;
        }

        Wnd(OnWnd, true, true);
	}

	public static void Display(Entity newEntity) {
		instance.currentEntity = newEntity;
        if (instance.currentEntity == null)
            return;
		instance.wndIcon = instance.currentEntity.type.icon;
		instance.display = true;
	}

 	void OnWnd(int windowID) {
        WndTitle(currentEntity.type.name);
        GUILayout.BeginVertical();
		scroll = GUILayout.BeginScrollView(scroll, false, true);

		foreach(ItemRecipeType recipe in currentEntity.type.recipes) {
            // Non-removable items the player already owns are hidden, except crystal.
            if (recipe.item.GetItemType().notRemovable && recipe.item.GetPlayerItem().count > 0 && recipe.item.typeName != "crystal")
                continue;
            
            GUILayout.BeginVertical(Gui.boxStyle);
			// A level or quest lock disables GUI for the rest of this recipe's row. GUI.enabled is
			// set back to true after the craft slot.
			if(Player.instance.level < recipe.requiredLevel)
            {
				GUILayout.Label(Language.GetValue("REQUIRED_LEVEL") + " " + recipe.requiredLevel);
				GUI.enabled = false;
			}
            if (recipe.item.GetItemType().requiredCraftQuest != string.Empty && !PlayerQuests.IsQuestCompleted(recipe.item.GetItemType().requiredCraftQuest))
            {
                GUILayout.Label(Language.GetValue("REQUIRED_QUEST") + ": " + Language.GetValue("QUEST_" + recipe.item.GetItemType().requiredCraftQuest + "_TITLE"));
                GUI.enabled = false;
            }

			GUILayout.BeginHorizontal(GUILayout.ExpandHeight(false));
			bool enoughItems = true;
			int cnt = 0;
			foreach(ItemPrice price in recipe.item.GetItemType().craftPrice) {
				bool notEnough = false;
				string count = string.Empty;
				// For tools, owning none shows 0 / 1. Otherwise the tool is short only when its
				// remaining usage is below the price and just one is owned. For example, maxUsage
				// 100, usage 80 and price 30 give usageLeft 20, which is short with one tool but
				// passes with two.
				if( price.GetPlayerItem().type.maxUsage != 0) { //tools
					int usageLeft = price.GetPlayerItem().type.maxUsage - price.GetPlayerItem().usage;
					if( price.GetPlayerItem().count == 0 ) {
						count = "<color=#B00000>0</color> / 1";
						enoughItems = false;
					} else if( usageLeft < price.count && price.GetPlayerItem().count < 2 ) {
						count = "<color=#B00000>" + price.count + "%</color>";
						enoughItems = false;
					}
				} else {
					count = price.GetPlayerItem().count.ToString();
					if( price.count > price.GetPlayerItem().count ) {
						count = "<color=#B00000>" + count + "</color>";
						enoughItems = false;
						notEnough = true;
					}
					count = count + " / " + price.count;
				}
				GuiItemSlotElement.PlayerItem(this, price.GetItemType(), count, notEnough, price.GetPlayerItem());
				cnt++;
				// The plus sign goes between ingredients only: with three ingredients it follows
				// the first and second.
				if( cnt < recipe.item.GetItemType().craftPrice.Length) {
					GUILayout.FlexibleSpace();
					GUILayout.Label(plusTexture);
					GUILayout.FlexibleSpace();
				}
			}
			GUILayout.FlexibleSpace();
			GUILayout.Label(exactTexture);
			GUILayout.FlexibleSpace();
			CraftSlot(recipe, enoughItems);
            GUI.enabled = true;
			GUILayout.EndHorizontal();
            GUILayout.EndVertical();
		}
		GUILayout.EndScrollView();
        GUILayout.EndVertical();
		EndWndScroll();
	}

	public void CraftSlot(ItemRecipeType recipeType, bool enoughItems) {
        bool guiEnabled = GUI.enabled;
		GuiItemSlotElement.DrawSlot(this, recipeType.item.GetItemType());
		GUILayout.Label(Language.GetValue("ITEMS_EXISTS") + recipeType.item.GetPlayerItem().count, GuiItemSlotElement.instance.bottomLabelStyle);
		if(!enoughItems)
			GUI.enabled = false;
		if(GUILayout.Button(Language.GetValue("CREATE"), GuiItemSlotElement.instance.buyButtonStyle)) {
			StartCoroutine(CraftNow(recipeType));
		}
		GUI.enabled = guiEnabled;
		
		GUILayout.EndVertical();
	}

	public IEnumerator CraftNow(ItemRecipeType recipeType) {
        display = false;
		Entity targetEntity = Control.currentTargetEntity;
		
        PlayerItems.CraftItem(this, recipeType, false);

        // A one-entry table with chance 100 and a count of exactly 1 makes GameDrop spawn exactly
        // one crafted item.
        EntityDropItem[] dropItems = new EntityDropItem[1];
        EntityDropItem drop = new EntityDropItem();
        drop.chance = 100;
        drop.itemType = recipeType.item.GetItemType().name;
        drop.minCount = 1;
        drop.maxCount = 1;
        dropItems[0] = drop;
        // dropOnce makes GameDrop empty this table after the drop, so the state does not drop the
        // item again.
        targetEntity.state.currentState.dropOnce = true;
        targetEntity.state.currentState.dropItems = dropItems;
        StartCoroutine(targetEntity.state.Drop(false));
        // Waits out the action delay plus half a second so the drop sequence is under way before
        // OnCraft is sent.
        yield return new WaitForSeconds(Control.currentTargetEntity.state.currentState.actionDelay + 0.5f);

        targetEntity.SendMessage("OnCraft", recipeType, SendMessageOptions.DontRequireReceiver);


		// The window reopens only once GuiWindow allows windows to display again.
		while(!GuiWindow.CanDisplay()) {
			yield return new WaitForEndOfFrame();
		}
		if(targetEntity == ControlSelector.currentEntity) {
            display = true;
		}
	}
}
