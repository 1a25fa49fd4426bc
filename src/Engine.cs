/*
 * Drives an engine's animation. While it is attached to the fish, its power follows the upward
 * vertical input; otherwise power stays 0. Attachment is set here on touching the fish and also by
 * FishStickyAccumulation.
 */
using UnityEngine;

public class Engine : MonoBehaviour
{
	FishStickyAccumulation fish;
	Animator anim;
	float power;
	public bool attachedToFish = false;

	void Start()
	{
		anim = GetComponentInChildren<Animator>();
	}

	void Update()
	{
		if(attachedToFish)
        {
			// Clamp01 discards negative (downward) input, so pressing down gives no power rather
			// than reverse thrust.
			power = Mathf.Clamp01(Input.GetAxisRaw("Vertical"));
        }
        else
        {
			power = 0f;
        }
		anim.SetFloat("EnginePower",power);
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		if (col.collider.GetComponentInParent<FishStickyAccumulation>() != null)
		{
			attachedToFish = true;
		}
	}
}
