/*
 * Draws the mailbox window, which lists every mail-type quest in GuiQuests.quests that is not yet
 * completed. Each entry shows the quest's localized title and text, its required items as
 * owned/needed counts, and its rewards. Opening the window clears Mailbox.isNew and the isNew flag
 * of each quest it shows. The Send button stays greyed out while any required item is short.
 * Clicking it starts the Mailbox.SendMail coroutine and closes the window. The window is forced
 * shut whenever a scene other than "main" is loaded.
 */
using UnityEngine;

public class GuiMailbox : GuiWindow
{
	public Texture2D mailIcon;
	public Texture2D mailNewIcon;
	public GUIStyle mailStyle;

	private Vector2 scroll = Vector2.zero;

	public static GuiMailbox instance;

	private void Awake()
	{
		instance = this;
	}

	private void OnGUI()
	{
		// This runs every frame, so in any loaded scene other than "main" the window is closed
		// again before it can draw; with no loaded scene it still draws.
		if (Scenes.loadedScene != null && Scenes.loadedSceneName != "main")
        {
            display = false;
			return;
        }

		Wnd(OnWnd, false, true);
	}

    private void OnWnd(int windowID)
	{
		WndTitle("MAILBOX");

		// Drawing the window counts as reading the mail, so the flag that picks the new-mail icon
		// in the quest list is cleared on every frame the window is open.
		Mailbox.isNew = false;

		GUILayout.BeginVertical();

		scroll = GUILayout.BeginScrollView(scroll, false, true);

		for (int i = 0; i < GuiQuests.quests.Count; i++)
		{
			GuiQuest quest = (GuiQuest)GuiQuests.quests[i];
            // Regular quests and mails that are already sent are skipped, so only pending mail
            // quests appear here.
            if (!quest.playerQuest.questType.isMail || quest.playerQuest.completed)
            {
                continue;
            }
			
			quest.playerQuest.isNew = false;

			GUILayout.BeginVertical(Gui.boxStyle);

			GUILayout.BeginHorizontal();

			GUILayout.BeginVertical();
				GUILayout.FlexibleSpace();
				GUILayout.Label("<b>"+Language.GetValue("QUEST_"+quest.playerQuest.questType.name+"_TITLE")+"</b>"); 
				GUILayout.Label(Language.GetValue("QUEST_"+quest.playerQuest.questType.name));
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			
			GUILayout.EndHorizontal();

			//Required items
			GUILayout.BeginHorizontal();

			GUILayout.Label(quest.playerQuest.questType.icon);

			GUILayout.BeginHorizontal(Gui.boxStyle, GUILayout.ExpandHeight(false));
			GUILayout.FlexibleSpace();
			// enough starts true and is cleared by any item the player has too few of; for
			// example, needing 5 with 3 owned shows a red "3 / 5" and disables Send.
			bool enough = true;
			foreach(ItemPrice itemPrice in quest.playerQuest.questType.requiredItems)
			{
				string title = itemPrice.GetPlayerItem().count.ToString();
				if(itemPrice.count > itemPrice.GetPlayerItem().count)
				{
					title = "<color=#B00000>"+title+"</color>";
					enough = false;
				}

				title += " / "+itemPrice.count;
				
				GuiItemSlotElement.PlayerItem(this, itemPrice.GetItemType(), title, true, itemPrice.GetPlayerItem(), false);
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
			GUILayout.EndHorizontal();

			//Rewards
			
			GUILayout.BeginHorizontal();
			
			GUILayout.Label(Language.GetValue("QUEST_REWARDS"), GuiQuests.instance.rewardStyle);
			
			foreach(ItemPrice itemPrice in quest.playerQuest.questType.rewardItems)
			{
				string title = itemPrice.count.ToString();
				// A reward whose item type is unlocked by this same quest, because its
				// requiredCraftQuest equals the quest name, is labelled as a recipe.
				if(itemPrice.GetItemType().requiredCraftQuest == quest.playerQuest.questType.name)
				{
					title += " ("+Language.GetValue("RECIPE")+")";
				}
				GUILayout.Label(new GUIContent(title, itemPrice.GetItemType().icon), GuiQuests.instance.rewardStyle);
			}

			GUILayout.FlexibleSpace();

			if(!enough)
			{
				// The greyed state is reset at the end of each entry, so one short quest does not
				// disable the next quest's button.
				GUI.enabled = false;
			}
			if(GUILayout.Button(new GUIContent(Language.GetValue("SEND_MAIL"), Gui.instance.agreeButtonTexture)))
			{
				// The send runs as a coroutine on this component while the window closes at once.
				StartCoroutine(Mailbox.SendMail(quest));
				display = false;
			}
			GUILayout.EndHorizontal();

			GUILayout.EndVertical();

			GUI.enabled = true;
		}

		GUILayout.FlexibleSpace();

		GUILayout.EndScrollView();
        
		GUILayout.EndVertical();

        EndWndScroll();
	}
}
