/*
 * Forwards game events to Flurry analytics. Start subscribes static loggers to player level-ups,
 * item add, buy and craft, quest completion and scene changes. Each logger builds a string
 * dictionary of parameters, always including the player level, and sends it through
 * FlurryAndroid.logEvent under a fixed event name.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryEvents : MonoBehaviour 
{
	void Start() 
	{
		// Each Start adds one more subscription, so every started FlurryEvents instance logs each
		// event again.
		Player.LevelUpEvent += logLevelUpEvent;
		PlayerItems.ItemAddEvent += logItemAddEvent;
		PlayerItems.ItemBuyEvent += logItemBuyEvent;
		PlayerItems.ItemCraftEvent += logItemCraftEvent;
        PlayerQuests.QuestCompleteEvent += logQuestCompleteEvent;
        Game.ChangeSceneEvent += logSceneLoadEvent;
   	}

    static void logLevelUpEvent()
    {
        var flurryParams = new Dictionary<string, string>();
        flurryParams.Add( "playerLevel", Player.GetLevel().ToString() );
        // The coin and crystal item counts are sent as the coins and diamonds parameters.
        flurryParams.Add( "coins", PlayerItems.GetItem( "coin" ).count.ToString() );
        flurryParams.Add( "diamonds", PlayerItems.GetItem( "crystal" ).count.ToString() );
        FlurryAndroid.logEvent( "levelUp", flurryParams );
    }

	static void logItemAddEvent( string itemName, int count )
	{
        var flurryParams = new Dictionary<string, string>();
        flurryParams.Add( "itemName", itemName );
        flurryParams.Add( "count", count.ToString() );
		// currentCount is the inventory count at the moment the event is handled, sent next to the
		// count added; logItemBuyEvent sends no currentCount.
		flurryParams.Add( "currentCount", PlayerItems.GetItem( itemName ).count.ToString() ); 
		flurryParams.Add( "playerLevel", Player.GetLevel().ToString() );
        FlurryAndroid.logEvent( "itemAdd", flurryParams );
	}
	
	static void logItemBuyEvent( string itemName, int count )
	{
		var flurryParams = new Dictionary<string, string> ();
		flurryParams.Add( "itemName", itemName );
		flurryParams.Add( "count", count.ToString() );	
		flurryParams.Add( "playerLevel", Player.GetLevel().ToString() );
		FlurryAndroid.logEvent( "itemBuy", flurryParams );
	}
	
	static void logItemCraftEvent( string itemName, int count )
	{
		var flurryParams = new Dictionary<string, string>();
		flurryParams.Add( "itemName", itemName );
		flurryParams.Add( "count", count.ToString() );
		flurryParams.Add( "currentCount", PlayerItems.GetItem( itemName ).count.ToString() ); 
		flurryParams.Add( "playerLevel", Player.GetLevel().ToString() );
		FlurryAndroid.logEvent( "itemCraft", flurryParams );
	}
	
	static void logQuestCompleteEvent( string questName )
	{
        var flurryParams = new Dictionary<string, string>();
		flurryParams.Add( "questName", questName );
		flurryParams.Add( "playerLevel", Player.GetLevel().ToString() );
        FlurryAndroid.logEvent( "questComplete", flurryParams );
    }

    static void logSceneLoadEvent()
    {
        var flurryParams = new Dictionary<string, string>();
		// Reads Scenes.loadedSceneName at the moment ChangeSceneEvent is raised.
		flurryParams.Add( "sceneName", Scenes.loadedSceneName );
		flurryParams.Add( "playerLevel", Player.GetLevel().ToString() );
        FlurryAndroid.logEvent( "sceneLoad", flurryParams );
    }
}
