/*
 * Daily rewards. Check, run on entering the main scene, advances a day counter from hours elapsed
 * since the last reward and picks a random prize for GuiRewards. GiveRewards then grants that
 * prize plus the reward for the current day.
 */
using UnityEngine;

/// <summary>
/// Game dayli rewards
/// </summary>
public class GameRewards : MonoBehaviour
{
    public ItemPrice[] rewards;
	public ItemPrice[] prizes;
	[System.NonSerialized]
    public ItemPrice currentPrize;
	
	public int minHours = 12;
	public int maxHours = 48;
	
	public string spawnPointName;
	
    public static GameRewards instance;
    private void Awake()
    {
        instance = this;
    }

    public static void Check()
    {
        long time = Clocks.time - Player.instance.lastRewardsTime;
		// Integer division truncates: 47.9 elapsed hours counts as 47.
		time = time / 60 / 60; // Hours
		
        // The hour span is computed before this level check, but players below level 3 return
        // before any state changes.
        if (Player.GetLevel() < 3) return; // level 3 need for rewards
        if (time < instance.minHours) return;
        // A gap above maxHours restarts the streak at day 1 and also places a gift entity.
        if (time > instance.maxHours) {
            Player.instance.lastRewardsDay = 1;
			AddGift();
		}
        else if (time >= instance.minHours) {
            Player.instance.lastRewardsDay++;
            // Wraps the day back to 1 past the last reward; with 7 rewards, day 7 plus one becomes
            // day 1.
            if (Player.instance.lastRewardsDay > instance.rewards.Length) Player.instance.lastRewardsDay = 1;
        }
		
        Player.instance.lastRewardsTime = Clocks.time;    
		// The prize is chosen here, so GiveRewards must run after Check.
		instance.currentPrize = instance.prizes[Random.Range(0, instance.prizes.Length)];

        GuiRewards.instance.Display();
    }
	
	public static void GiveRewards()
	{
		PlayerItems.AddItem(instance.currentPrize.GetItemType().name, instance.currentPrize.count);
		
		// lastRewardsDay is 1-based, so day 1 reads rewards[0].
		ItemPrice reward = instance.rewards[Player.instance.lastRewardsDay - 1];
		PlayerItems.AddItem(reward.GetItemType().name, reward.count);
	}
	
	public static void AddGift()
	{
		// level 3 need for rewards
		if (Player.GetLevel() < 3) return;

		// Dont add out of main scene
		if (Scenes.loadedSceneType.name != "main") return;
		
		// Dont add if entity not none
		Entity gift = PlayerEntities.GetEntityByName("gift");
		// An existing gift in any state other than "none" blocks a new one; a gift in state "none"
		// is destroyed and replaced.
		if (gift != null && gift.state.currentState.name != "none") return;
		if (gift != null) Entities.DestroyEntity(gift.gameObject, false);
		
		// Try to find transform
		GameObject spawnPoint = GameObject.Find(instance.spawnPointName);
		// Without the named spawn point no gift is added.
		if (spawnPoint == null) return;
		
		// Get position
		JSONObject json = new JSONObject();
		json.AddField("asset", "gift");
		json.AddField("positionX", spawnPoint.transform.position.x);
		json.AddField("positionY", spawnPoint.transform.position.y);
		json.AddField("positionZ", spawnPoint.transform.position.z);

		// Load gift
		PlayerEntities.AddEntity(instance, json);
	}
}
