/*
 * Draws the folding top-right panel of save, sound, music and quit buttons, plus a home or island
 * button in scenes that allow one. The static fold flag, which GuiServices also reads, decides
 * whether the panel is tucked above the screen with only its toggle showing or slid into view.
 */
using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class GuiTopButton
{
	public string name;
	public Texture2D icon;
	public Texture2D onIcon;
	public Texture2D offIcon;
}

public class GuiTopPanel : MonoBehaviour
{
	public Rect panelRect;
	public Rect homePanelRect;
	
	public GUIStyle panelStyle;
	public GUIStyle buttonStyle;
	public GUIStyle visibleButton;
	
	public GuiTopButton[] buttons;
	
	public Texture2D homeButtonTexture;
	public Texture2D islandButtonTexture;
	
	public static bool fold = true;
	
	// ----
	
	public static GuiTopPanel instance;
	
	void Awake()
	{
		instance = this;
	}
	
	void OnResize()
	{
		panelRect = new Rect(GuiScale.width-panelRect.width-5,0,panelRect.width,panelRect.height);
		// When folded, the panel sits above the screen with only the toggle's height showing: a
		// height of 300 and a toggle of 40 give y -260.
		if(fold) panelRect.y -= panelRect.height - visibleButton.fixedHeight;
		
		homePanelRect = new Rect(GuiScale.width-((panelRect.width-5)*2.0f),-(panelRect.height/2.0f)+82,panelRect.width,(panelRect.height/2.0f));
	}
	
	void OnHomeButtonDialog(bool answer)
	{
		if(answer)
		{
			string homeSceneName = "main";
			// A scene with a homeScene counts as an island and returns to that scene; otherwise
			// the target is main.
			if(Scenes.loadedSceneType != null && Scenes.loadedSceneType.homeScene != string.Empty)
				homeSceneName = Scenes.loadedSceneType.homeScene;
		
			Console.Exec("ChangeScene "+homeSceneName);
		}
	}
	
	void OnGUI()
	{
		if(!Gui.display) return;
		
		GuiScale.Scale();
		
		// Home|Island Button
		if(Scenes.loadedSceneType != null && Scenes.loadedSceneType.homeButton)
		{
			GUILayout.BeginArea(homePanelRect,panelStyle);
			GUILayout.BeginVertical();
			GUILayout.FlexibleSpace();
			// On Island
			if(Scenes.loadedSceneType.homeScene != string.Empty)
			{
				if(GUILayout.Button(islandButtonTexture,buttonStyle))
				{
					GuiDialog.YesNoDialog("DIALOG_GOISLAND_TITLE","DIALOG_GOISLAND",islandButtonTexture,OnHomeButtonDialog);
				}
			}else{
			// On Home
				if(GUILayout.Button(homeButtonTexture,buttonStyle))
				{
					GuiDialog.YesNoDialog("DIALOG_GOHOME_TITLE","DIALOG_GOHOME",homeButtonTexture,OnHomeButtonDialog);
				}
			}
			GUILayout.EndVertical();
			GUILayout.EndArea();
		}
		
		// Top Panel
		GUILayout.BeginArea(panelRect,panelStyle);
		
		if(!fold)
		{
			bool enabled = GUI.enabled;
			foreach(GuiTopButton button in buttons)
			{
				if(button.name == "save")
				{
					// Save is disabled when there is no scene, when the scene forbids saving, or
					// while autosave disallows it.
					if(Scenes.loadedSceneType == null || !Scenes.loadedSceneType.allowSave || !GameAutosave.allowSaveNow) GUI.enabled = false;
				}else if(button.name == "sound")
				{
					// The sound and music icons are swapped each frame to match their current
					// state, and music is disabled while all sound is off.
					if(Sound.soundEnabled) button.icon = button.onIcon;
					else button.icon = button.offIcon;
				}else if(button.name == "music")
				{
					if(!Sound.soundEnabled) GUI.enabled = false;
					if(Sound.musicEnabled) button.icon = button.onIcon;
					else button.icon = button.offIcon;
				}
			
				if(GUILayout.Button(button.icon,buttonStyle))
				{
					if(button.name == "save")
					{
						GameAutosave.SaveNow();
					}else if(button.name == "sound")
					{
						Sound.soundEnabled = !Sound.soundEnabled;
						Sound.Setup();
					}else if(button.name == "music")
					{
						Sound.musicEnabled = !Sound.musicEnabled;
						Sound.Setup();
					}else if(button.name == "quit")
					{
						GameQuit.Dialog();
					}
					
					// Any panel button folds the panel after its action runs.
					Fold();
				}
				GUI.enabled = enabled;
			}
		}
		
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(string.Empty,visibleButton))
		{
			Fold(!fold);
		}
		GUILayout.EndArea();
		
		
		
	}
	
	/// <summary>
	/// Folding snaps the panel back to its hidden position through OnResize; unfolding slides it
	/// down into view.
	/// </summary>
	void Fold(bool enable = true)
	{
		fold = enable;
		
		if(fold) OnResize();
		else StartCoroutine(SlideUp());
	}
	
	IEnumerator SlideUp()
	{
		// Moves down 1000 units per second until y reaches 0, then pins it there.
		while(panelRect.y < 0)
		{
			panelRect.y += Time.deltaTime*1000;
			yield return new WaitForEndOfFrame();
		}
		
		panelRect.y = 0;
	}
}
