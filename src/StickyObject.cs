/*
 * A piece that can be glued into a tree of other pieces. At Start it gets a random rotation and a
 * small spin. AttachToOtherSticky reparents it under another piece's kidsContainer and removes its
 * rigidbody so it moves with that parent. A touch from a Deadly-layer collider destroys the
 * nearest sticky object above the touched collider. GetStickyKidsNumber counts the tree below a
 * piece by recursion.
 */
using System.Collections.Generic;
using UnityEngine;

public class StickyObject : MonoBehaviour
{
    LevelManager lm;
    public Transform kidsContainer;
    Collider2D ownCollider;
    Rigidbody2D rb;
    void Start()
    {
        lm = FindObjectOfType<LevelManager>();
        ownCollider = GetComponentInChildren<Collider2D>();
        rb = GetComponent<Rigidbody2D>();

        transform.Rotate(Vector3.back, Random.Range(-180, 180));
        rb.AddTorque(Random.Range(-0.5f,0.5f));
    }

    public void AttachToOtherSticky(StickyObject sticky)
    {
        transform.SetParent(sticky.kidsContainer);
        // Without its own rigidbody, the piece is no longer simulated separately and rides along
        // with its new parent.
        Destroy(rb);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.gameObject.layer == LayerMask.NameToLayer("Deadly"))
        {
            // otherCollider is the collider on this object's side of the contact. The destroyed
            // object is the nearest StickyObject above that collider.
            Destroy(collision.otherCollider.GetComponentInParent<StickyObject>().gameObject);
        }
    }

    public List<StickyObject> GetAllStickyKids()
    {
        List<StickyObject> allSticky = new List<StickyObject>();

        // Only direct children of kidsContainer are checked, and children without a StickyObject
        // are skipped; deeper levels come from the recursion in GetStickyKidsNumber.
        for(int i=0; i< kidsContainer.childCount;i++)
        {
            StickyObject child = kidsContainer.GetChild(i).GetComponent<StickyObject>();
            if(child != null)
            {
                allSticky.Add(child);
            }
        }

        return allSticky;
    }

    public int GetStickyKidsNumber()
    {
        List<StickyObject> kids = GetAllStickyKids();
        // The total starts at 1 to count this piece itself. For example, a root with two kids, one
        // of which has a kid of its own, gives 4.
        int total = 1;
        foreach(StickyObject so in kids)
        {
            total += so.GetStickyKidsNumber();
        }
        return total;
    }
}
