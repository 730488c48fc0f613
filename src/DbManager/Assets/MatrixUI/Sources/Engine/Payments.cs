using UnityEngine;

public class Payments : MonoBehaviour
{
	public PaymentType[] types;

	public static bool inited = false;
	public static bool wait = false;
	public static CallbackVoid PaymentCompleteEvent;

	public static Payments instance;

	void Awake()
	{
		instance = this;
	}

	public static void Init() { }

	public static PaymentType GetPaymentType(string productId)
	{
		foreach (PaymentType type in instance.types) if (type.productId == productId) return type;
		return null;
	}

	public static void Purchase(string productId) { throw new System.NotImplementedException("issue 5"); }
}
