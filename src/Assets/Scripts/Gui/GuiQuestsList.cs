/*
 * Draws a column of buttons at the left edge: the mailbox button when the mailbox is active, the
 * book button, and one button per unfinished, displayable, non-mail quest from GuiQuests.quests.
 * The column sits in a scroll view, with its own up and down buttons that step by one icon height.
 * The list is hidden while the quest popup is open or another GUI is active. Its height is
 * recalculated on resize and quest-update events. Clicking a quest opens it in the GuiQuests
 * popup.
 */
using UnityEngine;
using System.Collections;

public class GuiQuestsList : MonoBehaviour
{
	public Texture2D upIcon;
	public Texture2D downIcon;
	public Texture2D lineIcon;

	public Texture2D bookIcon;
	public Texture2D bookClosedIcon;

	public GUIStyle questButtonStyle;
	public GUIStyle questNewButtonStyle;
	public GUIStyle questCompletButtonStyle;
	public GUIStyle scrollButtonStyle;
	public GUISkin skin;
	public GUIStyle scrollStyle;

	/// <summary>
	/// yPos is the top of the column and iconSize the height step per button, both in scaled GUI
	/// pixels.
	/// </summary>
	int yPos = 78;
	int iconSize = 64;
	private float height;
	
	public static GuiQuestsList instance;

	private void Awake()
	{
		instance = this;
		Gui.ResizeEvent += OnQuestsListResize;
		PlayerQuests.QuestsUpdateEvent += OnQuestsListResize;

		// This is a starting height used until the first resize or quest-update event recalculates
		// it.
		height = GuiScale.height - 100;
	}

	private void OnGUI()
	{
		//no list while quest
		if(GuiQuests.instance.display)
			return;

		//no list w gui
		if(Gui.isActive && !GuiQuests.instance.display)
			return;

		GuiScale.Scale();

		if(Gui.display)
		{
			QuestsList();
		}
	}

	Vector2 scroll = new Vector2();

	private void QuestsList()
	{
		GUI.skin = skin;

		ArrayList questsList = GuiQuests.quests;
		if(questsList == null)
			return;

		GUILayout.BeginArea(new Rect(10, yPos, 100, height));

		// end adds up one icon height per drawn button; the down button appears only when this
		// total exceeds the visible height.
		int end = 0;
		
		
		// The up button appears only when scrolled down at least one icon, and a step landing
		// within one icon of the top snaps to 0; for example, 128 goes straight to 0, while 192
		// goes to 128.
		if(scroll.y >= iconSize)
		{
			if(GUILayout.Button(upIcon, scrollButtonStyle)) 
			{
				scroll.y -= iconSize;
				if(scroll.y <= iconSize)
				{
					scroll.y = 0;
				}
			}
			end += iconSize;
		}
		
		scroll = GUILayout.BeginScrollView(scroll);



		if(MailboxButton())
		{
			end += iconSize;
		}

		Texture2D bookIcon2 = bookIcon;
		if(GuiBook.isNew)
        {
			bookIcon2 = bookClosedIcon;
        }
		if(GUILayout.Button(bookIcon2, questButtonStyle))
		{
			GuiBook.Display();
		}

		for(int i=0; i<questsList.Count; i++)
		{
			if(i > questsList.Count)
			{
				break;
			}
			GuiQuest quest = (GuiQuest)questsList[i];
			if(quest == null)
			{
				break;
			}
            
            if(quest.playerQuest.completed)
            {
                continue;
            }

            if(quest.playerQuest.questType.isMail)
            {
                continue;
            }

            if(!quest.playerQuest.questType.display)
            {
                continue;
            }

			if(GUILayout.Button(quest.icon, questButtonStyle))
			{

				// Clicking the quest that is already shown does nothing; any other click opens the
				// quest immediately with a delay of 0.
				if(GuiQuests.instance.display && GuiQuests.currentQuest != quest)
				{
					GuiQuests.instance.Display(quest, 0.0f);
				}
				else if(!GuiQuests.instance.display)
				{
					GuiQuests.instance.Display(quest, 0.0f);
				}
			}

			end += iconSize;
		}

		GUILayout.EndScrollView();
		
		//Scroll Down Button
		if(end > height && GUILayout.Button(downIcon, scrollButtonStyle))
		{
			scroll.y += iconSize;
			// The down step mirrors the up snapping: from 0 it goes to 64 and then is pushed on to
			// 128.
			if(scroll.y == iconSize)
			{
				scroll.y += iconSize;
			}
		}
        
		GUILayout.EndArea();
	}

    private void OnQuestsListResize()
	{
		if(GuiQuests.quests == null)
		{
			return;
		}

		// Fits a whole number of icons below yPos; for example, a scaled height of 768 gives (768
		// − 78) / 64 = 10 icons, so the height is 640 − 50 = 590.
		int num = ((int)GuiScale.height - yPos) / iconSize;
		height = iconSize*num;
		height -= 50;
	}

	private bool MailboxButton()
	{
		Texture2D icon = GuiMailbox.instance.mailIcon;
        if (Mailbox.isNew)
        {
            icon = GuiMailbox.instance.mailNewIcon;
        }

		// The button is drawn only while the Mailbox instance exists and its state is neither
		// "empty" nor "repair". The method returns whether it drew the button, so the caller
		// counts its height.
		if(Mailbox.instance != null && Mailbox.entityState.currentState.name != "empty" && Mailbox.entityState.currentState.name != "repair")
		{
			if(GUILayout.Button(icon, questButtonStyle))
			{
				Mailbox.instance.OnClick();
			}
			return true;
		}
		return false;
	}
}
