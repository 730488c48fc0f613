/*
 * Static helpers on a shared instance draw item slots. DrawSlot opens a vertical group with the
 * name and icon. PlayerItem or SimpleSlot then adds a usage bar or bottom label and an optional
 * buy or unpack button, and closes the group. BuyButton sends items whose name contains "crystals"
 * through Payments. Other items go through the in-game price, level and quest checks, with
 * entities bought via PlayerEntities and plain items via PlayerItems.
 */
using UnityEngine;

public class GuiItemSlotElement : MonoBehaviour {

	public	GUIStyle	backgroundStyle;
	public	GUIStyle	topLabelStyle;
	public	GUIStyle	imageStyle;
	public	GUIStyle	bottomLabelStyle;
	public	GUIStyle	usageBackgroundStyle;
	public	GUIStyle	usageProgressStyle;
	public	GUIStyle	usageProgressNotEnoughStyle;
	public	GUIStyle	buyButtonStyle;

	public	int slotWidth = 100;

	public static GuiItemSlotElement instance;

	//-------------------------------------------------------------------------------
	void Awake() {
		instance = this;
		// The full slot width includes horizontal padding: fixedWidth 90 with 5 px padding on each
		// side gives 100. GuiInventory uses this value for row wrapping.
		slotWidth = (int)backgroundStyle.fixedWidth + backgroundStyle.padding.left + backgroundStyle.padding.right;
	}

	//-------------------------------------------------------------------------------
	public static void PlayerItem(MonoBehaviour sender, ItemType itemType, string bottomText, bool buy, PlayerItem playerItem, bool unpack = false) {
		DrawSlot(sender, itemType);
		// The bar width is the remaining usage fraction of the background's fixed width. With
		// maxUsage 10, usage 4 and fixedWidth 80, it is 6 / 10 * 80 = 48.
		if(itemType.maxUsage != 0 && bottomText == string.Empty) {
			GUILayout.BeginHorizontal(instance.usageBackgroundStyle);
			float width = itemType.maxUsage - playerItem.usage;
			width = width / itemType.maxUsage * instance.usageBackgroundStyle.fixedWidth;
			if(buy) {
				GUILayout.Label(playerItem.count.ToString(), instance.usageProgressNotEnoughStyle, GUILayout.Width(width));
			}
			else
			{
				GUILayout.Label(playerItem.count.ToString(), instance.usageProgressStyle, GUILayout.Width(width));
			}
			GUILayout.EndHorizontal();
		}
		if(bottomText != string.Empty) {
			GUILayout.Label(new GUIContent(bottomText, itemType.helpIcon), instance.bottomLabelStyle);
		}
		if(buy) {
			BuyButton(sender, itemType);
		}
		else if(unpack) {
			UnpackButton(sender, itemType);
		}
		GUILayout.EndVertical();
	}

	//-------------------------------------------------------------------------------
	public static void SimpleSlot(MonoBehaviour sender, ItemType itemType, string bottomText, bool buy = true, int itemsCount = 1) {
		DrawSlot(sender, itemType);
		GUILayout.Label(bottomText, instance.bottomLabelStyle);
		if(buy) {
			BuyButton(sender, itemType, itemsCount);
		}
		GUILayout.EndVertical();
	}

	//-------------------------------------------------------------------------------
	public static void DrawSlot(MonoBehaviour sender, ItemType itemType) {
		GUILayout.BeginVertical(instance.backgroundStyle, GUILayout.MaxHeight(instance.backgroundStyle.fixedHeight));
		GUILayout.Label(Language.GetValue(itemType.name), instance.topLabelStyle);
		GUILayout.Label(itemType.icon, instance.imageStyle);
	}

	//-------------------------------------------------------------------------------
	private static void BuyButton(MonoBehaviour sender, ItemType itemType, int itemsCount = 1) {
		// it's crystals
		if(itemType.name.Contains("crystals")) {
			// payments not inited
			if(!Payments.inited) {
				GUILayout.Label(Language.GetValue("PAYMENTS_LOADING"), instance.bottomLabelStyle);
				return;
			}
			// payments wait
			if(Payments.wait) {
				GUILayout.Label(Language.GetValue("PAYMENTS_WAIT"), instance.bottomLabelStyle);
				return;
			}
			// payments is ready
			PaymentType paymentType = itemType.shopType.GetPaymentType();
			if(paymentType != null) {
				// not loaded prices
				string priceText = paymentType.price;
				if(priceText != string.Empty) {
					// buy on item confirm
					if(GUILayout.Button(priceText, instance.buyButtonStyle)) {
						// The label shows the payment type's price text, while the purchase is
						// made with the shop type's priceValue.
						Payments.Purchase(itemType.shopType.priceValue);
					}
				}
				else {
					if(GUILayout.Button(Language.GetValue("BUY"), instance.buyButtonStyle)) {
						// Without a loaded price, pressing BUY only sets Payments.wait, which
						// switches crystal slots to the wait label on the next draw.
						Payments.wait = true;
					}
				}
			}
		}
		// its withot crystals
		else {
			// GUI.enabled is saved here and restored on every exit path, so greying out this
			// button doesn't disable the controls drawn after it.
			bool oldEnabled = GUI.enabled;
			// No button is drawn when the item has no price or the player's level is below
			// requiredBuyLevel. Only the first price entry is checked and shown.
			if(itemType.price.Length > 0 && itemType.requiredBuyLevel <= Player.instance.level) {
				if(!itemType.price[0].IsEnough() || !itemType.CanBeUsed()) {
					// Unaffordable or unusable items still get a button, but it is greyed out.
					GUI.enabled = false;
				}
				// need quest?
				if(itemType.requiredBuyQuest != string.Empty) {
					PlayerQuest quest = PlayerQuests.GetPlayerQuest(itemType.requiredBuyQuest);
					// quest not completed - hide button
					if(quest == null || !quest.completed) {
						GUI.enabled = oldEnabled;
						return;
					}
				}
				// else show buy button
				if(GUILayout.Button(itemType.price[0].GetContent(), instance.buyButtonStyle)) {
					if(itemType.entityType != null) {
						PlayerEntities.AddEntity(sender, itemType.name, true);
					}
					else {
						PlayerItems.BuyItem(sender, itemType.name, itemsCount);
					}
				}
				GUI.enabled = oldEnabled;
			}
		}
	}

	//-------------------------------------------------------------------------------
	private static void UnpackButton(MonoBehaviour sender, ItemType itemType) {
		// Only entity item types marked unpackable get the button. It is greyed out outside a
		// player-location scene or when the item can't be used.
		if(itemType.entityType == null) {
			return;
		}
		if(itemType.entityType != null && !itemType.entityType.unpackable) {
			return;
		}
		bool oldEnabled = GUI.enabled;
		if(Scenes.loadedSceneType == null || !Scenes.loadedSceneType.playerLocation) {
			GUI.enabled = false;
		}
		if(!itemType.CanBeUsed()) {
			GUI.enabled = false;
		}
		if(GUILayout.Button(Language.GetValue("UNPACK"), instance.buyButtonStyle)) {
			PlayerEntities.AddEntity(sender, itemType.name, true);
		}
		GUI.enabled = oldEnabled;
	}
}
