/*
 * When the attached VideoPlayer reaches its end point, loads the SpaceScene scene to move from the
 * intro video into play.
 */
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class EndIntro : MonoBehaviour
{
    VideoPlayer vp;
    void Start()
    {
        vp = GetComponent<VideoPlayer>();
        vp.loopPointReached += SkipToGame;
    }

    void SkipToGame(VideoPlayer vp)
    {
        SceneManager.LoadScene("SpaceScene");
    }
}
