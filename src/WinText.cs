/*
 * Keeps a win text 120 units to the right of the fish during play. Once the game is finished, it
 * glides to 10 units right of the fish instead.
 */
using UnityEngine;

public class WinText : MonoBehaviour
{
    public GameObject fish;
    LevelManager lm;
    void Start()
    {
        lm = FindObjectOfType<LevelManager>();
    }

    void Update()
    {
        // The fish is gone once it dies; the scene restarts without it.
        if (fish == null)
        {
            return;
        }
        if (lm.gameFinished)
        {
            Vector3 desiredPos = fish.transform.position + new Vector3(10, 0, 0);
            // Lerping from the target toward the current position by 0.98 closes 2% of the gap
            // each frame. For example, a gap of 110 shrinks to 107.8.
            transform.position = Vector3.Lerp(desiredPos, transform.position, 0.98f);
        }
        else
        {
            transform.position = fish.transform.position + new Vector3(120, 0, 0);
        }
    }
}
