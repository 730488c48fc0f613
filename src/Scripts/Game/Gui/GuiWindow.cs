/*
 * Base class for the game's GUI windows. It sizes and centres a window within the virtual GUI
 * area, draws it over a full-screen modal backdrop, and handles immediate, delayed and sliding
 * shows. Subclasses call Wnd from OnGUI with their body function, and inside that body call
 * WndTitle first and EndWndScroll or CloseButton last. Start sets wndId and defaultWndRect, so
 * overrides call base.Start.
 */
using System.Collections;
using UnityEngine;

public class GuiWindow : MonoBehaviour
{
	// Window
	public bool display = false;
	public Texture2D wndIcon;
	public bool closeButton;	// Need this to support different close buttons
	public Rect wndRect;		// Unscalled window rect
	public Rect wndMaxRect;		// Maximum window size
	public bool wndMaxCrop = true;	// Resize if maxsize reached
	public bool enableWndScroll;
	public Vector2 wndScroll;
	
	[System.NonSerialized]
	public bool animatedShow;
	
	public bool maximizeWidth;				// Autosize window to screen width
	public bool maximizeHeight;			// Autosize window to screen height
	public bool centerizeX = true;
	public bool centerizeY = true;
	public int verticalShift;				// shifts window by the Y
	public int screenBorder = 20;			// Border for autoresizing

	[System.NonSerialized]
	public Rect defaultWndRect;				// Default window position

	/// <summary>
	/// Handed out from the static counter, which starts at 10000, so each window gets its own
	/// GUILayout.Window id.
	/// </summary>
	[System.NonSerialized]
	public int wndId;
	public static int nextWndId = 10000;
	
	// Triggers OnDisplay() on the first shown frame
	bool displayEvent = true;
	
	protected virtual void Start()
	{
		defaultWndRect = wndRect;
		wndId = nextWndId;
		nextWndId += 1;
	}
	
	/// <summary>
	/// Rebuilds the rect from defaultWndRect each time so repeated resizes don't compound, then
	/// centres, maximizes and crops it.
	/// </summary>
	public void OnResize()
	{
		// Default wndRect
		wndRect = defaultWndRect;
		
		Centerize();
		
		// Resizing
		if(maximizeWidth)
		{
			wndRect.width = GuiScale.width - screenBorder * 2;
			wndRect.x = screenBorder;
		}
		if(maximizeHeight)
		{
			wndRect.height = GuiScale.height - screenBorder * 2;
			wndRect.y = screenBorder;
		}
		
		// Check for resizing with window max size
		if(wndMaxCrop)
		{
			// Capping the width or height re-centres the window; for example, a default width of
			// 900 with a max of 700 in a 1024 area gives width 700 at x 162.
			if(wndRect.width > wndMaxRect.width)
			{
				wndRect.width = wndMaxRect.width;
				Centerize();
			}
			if(wndRect.height > wndMaxRect.height)
			{
				wndRect.height = wndMaxRect.height;
				Centerize();
			}
			
			// Max size check
			if(wndRect.width > GuiScale.width)
			{
				// A window larger than the GUI area itself is pinned to the origin.
				wndRect.width = GuiScale.width;
				wndRect.x = 0;
			}
			if(wndRect.height > GuiScale.height)
			{
				wndRect.height = GuiScale.height;
				wndRect.y = 0;
			}
		}
	}
	
	public void Centerize()
	{
		if(centerizeX) wndRect.x = GuiScale.width/2 - wndRect.width/2;
		if(centerizeY) wndRect.y = GuiScale.height/2 - wndRect.height/2 + verticalShift;
	}
	
	/// <summary>
	/// Waits, resizes, then drops the window in from twice its height above the top at 2000 units
	/// per second, clamped to its laid-out y.
	/// </summary>
	public IEnumerator AnimatedShow(float timer = 0.1f)
	{
		animatedShow = true;
		
		yield return new WaitForSeconds(timer);
		
		OnResize();
		
		display = true;
		
		float y = -wndRect.height*2;
		float targetY = wndRect.y;
		while(y < targetY)
		{
			y += Time.deltaTime*2000;
			if(y > targetY) y = targetY;
			wndRect = new Rect(wndRect.x,y,wndRect.width,wndRect.height);
			yield return new WaitForEndOfFrame();
		}
		
		animatedShow = false;
	}
	
	/// <summary>
	/// Slides down at 5000 units per second until the window is past the bottom, then hides it; the
	/// rect stays off screen until the next OnResize.
	/// </summary>
	public IEnumerator AnimatedHide()
	{
		float y = wndRect.y;
		while(y < GuiScale.height)
		{
			y += Time.deltaTime*5000;
			wndRect = new Rect(wndRect.x,y,wndRect.width,wndRect.height);
			yield return new WaitForEndOfFrame();
		}
		
		display = false;
	}
	
