/*
 * Redeemable promo codes, each granting an item reward once, with redemption stored in
 * PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class PromoType {
	public string name;
	public string code;
	public ItemPrice reward;
	public bool used = false;
}

public class GamePromo : MonoBehaviour {

	public PromoType[] promoTypes;

	public static GamePromo instance;
	private void Awake()
	{
		instance = this;

		// Get keys
		foreach (PromoType type in instance.promoTypes) {
			// Restores the used flag from "PROMO_" plus the code, so a redeemed code stays
			// redeemed across sessions.
			if (PlayerPrefs.HasKey("PROMO_" + type.code)) type.used = true;
		}
	}

	public static bool CheckCode(string code) {
		PromoType type = GetPromoType(code);
		if (type != null && type.used == false) return true;

		return false;
	}

	public static PromoType GetPromoType(string code) {
		// Input is trimmed and upper-cased, so configured codes must be upper-case to match; " abc
		// " looks up "ABC".
		code = code.Trim().ToUpper();

		foreach (PromoType type in instance.promoTypes) if (type.code == code) return type;
		
		return null;
	}

	public static void Use(string code)
	{
		// Redemption is refused when the code is unknown or already used.
		if (!CheckCode(code)) return;
		PromoType type = GetPromoType(code);

		type.used = true;
		PlayerPrefs.SetInt("PROMO_" + type.code, 1);
		PlayerItems.AddItem(type.reward.GetItemType().name, type.reward.count);
	}
}
