/*
 * Grows the fish by attaching any non-Deadly sticky object it collides with to the sticky piece it
 * touched, which builds a tree of parts. Engines among those parts are registered with
 * FishMovement and marked attached. After every collision it recounts the whole tree into
 * childrenCount, which CameraMovement reads to set zoom and reach.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(StickyObject))]
[RequireComponent(typeof(FishMovement))]
public class FishStickyAccumulation : MonoBehaviour
{
    public int childrenCount { get; private set; }
    FishMovement fm;
    StickyObject so;
    void Start()
    {
        so = GetComponent<StickyObject>();
        fm = GetComponent<FishMovement>();

        // The engine list is replaced here and must exist before the first collision adds to it.
        fm.allEngines = new List<Engine>();
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        StickyObject otherSticky = col.collider.GetComponentInParent<StickyObject>();
        // otherCollider is the collider on this fish's side, which may belong to an already
        // attached piece. The new piece is then glued under that piece's kidsContainer, not the
        // fish's own.
        StickyObject mySticky = col.otherCollider.GetComponentInParent<StickyObject>();
        if (otherSticky != null && col.collider.gameObject.layer != LayerMask.NameToLayer("Deadly"))
        {
            otherSticky.AttachToOtherSticky(mySticky);

            Engine thrust = otherSticky.GetComponent<Engine>();
            if(thrust != null)
            {
                fm.allEngines.Add(thrust);
                thrust.attachedToFish = true;
            }
        }

        // The recount runs on every collision, including Deadly ones that may have just destroyed
        // a piece.
        CountAllChildren();
    }

    void CountAllChildren()
    {
        childrenCount = so.GetStickyKidsNumber();
    }
}