	// Display the window in free time
	public void Display(bool show = true, float delay = 0)
	{
		// Hiding is immediate, while a non-zero delay waits that long and then until CanDisplay
		// allows the window.
		if(!show)
		{
			display = false;
			return;
		}
	
		if(delay == 0) display = true;
		else StartCoroutine(DelayedDisplay(delay));
	}
	
	public IEnumerator DelayedDisplay(float delay=1)
	{
		yield return new WaitForSeconds(delay);
		
		while(!CanDisplay())
		{
			yield return new WaitForEndOfFrame();
		}
		
		display = true;
	}
	
	/// <summary>
	/// Holds back while another window is active, the character is acting, or dropped items are
	/// pending.
	/// </summary>
	public static bool CanDisplay()
	{
		if(Gui.isActive) return false;
		if(PlayerCharacter.instance.currentAction != string.Empty) return false;
		if(GameDrop.droppedItems > 0) return false;
		return true;
	}
	
	public void OnDisplay()
	{
		Sound.PlaySound("window");
		wndScroll = new Vector2(0,0);
	}
	
	public void Wnd(GUI.WindowFunction wndFunction, bool modalClose = true, bool changeSkin = true)
	{
		GuiScale.Scale();
		
		if(!display)
		{
			// Re-arming while hidden makes OnDisplay fire on the first frame of every showing.
			displayEvent = true;
			return;
		}
		
		// Trigger OnDisplay() once
		if(displayEvent)
		{
			OnDisplay();
			displayEvent = false;
		}
		
		if(changeSkin) GUI.skin = Gui.instance.skin;
		
		// The backdrop is drawn first so the window sits above it and catches its own clicks.
		ModalBackground(modalClose);
		wndRect = GUILayout.Window(wndId, wndRect,wndFunction, string.Empty, GUILayout.MaxWidth(GuiScale.width), GUILayout.MaxHeight(GuiScale.height));
	}
	
	public void WndTitle(string languageTitleId)
	{
		if(closeButton)
		{
			// A spacer the width of the close button offsets it so the title stays centred.
			GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace(); // for proper title align
			
			// Balance for close button
			GUILayout.Space(Gui.closeButtonStyle.fixedWidth);
		}
	
		GUILayout.Label(new GUIContent(Language.GetValue(languageTitleId),wndIcon), Gui.wndTitleStyle);
		
		// Set on every frame a titled window draws; CanDisplay and other panels check it.
		Gui.isActive = true;
		
		if(closeButton)
		{
			GUILayout.FlexibleSpace(); // for proper title align
		
			if(GUILayout.Button(string.Empty, Gui.closeButtonStyle))
			{
				HideNow();
			}
		
			GUILayout.EndHorizontal();
		}
	
		// Opens a scroll view that EndWndScroll or CloseButton must close.
		if(enableWndScroll) wndScroll = GUILayout.BeginScrollView(wndScroll);
	}
	
	public void EndWndScroll()
	{
		if(enableWndScroll) GUILayout.EndScrollView();
	}
	
	public void ModalBackground(bool close = false)
	{
		if(GUI.Button(new Rect(0,0,GuiScale.width,GuiScale.height),string.Empty,Gui.modalBackgroundStyle))
		{
			// Check if mouse point our in window rect
			Vector2 mouse = GUIUtility.ScreenToGUIPoint(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
			// The mouse y is flipped to top-down and converted to GUI coordinates. Clicks inside
			// the window rect are ignored, and clicks outside close the window only when close is
			// set.
			if(mouse.x > wndRect.x && mouse.x < wndRect.x+wndRect.width)
			if(mouse.y > wndRect.y && mouse.y < wndRect.y+wndRect.height)
				return;
		
			if(close) display = false;
		}
	}
	
	/// <summary>
	/// Also ends the window scroll, so it goes last in the body.
	/// </summary>
	public void CloseButton(string languageTextId = "OK")
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(Language.GetValue(languageTextId),GUILayout.Width(200),GUILayout.Height(50)))
		{
			HideNow();
		}
		
		GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		EndWndScroll();
	}
	
	public void SmallCloseButton(int rightBorder = 0)
	{
		GUILayout.BeginHorizontal();
		GUILayout.FlexibleSpace();
		
		if(GUILayout.Button(string.Empty, Gui.closeButtonStyle))
		{
			HideNow();
		}
		
		GUILayout.Space(rightBorder);
		
		GUILayout.EndHorizontal();
	}
	
	public void HideNow()
	{
		Sound.PlaySound("click");
		display = false;
	}
}
