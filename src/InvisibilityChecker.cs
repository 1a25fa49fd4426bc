/*
 * Destroys its object once the object is farther than CameraMovement.furthestDistance from the
 * camera's x-y point, with the camera's z ignored.
 */
using UnityEngine;

public class InvisibilityChecker : MonoBehaviour
{
    void LateUpdate()
    {
        if (Vector3.Distance(new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0),transform.position) > CameraMovement.furthestDistance)
        {
            Destroy(gameObject);
        }
    }
}
