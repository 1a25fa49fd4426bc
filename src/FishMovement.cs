/*
 * Moves the fish each physics step. Upward input adds acceleration to a speed that then decays by
 * 5% per step. Position advances along the fish's facing plus half of each attached engine's
 * facing. Turning is scaled down at low speed so the fish cannot spin in place.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(FishStickyAccumulation))]
public class FishMovement : MonoBehaviour
{
    public float maxSpeed = 2f;
    float speed = 0f;
    float acc = 0f;
    public float rotationSpeed = 2f;

    public float speedFactor = 1f;
    public float rotationFactor = 1f;

    Animator animator;

    public List<Engine> allEngines;

    void Start()
    {
        speedFactor = 1f;
        rotationFactor = 1f;
        animator = GetComponentInChildren<Animator>();
    }

    void FixedUpdate()
    {
        var xInput = Input.GetAxis("Horizontal");
        var yInput = Input.GetAxisRaw("Vertical");

        acc = Mathf.Clamp01(yInput) * maxSpeed * Time.fixedDeltaTime;

        speed += acc;
        // The speed is applied after the acceleration is added and before the decay below, so a
        // single press moves the fish in that same step.
        transform.position += GetDirection() * speed*speedFactor;
        animator.SetFloat("FishSpeed", speed*3f);
        animator.SetFloat("FishTurn", xInput);
        

        // The decay multiplies speed by 0.95. Example with full thrust, maxSpeed 2 and a 0.02 s
        // step: each step adds 0.04, and speed settles where 0.95 × (s + 0.04) = s, at about 0.76.
        speed = Mathf.Lerp(0, speed, 0.95f);

        // Turning fades in linearly: none at rest and full strength at a speed of 0.15 or above.
        float speedFade = Mathf.InverseLerp(0f, 0.15f, speed);
        transform.Rotate(Vector3.forward, -xInput * Time.fixedDeltaTime * rotationSpeed * speedFade * rotationFactor);
    }

    Vector3 GetDirection()
    {
        Vector3 dir = transform.up;
        foreach (Engine thrust in allEngines)
        {
            if (thrust != null)
            {
                // Each live engine adds half its up vector. The sum is not normalised, so engines
                // pointing forward make the fish faster, while sideways ones bend its path.
                dir += thrust.transform.up / 2;
            }
        }
        return dir;
    }
}
