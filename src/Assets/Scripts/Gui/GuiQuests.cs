/*
 * Keeps the static quests list of GuiQuest wrappers in step with PlayerQuests.playerQuests, and
 * shows one quest at a time in a popup window. Every quest-update or quest-complete event
 * refreshes each wrapper's title, text, icon and flags. It then picks at most one quest to pop up
 * and asks the mailbox to check mail if any mail quest is still pending. The popup is queued
 * through YieldDisplay, which waits until no quest window is open and CanDisplay allows it, and
 * then calls Display. The popup's button either completes the quest or marks it as read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiQuests : GuiWindow
{
	public Texture2D questIcon;
	public Texture2D newQuestIcon;
	public Texture2D completedQuestIcon;
	public GUIStyle rewardStyle;
	public static ArrayList quests;

	public static GuiQuest currentQuest;
	
	public static GuiQuests instance;

	private void Awake()
	{
		instance = this;
		quests = new ArrayList();
		// The update event's handler takes no argument, so it is wrapped in a lambda; the quest
		// name passed by the complete event is not used.
		PlayerQuests.QuestsUpdateEvent += () => OnQuestUpdate();
		PlayerQuests.QuestCompleteEvent += OnQuestUpdate;
	}

	private void OnQuestUpdate(string questName = "")
	{
		GuiQuest displayQuest = null;

		bool newMails = false;

		foreach(PlayerQuest playerQuest in PlayerQuests.playerQuests)
		{
			GuiQuest quest = null;
			// Wrappers are matched by quest type name and reused, so the list order and the object
			// identity that currentQuest comparisons rely on survive updates; if several match,
			// the last one is taken.
			foreach(GuiQuest _quest in quests)
			{
				if(_quest.playerQuest.questType.name == playerQuest.questType.name)
				{
					quest = _quest;
				}
			}

			if(quest == null)
			{
				quest = new GuiQuest();
				quests.Add(quest);
			}

			quest.playerQuest = playerQuest;

			quest.title = Language.GetValue("QUEST_"+playerQuest.questType.name+"_TITLE");
			quest.text = Language.GetValue("QUEST_"+playerQuest.questType.name);
			quest.canBeCompleted = playerQuest.CanBeCompleted();

			// isEmpty is only ever set true here and never cleared.
			if(quest.playerQuest.questType.rewardItems.Length == 0)
			{
				quest.isEmpty = true;
			}

			// Icon precedence: the quest type's own icon, then the new icon, then the completable
			// icon, then the default one.
			if(quest.playerQuest.questType.icon != null)
			{
				quest.icon = quest.playerQuest.questType.icon;
			}
			else if(quest.playerQuest.isNew)
			{
				quest.icon = newQuestIcon;
			}
			else if(quest.canBeCompleted)
			{
				quest.icon = completedQuestIcon;
			}
			else
			{
				quest.icon = questIcon;
			}

			// Only the first unfinished, displayable, non-mail quest that is new or completable,
			// in playerQuests order, is chosen for the popup.
			if(!quest.playerQuest.completed && !quest.playerQuest.questType.isMail && quest.playerQuest.questType.display && displayQuest == null)
			{
				if(quest.canBeCompleted || quest.playerQuest.isNew)
				{
					displayQuest = quest;
				}
			}

			if(!quest.playerQuest.completed && quest.playerQuest.questType.isMail)
			{
				newMails = true;
			}
		}

		if(newMails)
		{
			Mailbox.CheckMails(false);
		}

		if(instance != null && displayQuest != null)
		{
			StartCoroutine(YieldDisplay(displayQuest));
		}
	}

	public IEnumerator YieldDisplay(GuiQuest displayQuest)
	{
		// The delay depends on whether the window was open when the coroutine started: 0.1 if it
		// was, otherwise 1.0. The loop then waits frame by frame until the window is closed and
		// display is allowed.
		float delay = 1.0f;
		if(display)
		{
			delay = 0.1f;
		}
		while(display || !CanDisplay())
		{
			yield return new WaitForEndOfFrame();
		}
		// A quest completed during the wait is not shown.
		if(!displayQuest.playerQuest.completed)
		{
			Display(displayQuest, delay);
		}
	}

	public void Display(GuiQuest quest, float delay)
	{
		// Asking again for the quest already being shown while animatedShow is set does nothing.
		if(currentQuest == quest && animatedShow)
		{
			return;
		}
		
		currentQuest = quest;

		if(currentQuest != null)
		{
			wndIcon = currentQuest.icon;
			wndRect.height = 400;

			OnResize();
			// A delay of 1.0 from a freshly closed window uses AnimatedShow(0.1); delays of 0.1 or
			// the 0 used by quest-list clicks go through DelayedDisplay.
			if(delay > 0.1f)
			{
				StartCoroutine(AnimatedShow(0.1f));
			}
			else
			{
				StartCoroutine(DelayedDisplay(delay));
			}
		}
	}

	private void OnGUI()
	{
		Wnd(OnWnd, false, true);
	}

	private void OnWnd(int windowID)
	{
		WndTitle(currentQuest.title);

		GUILayout.BeginVertical();

		// A completable quest that has rewards shows the generic "completed" text instead of its
		// description.
		if(currentQuest.canBeCompleted && !currentQuest.isEmpty)
		{
			GUILayout.Label(Language.GetValue("QUEST_COMPLETED"));
		}
		else
		{
			GUILayout.Label(currentQuest.text);
		}

		//picture

		if(currentQuest.playerQuest.questType.picture != null)
		{
			GUILayout.FlexibleSpace();
			GUILayout.Label(currentQuest.playerQuest.questType.picture);
			GUILayout.FlexibleSpace();
		}

		if(!currentQuest.isEmpty)
		{
			GUILayout.BeginHorizontal();

			GUILayout.FlexibleSpace();
			GUILayout.Label(Language.GetValue("QUEST_REWARDS"), rewardStyle);
			
			foreach(ItemPrice itemPrice in currentQuest.playerQuest.questType.rewardItems)
			{
				GUILayout.Label(new GUIContent(itemPrice.count.ToString(), itemPrice.GetItemType().icon), rewardStyle);
			}
			GUILayout.FlexibleSpace();

			GUILayout.EndHorizontal();
		}

		GUILayout.FlexibleSpace();
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		if(currentQuest.canBeCompleted)
		{
			string okTitle = Language.GetValue("COMPLETE");
			// A completable quest with no rewards is labelled OK, but clicking it still completes
			// the quest.
			if(currentQuest.isEmpty)
			{
				okTitle = Language.GetValue("OK");
			}
			if(GUILayout.Button(new GUIContent(okTitle, Gui.instance.agreeButtonTexture), GUILayout.Width(200), GUILayout.Height(50)))
			{
				PlayerQuests.CompleteQuest(currentQuest.playerQuest);
				StartCoroutine(AnimatedHide());
				Sound.PlaySound("success");
			}
		}
		else
		{
			if(GUILayout.Button(Language.GetValue("OK"), GUILayout.Width(200), GUILayout.Height(50)))
			{
				// Dismissing an unfinished quest marks it as read; only the generic new icon is
				// swapped back, so a quest type's own icon is kept.
				currentQuest.playerQuest.isNew = false;
				if(currentQuest.icon == newQuestIcon)
				{
					currentQuest.icon = questIcon;
				}
				StartCoroutine(AnimatedHide());
				Sound.PlaySound("click");
			}
		}
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();


		GUILayout.EndVertical();

		EndWndScroll();
	}
}
