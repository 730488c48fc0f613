/*
 * Shows the world map as a draggable window with one button per GuiMapButton island. Each button
 * is labelled by its state: current scene, coming soon, completed, level-locked or quest-locked.
 * Clicking another island marks it completed, advances the "dragon" entity's state, broadcasts
 * OnFly with the target scene, and closes the map. Display() opens the map, asks for the player
 * marker to be re-placed, and in the main scene clears the completed flags. The marker is centred
 * over the current scene's button.
 */
using UnityEngine;

[System.Serializable]
public class GuiMapButton
{
	public Texture2D texture;
	public Rect rect;
	public string scene;
	public int requiredLevel;
	public string requiredQuestName;
	/// <summary>
	/// Not saved with the asset; it is looked up from requiredQuestName the first time the button
	/// is drawn and then cached.
	/// </summary>
	[System.NonSerialized]
	public PlayerQuest requiredQuest;
	public bool enabled = true;
	/// <summary>
	/// Set when the player flies to this island from the map, and cleared by ResetIslands whenever
	/// the map is opened in the main scene.
	/// </summary>
	public bool completed;
}

public class GuiMap : GuiWindow
{
	public GUIStyle wndSkin;
	public GUIStyle buttonStyle;
	public GuiMapButton[] buttons;
	public Texture2D playerMarkerTexture;
	private Rect markerRect;
	public static GuiMap instance;
	private bool updateMarker = true;

	private void Awake()
	{
		instance = this;
	}

	public static void Display()
	{
		instance.display = true;
		instance.updateMarker = true;

		// A window dragged past the left edge is pulled back to x 0 when reopened.
		if(instance.wndRect.x < 0)
		{
			instance.wndRect.x = 0;
		}
		ResetIslands();
	}

	private static void ResetIslands()
	{
		if(Scenes.loadedSceneType.name == "main")
        {
			foreach(GuiMapButton button in instance.buttons)
			{
				button.completed = false;
			}
        }
	}

	private void OnGUI()
	{
		if(!display || !CanDisplay())
		{
			return;
		}
		
		// The quest popup takes priority, so the map closes whenever it is showing.
		if(GuiQuests.instance.display)
		{
			display = false;
		}

		GuiScale.Scale();

		ModalBackground(true);
		wndRect = GUI.Window(wndId, wndRect, OnWnd, string.Empty, wndSkin);
	}

	private void OnWnd(int windowID)
	{
		SmallCloseButton(30);
		// The entry enabled state is saved and restored after each button, so a locked island does
		// not grey out the ones after it.
		bool enabled = GUI.enabled;

		foreach(GuiMapButton button in buttons)
		{
			string title = "<size=18>"+Language.GetValue(button.scene)+"</size>";

			// The checks run in this order and the first match wins; for example, a disabled
			// island shows only "coming soon" even if the player's level is also too low. The
			// current scene's button gets no suffix and stays clickable.
			if(Scenes.loadedSceneType.name == button.scene)
			{
				//In current scene
			}
			else if(!button.enabled)
			{
				title += "\n "+Language.GetValue("COMING_SOON");
				GUI.enabled = false;
			}
			else if(button.completed)
			{
				title += "\n "+Language.GetValue("ISLAND_COMPLETED");
			}
			else if(button.requiredLevel > Player.instance.level)
			{
				title += "\n "+Language.GetValue("REQUIRED_LEVEL")+" "+button.requiredLevel;
				GUI.enabled = false;
			}
			else if(button.requiredQuestName != string.Empty)
			{
				bool completed = false;
				// If the quest is not found, the button stays locked and the lookup is tried again
				// on the next frame.
				if(button.requiredQuest == null)
				{
					button.requiredQuest = PlayerQuests.GetPlayerQuest(button.requiredQuestName);
				}
				if(button.requiredQuest != null && button.requiredQuest.completed)
				{
					completed = true;
				}
				if(!completed)
				{
					title += "\n "+Language.GetValue("REQUIRED_QUEST");
					GUI.enabled = false;
				}
			}
			if(GUI.Button(button.rect, new GUIContent(title, button.texture), buttonStyle))
			{
				// Clicking the island the player is already on just closes the map.
				if(Scenes.loadedSceneType.name == button.scene)
				{
					display = false;
				}
                else
				{
					button.completed = true;
					// The flight is handed to the entity named "dragon": its state is advanced and
					// it receives OnFly with the target scene name.
					Entity dragon = Entities.GetEntityByName("dragon");
					dragon.state.NextState();
					dragon.BroadcastMessage("OnFly", button.scene);
					display = false;
				}
			}
			GUI.enabled = enabled;

			if(Scenes.loadedSceneType.name == button.scene)
            {
				if(updateMarker)
				{
					// Centres the marker on the button; for example, a button at x 100 with width
					// 80 and a 32-pixel marker gives x = 100 + 40 − 16 = 124. The position is
					// computed once per Display() call.
					markerRect = new Rect(button.rect.x + button.rect.width/2 - playerMarkerTexture.width/2, button.rect.y + button.rect.height/2 - playerMarkerTexture.height/2, playerMarkerTexture.width, playerMarkerTexture.height);
					updateMarker = false;
				}
				GUI.Label(markerRect, playerMarkerTexture);
			}
		}

		GUI.DragWindow();
	}
}
