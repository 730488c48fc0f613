using UnityEngine;
using System.Collections;

// On the mailbox entity: "empty" until mail quests come, then "mail"
public class Mailbox : MonoBehaviour
{
	public static Mailbox instance;
	public static EntityState entityState;
	public static bool isNew;

	void Awake()
	{
		instance = this;
		entityState = GetComponent<EntityState>();
	}

	public void OnClick()
	{
		if (entityState.currentState.name == "mail") GuiMailbox.instance.Display();
	}

	public static IEnumerator SendMail(GuiQuest quest)
	{
		PlayerQuests.CompleteQuest(quest.playerQuest);
		Sound.PlaySound("success");
		yield return new WaitForSeconds(0.5f);

		foreach (PlayerQuest mail in PlayerQuests.playerQuests) if (mail.questType.isMail && !mail.completed) yield break;
		if (instance != null) entityState.ChangeState("empty");
	}

	// There is mail: the new-mail mark comes with mail not read yet, unless silent
	public static void CheckMails(bool silent)
	{
		if (!silent && PlayerQuests.playerQuests.Exists(mail => mail.questType.isMail && !mail.completed && mail.isNew)) isNew = true;
		if (instance != null && entityState.currentState.name == "empty") entityState.ChangeState("mail");
	}
}
