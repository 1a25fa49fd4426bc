/*
 * A laser projectile. On Start it sets its rigidbody velocity along its up direction scaled by
 * speed and tints its sprite with laserColor; it destroys itself on its first collision.
 * laserColor must be assigned right after Instantiate, before Start runs, as the spawning code
 * here does.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Color laserColor;

    public float speed = 1f;

    InvisibilityChecker invisibilityChecker;
    Collider2D bulletCollider;
    Rigidbody2D rb;

    public StickyObject hitTarget;

    public Cannon origin;

    void Start()
    {
        invisibilityChecker = GetComponentInChildren<InvisibilityChecker>();
        bulletCollider = GetComponentInChildren<Collider2D>();

        rb = GetComponentInChildren<Rigidbody2D>();

        rb.velocity = transform.up * speed;
        GetComponentInChildren<SpriteRenderer>().color = laserColor;
    }

    void FixedUpdate()
    {
        if (hitTarget != null)
        {
            Debug.Log(hitTarget);
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }
}
