// Stand-in for the Unity engine's built-in components (Camera, SpriteRenderer, AudioSource, AudioClip,
// ParticleSystem, Animation, Collider2D, Physics2D, LayerMask, Canvas, CanvasGroup, CanvasRenderer):
// a plain replacement so the game's scripts run; not the vendor's code.
using System;

namespace UnityEngine
{
    /// <summary>Maps world to screen one to one.</summary>
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return position;
        }
    }

    public sealed class SpriteRenderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Color color = Color.white;
    }

    /// <summary>A blank sound: only its name.</summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>Plays print "Sound: &lt;clip name&gt;" when the source is active and the sound is audible.</summary>
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        [SerializeField]
        private float _volume = 1f;

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public void Play()
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip != null && isActiveAndEnabled && _volume * volumeScale > 0f)
            {
                Engine.Print("Sound: " + clip.name);
            }
        }
    }

    /// <summary>Has particles for one second after its object wakes.</summary>
    public sealed class ParticleSystem : Component
    {
        private double _startTime;

        internal override void OnEngineAwake()
        {
            _startTime = Engine.time;
        }

        public int particleCount
        {
            get { return Engine.time - _startTime < 1.0 ? 1 : 0; }
        }
    }

    /// <summary>Plays a named clip until stopped.</summary>
    public sealed class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play(string animation)
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Collider2D : Behaviour
    {
    }

    /// <summary>A unit box around the position, scaled by the transform.</summary>
    public sealed class BoxCollider2D : Collider2D
    {
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int mask)
        {
            return new LayerMask { value = mask };
        }
    }

    public struct RaycastHit2D
    {
        public Transform transform;
    }

    public static class Physics2D
    {
        /// <summary>The nearest enabled box collider on an active object in the mask that the ray meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector2 center = box.transform.position;
                Vector3 scale = box.transform.lossyScale;
                float halfX = Math.Abs(scale.x) / 2f;
                float halfY = Math.Abs(scale.y) / 2f;
                float near = 0f;
                float far = float.PositiveInfinity;
                if (Meets(origin.x, dir.x, center.x - halfX, center.x + halfX, ref near, ref far)
                    && Meets(origin.y, dir.y, center.y - halfY, center.y + halfY, ref near, ref far)
                    && near <= distance && near < best)
                {
                    best = near;
                    nearest.transform = box.transform;
                }
            }
            return nearest;
        }

        /// <summary>Narrows [near, far] to where the ray is between min and max on one axis; false when empty.</summary>
        private static bool Meets(float origin, float dir, float min, float max, ref float near, ref float far)
        {
            if (Math.Abs(dir) < 1e-12f)
            {
                return origin >= min && origin <= max;
            }
            float t1 = (min - origin) / dir;
            float t2 = (max - origin) / dir;
            near = Math.Max(near, Math.Min(t1, t2));
            far = Math.Min(far, Math.Max(t1, t2));
            return near <= far;
        }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    /// <summary>Alpha for its children; blocksRaycasts false hides them from EventSystem raycasts.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float _alpha = 1f;
        public bool blocksRaycasts = true;

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }
    }

    public sealed class CanvasRenderer : Component
    {
        private float _alpha = 1f;

        public void SetAlpha(float alpha)
        {
            _alpha = alpha;
        }

        public float GetAlpha()
        {
            return _alpha;
        }
    }
}
