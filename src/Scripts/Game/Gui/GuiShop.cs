/*
 * Runs the shop window. Category tabs filter Shop.instance.types into a wrapping grid of slots,
 * and a slot is greyed out with a reason when level, quest, count limit or scene blocks it. Owned
 * counts per type are recounted from the player's entities and compared with maxCount. A bought
 * entity is placed through OnAddEntity, which hands the object to move-target control and waits
 * for the GuiActions confirm button to buy it or the cancel button to destroy it.
 */
using UnityEngine;
using System;

[Serializable]
public class GuiShopCategory
{
	public string name;
	public Texture2D icon;
}

public class GuiShop : GuiWindow
{
	public string currentCategory;
	
	public GuiShopCategory[] categories;
	
	public GUIStyle categoryStyle;
	
	private Vector2 scroll;
	
	public static GuiShop instance;
	
	/// <summary>
	/// Set by the first recount and never cleared here; later recounts come from the entity-add
	/// event and from OnCancelButton.
	/// </summary>
	private bool entitiesCountUpdated;
	
	void Awake()
	{
		instance = this;
	}

	protected override void Start()
	{
		base.Start();
		PlayerEntities.OnEntityAddEvent += UpdateEntitiesCount;
		Payments.PaymentCompleteEvent += OnPaymentComplete;
		PlayerItems.CoinsBuyEvent += OnPaymentComplete;
	}
	
	public static void UpdateEntitiesCount()
	{
		instance.entitiesCountUpdated = true;
	
		// Counts restart from zero each time so entities are not counted twice, and assets with no
		// shop type are skipped.
		foreach(ShopType shopType in Shop.instance.types)
		{
			shopType.currentCount = 0;
		}
		
		JSONObject entitiesList = PlayerEntities.GetFullEntitiesList();	
		
		foreach(JSONObject entity in entitiesList.list)
		{
			string asset = entity.GetField("asset").str;
			
			ShopType shopType = Shop.GetShopType(asset);
			
			if(shopType == null) continue;
			
			shopType.currentCount++;
		}
	}
	
	void OnGUI()
	{
		Wnd(OnWnd, false);
	}
	
	void OnWnd(int windowID)
	{
		WndTitle("SHOP");
		
		// Closes the shop if the whole GUI has been hidden.
		if(!Gui.display) display = false;
		
		// Refresh entity count
		if(!entitiesCountUpdated) UpdateEntitiesCount();
		
		GUILayout.BeginVertical();
		
		// Top Category buttons
		GUILayout.BeginHorizontal();
		
		foreach(GuiShopCategory category in categories)
		{
			// The tab of the active category is disabled to show that it is selected.
			if(category.name == currentCategory) GUI.enabled = false;
			if(GUILayout.Button(category.icon,categoryStyle,GUILayout.MinWidth(50)))
			{
				currentCategory = category.name;
			}
			GUI.enabled = true;
		}
		
		GUILayout.EndHorizontal();
		
		scroll = GUILayout.BeginScrollView(scroll,false,true);

		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
			
		GUILayout.BeginVertical();
		
		GUILayout.BeginHorizontal();
		
		float x = 0;
		
		for(int i=0; i<Shop.instance.types.Length; i++)
		{
			if(Shop.instance.types[i].category != currentCategory) continue; // Skip items for other category
			
			ShopType shopType = Shop.instance.types[i];
			
			ItemType itemType = Shop.instance.types[i].GetItemType();
			
			string description = string.Empty;
			
			bool hasAccess = true;
			
			// The checks run in order and only the first failing one sets the text; for example, a
			// type that needs a higher level never reports its quest.
			if(shopType.requiredLevel > Player.instance.level)
			{
				description = Language.GetValue("REQUIRED_LEVEL") +" "+ shopType.requiredLevel;
				
				hasAccess = false;
			}
			else if(shopType.requiredQuest != string.Empty && !PlayerQuests.IsQuestCompleted(shopType.requiredQuest))
			{
				description = Language.GetValue("REQUIRED_QUEST");
				
				hasAccess = false;
			}
			else if(shopType.maxCount != 0 && shopType.currentCount >= shopType.maxCount)
			{
				description = Language.GetValue("SHOP_MAX_COUNT",shopType.maxCount.ToString());
				
				hasAccess = false;
			}
			else if(!shopType.GetItemType().CanBeUsed())
			{
				description = Language.GetValue("SHOP_REQUIRED_SCENE_"+shopType.GetItemType().requiredScenes);
				
				hasAccess = false;
			}
			else if(shopType.name == "dragon_food" || shopType.name == "clock")
			{
				// Open types named dragon_food or clock show how many of that item the player
				// already holds.
				description = PlayerItems.GetItem(shopType.name, true).count.ToString();
			}
			
			GuiItemSlotElement.SimpleSlot(this,itemType,description,hasAccess,shopType.count);
			
			x += GuiItemSlotElement.instance.slotWidth;
			// Adds up slot widths and starts a new row once the next slot would pass the window
			// width less 40.
			if(x > wndRect.width - GuiItemSlotElement.instance.slotWidth - 40)
			{
				GUILayout.EndHorizontal();
				GUILayout.BeginHorizontal();
				
				x = 0;
			}
		}

		GUILayout.EndHorizontal();
		
		GUILayout.EndVertical();
		
		GUILayout.FlexibleSpace();
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndScrollView();
		
		GUILayout.EndVertical();
		
		EndWndScroll();
	}
	
	/// <summary>
	/// Hides the shop and drops the new entity at the character. It then locks the entity as the
	/// only target for moving and subscribes confirm and cancel until one of them runs.
	/// </summary>
	public void OnAddEntity(GameObject entity)
	{
		display = false;
		
		entity.transform.position = PlayerCharacter.instance.character.transform.position;
		
		Control.instance.ChangeCurrentTarget(entity);
		Control.enableTargetChange = false;
		ControlMoveTarget.Enable();
		
		GuiActions.ConfirmButtonHandler += OnConfirmButton;
		GuiActions.CancelButtonHandler += OnCancelButton;
		
		GuiActions.Display(true, true);
	}
	
	public void OnConfirmButton()
	{
		Sound.PlaySound("put");
		
		// Only confirming buys the item; the entity's state is then unfrozen so it starts
		// updating.
		PlayerItems.BuyItem(this, Control.currentTarget.name);
		
		if(Control.currentTargetEntity.state)
		{
			Control.currentTargetEntity.state.frozen = false;
			Control.currentTargetEntity.state.UpdateState();
		}
		
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		
		// Both handlers are removed on each path, so the next placement does not fire them twice.
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;
	}
	
	public void OnCancelButton()
	{
		Entities.DestroyEntity(Control.currentTarget,true);
		UpdateEntitiesCount();
		
		Control.enableTargetChange = true;
		Control.instance.ChangeCurrentTarget(null);
		
		GuiActions.ConfirmButtonHandler -= OnConfirmButton;
		GuiActions.CancelButtonHandler -= OnCancelButton;
	}
	
	public void OnPaymentComplete()
	{
		display = false;
		
		StartCoroutine(PlayerCharacter.Action("level_up",1));
	}
}
