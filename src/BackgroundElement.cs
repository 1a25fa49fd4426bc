using UnityEngine;

public class BackgroundElement : MonoBehaviour
{
    public float zPos;
    Vector3 originalPos;

    // Start is called before the first frame update
    void Start()
    {
        originalPos = transform.position;
    }

    void LateUpdate()
    {
        // Offsets by camera x/y times zPos, so zPos 0 stays fixed in world space and higher values
        // trail the camera more.
        transform.position = originalPos + new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y) * zPos;
    }
}
