/*
 * A cannon variant that fires three bullets per shot in a 60-degree fan from the same muzzle
 * point. It uses the same staggered 0.7 second schedule as Cannon and tints each bullet with the
 * cannon's laserColor.
 */
using UnityEngine;

public class TripleCannon : Cannon
{
    void Start()
    {
        var startDelay = 1f + Random.Range(0f, 1f);
        var repeatRate = 0.7f;

        InvokeRepeating("StartAnimation", startDelay, repeatRate);
        InvokeRepeating("FireGun", .2f + startDelay, repeatRate);
        bullets = GameObject.Find("Bullets");
    }

    void FireGun()
    {
        for(int i=-1;i<=1;i++)
        {
            GameObject newBullet = Instantiate((GameObject)Resources.Load("LaserBullet"));
            newBullet.transform.SetParent(bullets.transform);
            newBullet.transform.position = transform.position + transform.up * bulletOffset;
            // Rotating the cannon's up vector about z by i × 30 degrees gives headings of −30, 0
            // and +30 degrees.
            newBullet.transform.up = Quaternion.Euler(0, 0, i * 30) * transform.up;
            Bullet bullet = newBullet.GetComponent<Bullet>();
            bullet.origin = this;
            bullet.laserColor = laserColor;
        }
        // bang is set to 1 here as well as by the scheduled StartAnimation call; either way, the
        // decay below brings it back toward 0.
        bang = 1f;
        GetComponentInChildren<Animator>().SetFloat("Fire", bang);
    }

    void Update()
    {
        // Each frame multiplies bang by 0.8, the same decay as in Cannon.
        bang = Mathf.Lerp(0, bang, 0.8f);
        GetComponentInChildren<Animator>().SetFloat("Fire", bang);
    }
}
