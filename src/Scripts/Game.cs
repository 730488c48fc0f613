using UnityEngine;
using System.Collections;

public class Game : MonoBehaviour
{
    public static bool loaded = false;
    public static CallbackVoid StartChangeSceneEvent;
    public static CallbackVoid ChangeSceneEvent;
    public static CallbackVoid GameLoadedEvent;

    public string defaultProfileName = "player";
    public string profileName = "player";
    [System.NonSerialized]
    public bool firstGame = true;

    private bool firstLoad = true;    
    private bool servicesLoaded = false;

    public static Game instance = null;
    private void Start()
    {
        // Set this Game instance
        instance = this;

        // Only the editor keeps the inspector's profileName; builds always load the default
        // profile.
        if (!Application.isEditor) {
            profileName = defaultProfileName;
        }

        // Start the Game
        StartCoroutine(StartGame());

        // Sleep off
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public IEnumerator StartGame() {
		
        // Load Mage controller
        yield return StartCoroutine(Mage.Init());
		
		// Load profile
		firstGame = !Profile.Load(profileName);
		
        // Player Unserilize
		Player.Unserialize();
		
        // End Of Frame
        yield return new WaitForEndOfFrame();

        // Load Items
        PlayerItems.Unserialize();
       
		// Player Character
        PlayerCharacter.Load();
		
		// Start Scene
		if (firstGame) {
			// No saved profile means a first game, which opens in the start scene instead of main.
			yield return StartCoroutine(ChangeScene("start", "SpawnPoint"));
		} else {
			yield return StartCoroutine(ChangeScene("main", "SpawnPoint"));
		}

		// Load Quests
        PlayerQuests.Unserialize();

        // Show Game
		GuiChangeScreen.Hide();
        yield return new WaitForSeconds(0.3f);
		Gui.Display(true);
		
		// Control
        Control.Enable();
        
		// Init Payments
		Payments.Init();
		
		// Set game status
		loaded = true;

		// Game loaded event
		if (GameLoadedEvent != null) GameLoadedEvent();
    }

    /// <summary>
    /// On the first call, from StartGame, there is no 0.4 s pause, no quest check, and control
    /// stays off, so StartGame finishes those itself. UpdatePathGrid is unsubscribed while loading
    /// and subscribed once afterwards, so it is never added twice.
    /// </summary>
    public IEnumerator ChangeScene(string sceneName = "main", string spawnPoint = "SpawnPoint") {

		// Change Scene event
		if (StartChangeSceneEvent != null) StartChangeSceneEvent();

        // Control Off
        Control.Disable();
        Gui.display = false;

        // Gui Loading Screen
		Texture2D sceneIcon = null;
		SceneType sceneType = Scenes.GetSceneType(sceneName);
		// A scene without a type still gets a loading screen, just without an icon.
		if (sceneType != null) sceneIcon = sceneType.icon;
		GuiChangeScreen.Show(sceneIcon);
        if (!firstLoad) yield return new WaitForSeconds(0.4f);

        // Clear event
        Entities.OnEntitiesUpdateEvent -= UpdatePathGrid;

        // Load main scene & wait
        yield return instance.StartCoroutine(Scenes.LoadScene(sceneName));

        // Init dungeon
        if (Scenes.loadedSceneName == "dungeon") {
             // Dungeons are generated after the scene loads, and the path grid below is rebuilt
             // only after this 0.1 s pause.
             DungeonGenerator.Init();
             yield return new WaitForSeconds(0.1f);
        }
		
		// Update path grid
		UpdatePathGrid();
		
		// Add event
		Entities.OnEntitiesUpdateEvent += UpdatePathGrid;
		
        // Character init
        PlayerCharacter.SetToSpawnPoint(spawnPoint);

		// New quests
		if (!firstLoad) {
			GuiChangeScreen.Hide();
			yield return new WaitForSeconds(0.4f);
        	PlayerQuests.CheckNewQuests();
		}

        // Control On
		if (!firstLoad) Control.Enable();
		Gui.display = true;
        firstLoad = false;		

		// Change Scene event
		if (ChangeSceneEvent != null) ChangeSceneEvent();
		
		// Rewards
		yield return new WaitForSeconds(0.1f);
		if (sceneName == "main") GameRewards.Check();
		
		// Load Game services
		if (!servicesLoaded && sceneName == "main") {
			// Set before starting, so later loads of main never start the services again.
			servicesLoaded = true;
			StartCoroutine(LoadServices());
		}
    }
	
	public IEnumerator LoadServices() {
		FB.Init();
		// FB.Init and Chartboost.Load run one second apart.
		yield return new WaitForSeconds(1);
		Chartboost.Load();
	}
	
	public static void UpdatePathGrid() {
		instance.StartCoroutine(YieldUpdatePathGrid());
	}
	
	public static IEnumerator YieldUpdatePathGrid() {
		// Waits until the end of the frame, so the graph is scanned after this frame's entity
		// changes. The bounds are centred on the origin: 150 by 10 by 150 covers x and z from -75
		// to 75 and y from -5 to 5.
		yield return new WaitForEndOfFrame();
		AstarPath.active.UpdateGraphs(new Bounds(Vector3.zero, new Vector3(150, 10, 150)));
	}

}
