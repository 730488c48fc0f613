/*
 * Shows the popup listing the items an entity's current state needs, or the clock items needed to
 * speed up its timer. It compares them with the player's stock and calls entityState.OnSuccess
 * with the item list when the player confirms. Display is the shared entry point: it stores the
 * state and items, and either auto-confirms or opens the window. Speed-up, timer-items and
 * required-items events feed it, and OnBuyItem re-runs it after a purchase. The window hides while
 * items are dropping or the quest popup is showing, and when the timer is within 5 of finishing.
 */
using UnityEngine;

public class GuiRequiredItems : GuiWindow
{
	private EntityState entityState;
	private ItemPrice[] requiredItems;

	public static GuiRequiredItems instance;

	private void Awake()
	{
		instance = this;
	}

	public void OnEntitySpeedUp(int price)
	{
		// A price of 0 or 1 opens no window. Otherwise one "clock" entry of that count is built,
		// with a level range of 1 to 100 so it shows for levels 1 through 99.
		if(price <= 1)
		{
			return;
		}

		ItemPrice[] itemPrices = new ItemPrice[1];
		itemPrices[0] = new ItemPrice();
		itemPrices[0].typeName = "clock";
		itemPrices[0].count = price;
		itemPrices[0].minLevel = 1;
		itemPrices[0].maxLevel = 100;

		// autoConfirm is false, so a speed-up always asks the player first.
		Display(ControlSelector.currentEntity.state, itemPrices, false);
	}

	public void OnEntityRequiredTimerItems(EntityState entityState)
	{
		// The window uses the currently selected entity's state, while the items come from the
		// passed state.
		Display(ControlSelector.currentEntity.state, entityState.currentState.timerItems);
	}

	public void OnEntityRequiredItems(EntityState entityState)
	{
		Display(entityState, entityState.currentState.requiredItems);
	}

	public static void Display(EntityState newEntityState, ItemPrice[] entityRequiredItems, bool autoConfirm = true)
    {
		instance.entityState = newEntityState;
        instance.requiredItems = entityRequiredItems;

		instance.wndIcon = Entities.GetEntityType(instance.entityState.gameObject.name).icon;

		// Auto-confirms only when there is exactly one requirement, the player has enough of it,
		// and its item type allows more than one use; otherwise the window opens.
		if(autoConfirm && instance.requiredItems.Length == 1 && instance.requiredItems[0].IsEnough() && instance.requiredItems[0].GetItemType().maxUsage > 1)
		{
			instance.OnAgreeButton();
		}
		else
		{
			instance.display = true;
		}
	}

	public void OnBuyItem()
	{
		// Runs the same check again after a purchase, so buying the missing item can auto-confirm
		// without showing the window.
		Display(entityState, requiredItems);
	}

	private void OnGUI()
	{
		if(entityState == null)
			return;

		if(GameDrop.droppedItems > 0 || GuiQuests.instance.display)
			display = false;

		Wnd(OnWnd, true, true);
	}

	private void OnWnd(int windowID)
    {
		WndTitle(Language.GetValue(instance.entityState.currentState.name));

		if(instance.entityState.timerOn)
		{
			GUILayout.Label(Language.GetValue("TIMER", Clocks.ConvertTime(instance.entityState.currentTimer)));

			// The window closes once less than 5 units remain on the timer as measured by
			// Clocks.time.
			if(instance.entityState.currentTimer - Clocks.time < 5)
			{
				display = false;
			}
		}
		else
		{
			GUILayout.Label(Language.GetValue("REQUIRED_ITEMS"));
		}

        {
			GUILayout.BeginVertical();

			GUILayout.FlexibleSpace();
			
			GUILayout.BeginHorizontal();

			GUILayout.FlexibleSpace();

			bool enough = true;
			foreach(ItemPrice itemPrice in requiredItems)
			{
				string title = string.Empty;


				// A 0/0 level range means no restriction; otherwise an item is listed only for
				// minLevel ≤ level < maxLevel, so a 1..100 range hides it at level 100.
				if((itemPrice.minLevel != 0 || itemPrice.maxLevel != 0) && (itemPrice.minLevel > Player.instance.level || itemPrice.maxLevel <= Player.instance.level))
				{
					continue;
				}

				bool enable = true;
				// For usage-limited items, u is the uses left. With none owned, the entry shows a
				// red "0 / 1". If u is below the needed count and only one item is owned, the
				// entry is blocked; for example, maxUsage 10, usage 8 and need 3 gives u = 2,
				// blocked with 1 owned but allowed with 2.
				if(itemPrice.GetPlayerItem().type.maxUsage != 0)
				{
					int u = itemPrice.GetPlayerItem().type.maxUsage-itemPrice.GetPlayerItem().usage;
					if(itemPrice.GetPlayerItem().count == 0)
					{
						title = "<color=#B00000>0</color> / 1";
						enable = false;
						enough = false;
					}
					else if(u < itemPrice.count && itemPrice.GetPlayerItem().count < 2)
					{
						enable = false;
						enough = false;
					}
				}
				else
				{
					title = itemPrice.GetPlayerItem().count.ToString();
					if(itemPrice.count > itemPrice.GetPlayerItem().count)
					{
						title = "<color=#B00000>"+title+"</color>";
						enough = false;
						enable = false;
					}

					title += " / "+itemPrice.count;
				}

				// Any required item with zero stock disables the confirm button, whatever branch
				// ran above.
				if(itemPrice.GetPlayerItem().count == 0)
				{
					enough = false;
				}
				
				GuiItemSlotElement.PlayerItem(this, itemPrice.GetPlayerItem().type, title, !enable, itemPrice.GetPlayerItem(), false);
			}
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			
			GUILayout.FlexibleSpace();

			if(instance.entityState.currentState.maxDrops > 2)
			{
				// The remaining drop count is shown only for states with maxDrops above 2.
				GUILayout.Label(Language.GetValue("DROPS", (instance.entityState.currentState.maxDrops-instance.entityState.currentDrops).ToString()));
			}
			
			
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			
			if(!enough)
			{
				GUI.enabled = false;
			}
			if(GUILayout.Button(Gui.instance.agreeButtonTexture, GUILayout.Width(180)))
			{
				OnAgreeButton();
				Sound.PlaySound("success");
			}
			GUI.enabled = true;

			if(GUILayout.Button(Gui.instance.cancelButtonTexture, GUILayout.Width(180)))
			{
				display = false;
				Sound.PlaySound("click");
			}
			
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			
			GUILayout.EndVertical();
		}
		
		EndWndScroll();
	}

	private void OnAgreeButton()
	{
		// Receives the full requiredItems array, including entries hidden from the list by level.
		entityState.OnSuccess(requiredItems);
		display = false;
	}
}
