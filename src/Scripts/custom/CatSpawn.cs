/*
 * Hides the cat once the required quest is completed.
 */
using UnityEngine;

public class CatSpawn : MonoBehaviour
{
	public string requiredQuestName = "ISLAND_1_BOAT";
	
	private void Start() {		
		PlayerQuest quest = PlayerQuests.GetPlayerQuest(requiredQuestName);
		if (quest != null && quest.completed) gameObject.SetActive(false);
	}
}
