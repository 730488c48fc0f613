/*
 * A Unity component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class GuiPayments : MonoBehaviour
{
	private void Start()
	{

	}

	private void Update()
	{

	}
}
