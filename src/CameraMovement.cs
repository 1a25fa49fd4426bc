/*
 * Moves the camera to the followed object's x-y position while keeping its own z. It then zooms
 * out as the fish's sticky child count grows. The same zoom value sets furthestDistance, which
 * spawning and despawning elsewhere read.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public GameObject objectToFollow;

    FishStickyAccumulation fsa;

    public static float furthestDistance { get; private set; }
    void Awake()
    {
        furthestDistance = 80f;
    }
    void Start()
    {
        fsa = FindObjectOfType<FishStickyAccumulation>();
    }
    void LateUpdate()
    {

        if (objectToFollow != null)
        {
            float currentZPos = transform.position.z;
            transform.position = objectToFollow.transform.position;
            transform.position += new Vector3(0, 0, currentZPos);
        }

        // Example: 5 children or fewer give 0, and 40 or more give 1. A count of 22.5 would give
        // 0.5, which means a size of 19 and a furthestDistance of 105. InverseLerp clamps its
        // result, so the unclamped lerps below stay within their ranges.
        float zoomStatus = Mathf.InverseLerp(5f, 40f, fsa.childrenCount);
        float defaultSize = Mathf.LerpUnclamped(13f, 25f, zoomStatus);

        furthestDistance = Mathf.LerpUnclamped(80f, 130f, zoomStatus);
        // The size eases 1% of the remaining gap toward the target each frame, so zoom changes are
        // gradual.
        Camera.main.orthographicSize = Mathf.LerpUnclamped(Camera.main.orthographicSize, defaultSize, 0.01f);
    }
}
