using UnityEngine;
using System.Collections;

public class Mailbox : MonoBehaviour
{
	public static Mailbox instance;
	public static EntityState entityState;
	public static bool isNew;

	public void OnClick() { throw new System.NotImplementedException("issue 6"); }
	public static IEnumerator SendMail(GuiQuest quest) { throw new System.NotImplementedException("issue 6"); }
	public static void CheckMails(bool notify) { throw new System.NotImplementedException("issue 6"); }
}
