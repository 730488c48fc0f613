using UnityEngine;

/// <summary>
/// Moves an entity to a target state at Start once a quest is completed.
/// </summary>
public class ChangeStateOnQuest : MonoBehaviour
{
	public string requiredQuestName = string.Empty;
	public string stateName = "disable";
	
	private void Start()
	{
		PlayerQuest quest = PlayerQuests.GetPlayerQuest(requiredQuestName);
		if (quest != null && quest.completed) {
	        EntityState stateEntity = GetComponent<EntityState>();
	        if (stateEntity != null) { 
				// Skips ChangeState when the entity is already in the target state.
				if (stateEntity.currentState.name != stateName) stateEntity.ChangeState(stateName);
			}
		}
	}
}
