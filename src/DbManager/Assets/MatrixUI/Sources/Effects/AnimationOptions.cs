/*
 * At Start, applies the wrap mode and speed to the given clip on the legacy Animation component,
 * optionally starts it at a random time within its length, and plays it.
 */
using UnityEngine;

public class AnimationOptions : MonoBehaviour 
{
	public AnimationClip anim;
    public WrapMode wrap;
    public bool randomTime;
    public float speed = 1;

    void Start()
    {
        animation.wrapMode = wrap;
		if (randomTime) animation[anim.name].time = Random.Range(0, animation[anim.name].length);
        animation[anim.name].speed = speed;
        animation.Play(anim.name);
    }
}
