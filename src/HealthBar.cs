/*
 * Sizes a bar to the boss's maximum hitpoints (500 gives an x-scale of 5). Each frame it scales
 * the first child to the fraction of hitpoints left; for example, 250 of 500 gives 0.5.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public Boss boss;
    Transform health;
    void Start()
    {
        transform.localScale = new Vector3(boss.maxHitpoints / 100f, 1f, 1f);
        health = transform.GetChild(0);
    }

    // Update is called once per frame
    void Update()
    {
        health.transform.localScale = new Vector3(boss.hitpoints / boss.maxHitpoints, 1f, 1f);
    }
}
