/*
 * Shows a paged book of story quests. UpdateStoriesList runs when the game loads and when quests
 * update or complete; it collects the player's quests whose type name contains "BOOK_". OnWnd
 * draws the current page's picture, title and text with previous and next buttons. Display opens
 * the window, pulls a negative position back to zero and clears isNew.
 */
using UnityEngine;
using System.Collections;

public class GuiBook: GuiWindow {
	public GUIStyle wndSkin;
	public GUIStyle storyPictureStyle;
	public GUIStyle questTitleStyle;
	public GUIStyle questTextStyle;
	public GUIStyle switchButtonStyle;
    public static GuiBook instance;
    public static bool isNew = false;

    ArrayList storiesList;
    int currentStoryId = 0;
    PlayerQuest currentStory;
	
	void Awake() {
        instance = this;
        // The lambdas fit the parameterless events to UpdateStoriesList's optional parameter.
        // QuestCompleteEvent passes its argument straight through.
        Game.GameLoadedEvent += () => UpdateStoriesList();
        PlayerQuests.QuestsUpdateEvent += () => UpdateStoriesList();
        PlayerQuests.QuestCompleteEvent += UpdateStoriesList;
	}
	
    void UpdateStoriesList(string questName = "")
    {
        int oldCount = 0;
        if (storiesList == null)
            storiesList = new ArrayList();
        else
        {
            oldCount = storiesList.Count;
            storiesList.Clear();
        }
        foreach (QuestType q in Quests.instance.types)
        {
            if (q.name.Contains("BOOK_"))
            {
                PlayerQuest pq = PlayerQuests.GetPlayerQuest(q.name);
                if (pq != null)
                {
                    storiesList.Add(pq);

                    // A newly found page sets isNew and is marked completed, so each page raises
                    // the flag only once.
                    if (!pq.completed)
                    {
                        isNew = true;
                        pq.completed = true;
                    }
                }
            }
        }

        // If the list grew, the book jumps to the newest page; otherwise it keeps the current page
        // while it is still in range. With an empty list neither branch runs and currentStory
        // keeps its previous value.
        if (oldCount < storiesList.Count)
            ChangeCurrentStory(storiesList.Count - 1);
        else if (currentStoryId < storiesList.Count)
            ChangeCurrentStory(currentStoryId);
    }


    void ChangeCurrentStory(int id)
    {
        currentStoryId = id;
        currentStory = storiesList[currentStoryId] as PlayerQuest;
    }

    public static void Display()
    {
        instance.display = true;
        if (instance.wndRect.x < 0)
            instance.wndRect.x = 0;
        if (instance.wndRect.y < 0)
            instance.wndRect.y = 0;

        isNew = false;
    }


	void OnGUI() {
		if(!display || !GuiWindow.CanDisplay())
            return;

        // Opening the quests window closes the book.
        if (GuiQuests.instance.display)
        {
            display = false;
        }

		GuiScale.Scale();
        wndRect = GUI.Window(wndId, wndRect, OnWnd, string.Empty, wndSkin);
	}
    
    void OnWnd(int windowID) {
        SmallCloseButton(80);
        GUILayout.BeginHorizontal();
        GUILayout.Space(60);
        GUILayout.Label(currentStory.questType.picture, storyPictureStyle, GUILayout.Width(wndRect.width / 2 - 70), GUILayout.MaxHeight(wndRect.height - 180));
        GUILayout.Space(20);
        GUILayout.BeginVertical();
        GUILayout.Label(Language.GetValue("QUEST_" + currentStory.questType.name + "_TITLE"), questTitleStyle);
        GUILayout.Space(10);
        GUILayout.Label(Language.GetValue("QUEST_" + currentStory.questType.name), questTextStyle);
        GUILayout.FlexibleSpace();
        GUILayout.BeginHorizontal();

        if (currentStoryId > 0 && GUILayout.Button(Language.GetValue("BOOK_PREVIOUS_PAGE"), switchButtonStyle))
            ChangeCurrentStory(currentStoryId - 1);

        GUILayout.FlexibleSpace();

        // Next appears only when the current page is not the last one.
        if (currentStoryId < storiesList.Count - 1 && GUILayout.Button(Language.GetValue("BOOK_NEXT_PAGE"), switchButtonStyle))
            ChangeCurrentStory(currentStoryId + 1);

        GUILayout.EndHorizontal();
        GUILayout.Space(100);
        GUILayout.EndVertical();
        GUILayout.Space(80);
        GUILayout.EndHorizontal();

        GUI.DragWindow();
    }
}
