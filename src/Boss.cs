/*
 * A boss has a hitpoint pool that loses 100 on each new contact with a Deadly-layer collider and 1
 * per physics step while that contact lasts. When hitpoints reach zero, it reports its order index
 * to the LevelManager and destroys itself. Start places it on a ring around the world origin whose
 * radius grows with orderOfBoss. The boss with order 2 also fires a ring of bullets every 3
 * seconds after a 5 second delay.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    public int orderOfBoss;

    public float maxHitpoints = 500f;
    public float hitpoints { get; private set; }

    protected GameObject bullets;

    LevelManager lm;

    void Start()
    {
        lm = FindObjectOfType<LevelManager>();
        hitpoints = maxHitpoints;
        if(orderOfBoss == 2)
        {
            InvokeRepeating("FireGun",5f,3f);
        }
        bullets = GameObject.Find("Bullets");
        // The ring scales with order: order 0 spawns 80–90 units from the origin, order 1 at
        // 160–180, and order 2 at 240–270.
        transform.position = LevelManager.GetRandomPointOnRing(Vector3.zero, 80 * (orderOfBoss + 1), 90 * (orderOfBoss + 1));
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.collider.gameObject.layer == LayerMask.NameToLayer("Deadly"))
        {
            hitpoints -= 100f;
            if(hitpoints <= 0)
            {
                lm.BossDied(orderOfBoss);
                Destroy(gameObject);
            }
        }
    }
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.collider.gameObject.layer == LayerMask.NameToLayer("Deadly"))
        {
            hitpoints -= 1f;
            if (hitpoints <= 0)
            {
                lm.BossDied(orderOfBoss);
                Destroy(gameObject);
            }
        }
    }

    void FireGun()
    {
        int numberOfBullets = 8;
        // With 8 bullets the step is 2π / 8, or 45 degrees, so the shots cover a full circle
        // evenly.
        float angleBetweenBullets = Mathf.PI * 2f / numberOfBullets;
        for (int i = 0; i < numberOfBullets; i++)
        {
            Vector3 dir = new Vector3(Mathf.Cos(angleBetweenBullets * i), Mathf.Sin(angleBetweenBullets * i), 0f);
            GameObject newBullet = Instantiate((GameObject)Resources.Load("LaserBullet"));
            newBullet.transform.SetParent(bullets.transform);
            // Each bullet starts 3 units out from the boss centre along its own direction and
            // faces outward.
            newBullet.transform.position = transform.position + dir * 3f;
            newBullet.transform.up = dir;
            newBullet.GetComponent<Bullet>().laserColor = new Color(0.98f, 0f, 0.45f);
        }
    }
}
