using UnityEngine;

/// <summary>
/// A turret that repeatedly fires a laser bullet along its own up direction from a point
/// bulletOffset ahead. A fire animation starts 0.2 seconds before each shot. Each bullet records
/// this cannon as its origin and takes the cannon's colour.
/// </summary>
public class Cannon : MonoBehaviour {

    public float bulletOffset = 5f;
    protected GameObject bullets;
    public Color laserColor;
    protected float bang;

    void Start() {
        // The random 1–2 second start delay staggers cannons spawned together. Both repeats share
        // the 0.7 second rate, so each shot always follows its animation by 0.2 seconds.
        var startDelay = 1f + Random.Range(0f,1f);
        var repeatRate = 0.7f;

        InvokeRepeating("StartAnimation", startDelay, repeatRate);
        InvokeRepeating("FireGun", .2f+startDelay,  repeatRate);
        bullets = GameObject.Find("Bullets");
    }

    void StartAnimation(){
        bang = 1f;
        GetComponentInChildren<Animator>().SetFloat("Fire",bang);
    }
    
    void FireGun(){
        GameObject newBullet = Instantiate((GameObject)Resources.Load("LaserBullet"));
        newBullet.transform.SetParent(bullets.transform);
        newBullet.transform.position = transform.position + transform.up * bulletOffset;
        newBullet.transform.up = transform.up;
        Bullet bullet = newBullet.GetComponent<Bullet>();
        bullet.origin = this;
        bullet.laserColor = laserColor;
    }
    void Update()
    {
        // Lerping from 0 by 0.8 multiplies bang by 0.8 each frame, so the Fire value decays 1,
        // 0.8, 0.64 and so on between shots.
        bang = Mathf.Lerp(0,bang,0.8f);
        GetComponentInChildren<Animator>().SetFloat("Fire",bang);
    }
}
