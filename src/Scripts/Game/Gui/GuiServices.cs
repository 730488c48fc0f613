/*
 * Draws a column of buttons at the right edge for Facebook, a like prompt and a Chartboost ad.
 * They appear only while the top panel is folded, no window is active and the start scene isn't
 * loaded.
 */
using UnityEngine;

public class GuiServices : MonoBehaviour
{
	public Texture2D facebookIcon;
	public Texture2D likeIcon;
	public Texture2D pocketChangeIcon;
	public Texture2D chartboostIcon;

	public static GuiServices instance;

	void Awake()
	{
		instance = this;
	}
	
	void OnGUI()
	{
		if(!Gui.display) return;
		if(!GuiTopPanel.fold) return;
	
		if(Gui.isActive) return;
		
		if(Scenes.loadedSceneType != null && Scenes.loadedSceneName == "start") return;
			
		GuiScale.Scale();
		
		float left = GuiScale.width - 74;
		float top = 78; // right position for Facebook button
		 
		if(FB.inited)
		{
			if(GUI.Button(new Rect(left, top, 70, 70),facebookIcon,GuiQuestsList.instance.questButtonStyle))
			{
				GuiFacebook.instance.Display();
			}
			// Each button shown pushes the next one down by 64 units, so hidden buttons leave no
			// gap.
			top += 64;	
		}
		
		if(FB.inited && !GameLike.liked && Player.GetLevel() > 3)
		{
			if(GUI.Button(new Rect(left, top, 70, 70),likeIcon,GuiQuestsList.instance.questButtonStyle))
			{
				GameLike.Display();
			}
			top += 64;
		}

		if(Chartboost.loaded && GUI.Button(new Rect(left, top, 70, 70),chartboostIcon,GuiQuestsList.instance.questButtonStyle))
		{
			// Loaded is cleared before the ad is displayed, so the button disappears after one
			// press.
			Chartboost.loaded = false;
			Chartboost.Display();
		}
	}
}
