/*
 * Animates one dropped pickup. Drop places it at a random spot below the entity and lerps it there
 * from the entity's position. Once it lands, Update counts down a random 0.5–0.8 s timer and
 * starts Take. Take flies the pickup toward the camera, or toward the player character if that
 * lookup throws, then adds dropCount of the item named after this GameObject to PlayerItems and
 * destroys the object. GameDrop.droppedItems goes up in Start and down in Take.
 */
using UnityEngine;
using System.Collections;

public class GameItemDrop : MonoBehaviour {
	public TextMesh label;
	bool dropped = false;
    int dropCount = 1;
	float dropSpeed = 10;
	float takeSpeed = 8;
    /// <summary>
    /// taken starts true so Update stays idle until StartDrop clears it.
    /// </summary>
    bool taken = true;
    float autoTakeTimer = 0.5f;
	
    void Awake() {
        renderer.enabled = false;
        autoTakeTimer = Random.Range(0.5f, 0.8f);
	}
	
    void Start()
    {
        GameDrop.droppedItems++;
    }
	
	void Update () {
        if (!taken && dropped)
        {
            autoTakeTimer -= Time.deltaTime;
            if (autoTakeTimer < 0)
            {
                StartCoroutine(Take());
                // Setting taken in the same frame keeps Take from starting twice.
                taken = true;
            }
        }
	}
	
	public void Drop(Entity entity, int count = 1) {
		dropCount = count;
		StartCoroutine(StartDrop(entity));
	}
    
	IEnumerator StartDrop(Entity entity) {
        taken = false;
		dropped = false;
        transform.position = entity.transform.position;
        // The sideways offset lies within half the selector scale on either side. The downward
        // offset lies between selectorShift/1.5 and selectorShift/2 + 0.5.
        transform.Translate(Random.Range(-entity.control.selectorScale / 2f, entity.control.selectorScale / 2f), -Random.Range(entity.control.selectorShift / 1.5f, entity.control.selectorShift / 2f + 0.5f), 0, Space.Self);
		
		Vector3 startPosition = entity.transform.position;
		Vector3 endPosition = transform.position;
		
		if( dropCount > 1 ) {
			label.text = dropCount.ToString();
			label.renderer.enabled = true;
		}
		
		transform.position = startPosition;
		renderer.enabled = true;
		// Unity's Vector3 == compares approximately, so the shrinking lerp steps eventually count
		// as arriving.
		while(transform.position != endPosition) {
			transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime * dropSpeed);
			yield return new WaitForFixedUpdate();
		}
		
		dropped = true;
	}

	public IEnumerator Take() {
		Sound.PlaySound("take");
        Vector3 endPosition;
        try
        {
            endPosition = GameCamera.current.transform.position + new Vector3(-0.5f, -1, 0);
        }
        catch
        {
            endPosition = PlayerCharacter.instance.character.transform.position;
        }

        // The pickup stops once it is within 1.5 units of the target, without reaching it exactly.
        while (Vector3.Distance(transform.position, endPosition) > 1.5f)
        {
            transform.position = Vector3.Lerp(transform.position, endPosition, Time.deltaTime * takeSpeed);
			yield return new WaitForFixedUpdate();
		}
		renderer.enabled = false;
		
		GameDrop.droppedItems--;
		PlayerItems.AddItem(gameObject.name, dropCount);
		Destroy(gameObject);
	}
}
