using UnityEngine;
using System;
using System.Collections;

[Serializable]
public class EntityDropItem
{
	public int chance = 100;
	public string itemType;
	public int minCount = 1;
	public int maxCount = 2;
}

[Serializable]
public class EntityStateType
{
	public string name;
	public int timer;
	public ItemPrice[] timerItems;
	public ItemPrice[] requiredItems;
	public Texture2D actionIcon;
	public string action;
	public float actionDelay;
	public EntityDropItem[] dropItems;
	public bool dropOnce;
	public int maxDrops;
	// The look of the entity in this state
	public Material material;
}

public class EntityState : MonoBehaviour
{
	public EntityStateType[] states;
	// False where another component takes the clicks (the dragon)
	public bool useOnClick = true;

	[NonSerialized]
	public EntityStateType currentState;
	[NonSerialized]
	public bool timerOn;
	[NonSerialized]
	public long currentTimer;
	[NonSerialized]
	public bool frozen;
	[NonSerialized]
	public int currentDrops;

	void Awake()
	{
		currentState = states[0];
	}

	void Start()
	{
		UpdateState();
	}

	void Update()
	{
		if (timerOn && !frozen && Clocks.time >= currentTimer) TimerEnd();
	}

	void OnClick()
	{
		if (useOnClick) UpdateState(true, false);
	}

	// click: the player uses the entity; skipItems: without asking for the required items.
	// Otherwise it shows the state and starts the timer of a state that only waits.
	public void UpdateState(bool click = false, bool skipItems = false)
	{
		if (frozen) return;
		if (!click) {
			if (!timerOn && currentState.timer > 0 && currentState.requiredItems.Length == 0) StartTimer();
			return;
		}
		if (timerOn) {
			if (currentState.timerItems.Length > 0) GuiRequiredItems.instance.OnEntityRequiredTimerItems(this);
			return;
		}
		if (!skipItems && Array.Exists(currentState.requiredItems, price => price.Applies())) {
			GuiRequiredItems.instance.OnEntityRequiredItems(this);
			return;
		}
		Run();
	}

	// The required items, or the speed-up price of a running timer, are paid
	public void OnSuccess(ItemPrice[] paidItems)
	{
		PlayerItems.Pay(paidItems);
		if (timerOn) TimerEnd();
		else Run();
	}

	// A state with nothing to do (none, empty...) stays as it is, or opens the entity's recipes
	void Run()
	{
		if (currentState.requiredItems.Length == 0 && currentState.timer == 0 && currentState.dropItems.Length == 0 && currentState.action == string.Empty) {
			Entity entity = GetComponent<Entity>();
			if (entity.type.recipes.Length > 0) GuiCraft.Display(entity);
			return;
		}
		if (currentState.timer > 0) StartTimer();
		else Finish();
	}

	void StartTimer()
	{
		timerOn = true;
		currentTimer = Clocks.time + currentState.timer;
	}

	public void TimerEnd()
	{
		if (!timerOn) return;
		timerOn = false;
		Finish();
	}

	void Finish()
	{
		if (currentState.dropItems.Length > 0) StartCoroutine(Drop(true));
		else NextState();
	}

	// next: the drop counts, and the state moves on after its last drop
	public IEnumerator Drop(bool next)
	{
		GameDrop.instance.SendMessage("OnEntityDrop", gameObject);
		yield return new WaitForSeconds(currentState.actionDelay + 0.5f);
		if (!next) yield break;
		currentDrops++;
		if (currentDrops >= currentState.maxDrops) NextState();
		else UpdateState();
	}

	public void NextState()
	{
		ChangeState(states[(Array.IndexOf(states, currentState) + 1) % states.Length].name);
	}

	public void ChangeState(string stateName)
	{
		if (!SetState(stateName)) return;
		UpdateState();
		SendMessage("OnStateChange", this, SendMessageOptions.DontRequireReceiver);
	}

	bool SetState(string stateName)
	{
		EntityStateType state = Array.Find(states, s => s.name == stateName);
		if (state == null) return false;
		currentState = state;
		timerOn = false;
		currentDrops = 0;
		if (state.material != null) {
			renderer.material = state.material;
			BroadcastMessage("OnViewChange", SendMessageOptions.DontRequireReceiver);
		}
		return true;
	}

	public void Save(JSONObject json)
	{
		json.AddField("state", currentState.name);
		json.AddField("timer", timerOn ? currentTimer.ToString() : string.Empty);
		json.AddField("drops", currentDrops);
	}

	public void Load(JSONObject json)
	{
		if (!json.HasField("state")) return;
		SetState(json.GetField("state").str);
		string timer = json.GetField("timer").str;
		timerOn = timer != string.Empty;
		if (timerOn) currentTimer = long.Parse(timer);
		currentDrops = (int)json.GetField("drops").n;
	}
}
