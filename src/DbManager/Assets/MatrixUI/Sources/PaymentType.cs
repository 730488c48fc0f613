/*
 * Serializable record pairing a count with payment id, product id and price strings, each empty by
 * default.
 */
using UnityEngine;
using System;

[Serializable]
public class PaymentType
{
	public int count;
	
	public string paymentId = string.Empty;
	public string productId = string.Empty;
	public string price = string.Empty;
}
