/*
 * Plays a sprite-sheet animation by moving the main texture's offset across a grid of tiles.
 * ChangeAnimation runs at Start and on OnViewChange. It picks the AnimatedSprite whose
 * materialName occurs in the renderer's material name, sets the tile scale and resets the cursor.
 * Update then moves the cursor one tile each time the frame index derived from level time changes.
 */
using UnityEngine;

[System.Serializable]
public class AnimatedSprite
{
	public string materialName;
	public int uvTileX = 1;
	public int uvTileY = 1;
	public int fps = 10;
	
	public Vector3 scaleChange;
	public bool reverse;
}

public class AnimatedSpriteSheet : MonoBehaviour {
	
	public AnimatedSprite[] animations;
	AnimatedSprite currentAnimation;
	Vector2 size;
	float currentX;
	float currentY = 1;
	int lastIndex = -1;
	bool playForward = true;
	
	void Start () 
	{
		ChangeAnimation();
	}
	
	public void OnViewChange()
	{
		ChangeAnimation();
	}

	public void ChangeAnimation()
	{
		if(animations.Length == 0) return;
		
		// Falls back to the first entry when no materialName matches; matching is by substring, so
		// the first matching entry in array order wins.
		currentAnimation = animations[0];
		foreach(AnimatedSprite sprite in animations)
		{
			if(renderer.material.name.Contains(sprite.materialName))
			{
				currentAnimation = sprite;
				break;
			}
		}
		
		// Each tile covers 1/uvTileX by 1/uvTileY of the texture; for example, 4x2 tiles give a
		// scale of (0.25, 0.5).
		size = new Vector2 (1f / currentAnimation.uvTileX, 1f / currentAnimation.uvTileY);
		renderer.material.SetTextureScale ("_MainTex", size);
		
		lastIndex = -1;
		playForward = true;
		currentX = 0;
		currentY = 1;
		
		if(currentAnimation.scaleChange != Vector3.zero) transform.localScale = currentAnimation.scaleChange;
	}
	
	void Update () 
	{
		// The index only signals that a new frame is due; the tile shown comes from currentX and
		// currentY, not from index.
		int index = ((int)(Time.timeSinceLevelLoad * currentAnimation.fps)) % (currentAnimation.uvTileX * currentAnimation.uvTileY);
		if (index != lastIndex) 
		{
			// currentY counts rows from the top starting at 1, so with 4x2 tiles the first frame
			// sits at offset (0, 0.5).
			Vector2 offset = new Vector2 (currentX * size.x, 1 - size.y * currentY);
			renderer.material.SetTextureOffset ("_MainTex", offset);
			
			if(playForward)
			{
				currentX++;
				if (currentX / currentAnimation.uvTileX == 1) 
				{
					if (currentY / currentAnimation.uvTileY == 1) 
					{
						if(!currentAnimation.reverse)
						{
							currentY = 1; 
							currentX = 0; 
						}
						else
						{
							// currentX has just reached uvTileX after showing column uvTileX-1, so
							// subtracting 2 continues backwards without showing the last tile
							// twice.
							currentX -= 2;
							playForward = false;
						}
					}
					else
					{
						currentX = 0;
						if(currentAnimation.uvTileY != 1) currentY++;
					}
				}
			}
			else
			{
				currentX--;
				if (currentX < 0) 
				{
					if (currentY == 1) 
					{
						// Column 0 was just shown, so forward play resumes at column 1 instead of
						// repeating it.
						currentX = 1; 
						playForward = true;
					}
					else
					{
						currentX = currentAnimation.uvTileX-1; 
						if(currentAnimation.uvTileY != 1) currentY--;
					}
				}
			}

			lastIndex = index;
		}
	}
}
