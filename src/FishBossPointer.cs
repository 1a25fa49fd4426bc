using UnityEngine;

public class FishBossPointer : MonoBehaviour
{
    public Transform pointer;

    LevelManager lm;
    // Start is called before the first frame update
    void Start()
    {
        lm = FindObjectOfType<LevelManager>();
    }

    // Update is called once per frame
    void Update()
    {
        if(lm.activeBoss != null)
        {
            // Signed angle from up around z, so the pointer's rotation faces the active boss.
            float angle = Vector3.SignedAngle(Vector3.up, lm.activeBoss.transform.position - transform.position, Vector3.forward);
            pointer.eulerAngles = new Vector3(0, 0, angle);
        }
        else
        {
            // Once hidden it is never turned back on here.
            pointer.gameObject.SetActive(false);
        }
    }
}
