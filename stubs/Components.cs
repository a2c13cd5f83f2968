// Stand-in for the Unity engine's built-in components (Camera, SpriteRenderer, AudioSource, AudioClip,
// ParticleSystem, Animation, Collider2D, Physics2D, LayerMask, Canvas, CanvasGroup, CanvasRenderer):
// a plain replacement so the game's scripts run; not the vendor's code.
using System;

namespace UnityEngine
{
    /// <summary>Maps world to screen one to one.</summary>
    public sealed class Camera : Behaviour
    {
        [SerializeField]
        private float m_OrthographicSize = 5f;

        public static Camera main
        {
            get
            {
                foreach (Component component in Engine.LiveComponents(typeof(Camera)))
                {
                    Camera camera = (Camera)component;
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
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

    public class Renderer : Component
    {
        [SerializeField]
        private bool m_Enabled = true;
        [SerializeField]
        private int m_SortingOrder;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }

    public sealed class SpriteRenderer : Renderer
    {
        [SerializeField]
        private Color m_Color = Color.white;

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    /// <summary>A blank sound: only its name.</summary>
    public sealed class AudioClip : Object
    {
    }

    /// <summary>Plays print "Sound: &lt;clip name&gt;" when the source is active and the sound is audible.</summary>
    public sealed class AudioSource : Behaviour
    {
        [SerializeField]
        private AudioClip m_Clip;
        [SerializeField]
        private float m_Volume = 1f;
        [SerializeField]
        private bool m_Loop;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled)
            {
                return;
            }
            Sound(m_Clip, 1f);
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled)
            {
                return;
            }
            Sound(clip, volumeScale);
        }

        private void Sound(AudioClip sound, float volumeScale)
        {
            if (m_Volume * volumeScale > 0f)
            {
                Engine.Print("Sound: " + sound.name);
            }
        }
    }

    /// <summary>Plays on awake and has particles until its duration has passed.</summary>
    public sealed class ParticleSystem : Component
    {
        public float duration = 1f;
        public bool playOnAwake = true;
        private bool _playing;
        private double _startTime;

        internal override void OnEngineAwake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        public int particleCount
        {
            get { return _playing && Engine.time - _startTime < duration ? 1 : 0; }
        }

        public void Play()
        {
            _playing = true;
            _startTime = Engine.time;
        }
    }

    /// <summary>Plays a named clip until stopped.</summary>
    public sealed class Animation : Behaviour
    {
        private string _playing;

        public bool isPlaying
        {
            get { return _playing != null; }
        }

        public bool IsPlaying(string name)
        {
            return _playing == name;
        }

        public bool Play(string animation)
        {
            _playing = animation;
            return true;
        }

        public void Stop()
        {
            _playing = null;
        }
    }

    public class Collider2D : Behaviour
    {
        [SerializeField]
        private Vector2 m_Offset;

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }
    }

    /// <summary>An axis-aligned box (size scaled by the transform) around the position plus offset.</summary>
    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField]
        private Vector2 m_Size = Vector2.one;

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }
    }

    public struct LayerMask
    {
        [SerializeField]
        private int m_Mask;

        public int value
        {
            get { return m_Mask; }
            set { m_Mask = value; }
        }

        public static implicit operator int(LayerMask mask)
        {
            return mask.m_Mask;
        }

        public static implicit operator LayerMask(int mask)
        {
            LayerMask result = new LayerMask();
            result.m_Mask = mask;
            return result;
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public float distance { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>The nearest enabled box collider on an active object in the mask that the ray meets.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit2D nearest = new RaycastHit2D();
            Vector2 dir = direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Component component in Engine.LiveComponents(typeof(BoxCollider2D)))
            {
                BoxCollider2D box = (BoxCollider2D)component;
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0)
                {
                    continue;
                }
                Vector3 scale = box.transform.lossyScale;
                Vector2 center = (Vector2)box.transform.position + new Vector2(box.offset.x * scale.x, box.offset.y * scale.y);
                Vector2 half = new Vector2(Mathf.Abs(box.size.x * scale.x) / 2f, Mathf.Abs(box.size.y * scale.y) / 2f);
                float enter;
                if (RayMeetsBox(origin, dir, center - half, center + half, out enter) && enter <= distance && enter < best)
                {
                    best = enter;
                    nearest.collider = box;
                    nearest.distance = enter;
                    nearest.point = origin + dir * enter;
                }
            }
            return nearest;
        }

        private static bool RayMeetsBox(Vector2 origin, Vector2 dir, Vector2 min, Vector2 max, out float enter)
        {
            float near = 0f;
            float far = float.PositiveInfinity;
            enter = 0f;
            float[] o = { origin.x, origin.y };
            float[] d = { dir.x, dir.y };
            float[] lo = { min.x, min.y };
            float[] hi = { max.x, max.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (Math.Abs(d[axis]) < 1e-12f)
                {
                    if (o[axis] < lo[axis] || o[axis] > hi[axis])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[axis] - o[axis]) / d[axis];
                float t2 = (hi[axis] - o[axis]) / d[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far)
                {
                    return false;
                }
            }
            enter = near;
            return true;
        }
    }

    public sealed class Canvas : Behaviour
    {
        [SerializeField]
        private Camera m_Camera;

        public Camera worldCamera
        {
            get { return m_Camera; }
            set { m_Camera = value; }
        }
    }

    /// <summary>Alpha for its children; blocksRaycasts false hides them from EventSystem raycasts.</summary>
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;
        [SerializeField]
        private bool m_BlocksRaycasts = true;
        [SerializeField]
        private bool m_IgnoreParentGroups;

        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }

        public bool ignoreParentGroups
        {
            get { return m_IgnoreParentGroups; }
            set { m_IgnoreParentGroups = value; }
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
