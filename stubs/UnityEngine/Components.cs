// Stands in for Unity's Camera, SpriteRenderer, Animator, UI Image and VideoPlayer: they hold the
// values the game sets; art is a blank placeholder. The clip length is the stand-in's own setting.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => FindObjectOfType<Camera>();
    }

    public class SpriteRenderer : Component
    {
        public Color color = new Color(1f, 1f, 1f);
        public int sortingOrder;
        public bool flipX, flipY;
    }

    public class Animator : Component
    {
        Dictionary<string, float> floats;

        public void SetFloat(string name, float value)
        {
            (floats ??= new Dictionary<string, float>())[name] = value;
        }

        public float GetFloat(string name) => floats != null && floats.TryGetValue(name, out float value) ? value : 0f;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Color color = new Color(1f, 1f, 1f);
    }
}

namespace UnityEngine.Video
{
    public class VideoPlayer : Component
    {
        public delegate void EventHandler(VideoPlayer source);

        public event EventHandler loopPointReached;

        public float clipLength;
        float played;

        // Plays the blank clip from the first frame and tells when it has reached its end.
        void Update()
        {
            if (played < clipLength && (played += Time.fixedDeltaTime) >= clipLength)
            {
                loopPointReached?.Invoke(this);
            }
        }
    }
}
