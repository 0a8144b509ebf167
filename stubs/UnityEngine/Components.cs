// Stand-in for the Unity 4.6 engine (UnityEngine), not the engine itself: the components and assets the
// game's scripts use. Assets are blank named objects; renderers keep their settings and draw nothing;
// sound only records what was asked; 2D physics is the plainest kind (see Host); no 3D physics.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class Material : Object { }
    public class Font : Object { }

    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }

    // The scene gives each animator its states; the first is the entry state. A state that does not
    // loop goes back to the entry state once it has played its length.
    public class Animator : Component
    {
        List<string> names = new List<string>();
        List<float> lengths = new List<float>();
        List<bool> loops = new List<bool>();
        int current;
        double since;

        public void AddState(string name, float length, bool loop)
        {
            names.Add(name);
            lengths.Add(length);
            loops.Add(loop);
        }

        public string stateName
        {
            get { Advance(); return names[current]; }
        }

        public static int StringToHash(string name)
        {
            return name.GetHashCode();
        }

        // Switches at once; playing the state that already plays keeps its time.
        public void Play(int hash)
        {
            Advance();
            int state = names.FindIndex(n => StringToHash(n) == hash);
            if (state >= 0 && state != current)
            {
                current = state;
                since = Time.now;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
        {
            Advance();
            return new AnimatorStateInfo(names[current], lengths[current], (float)((Time.now - since) / lengths[current]));
        }

        void Advance()
        {
            if (!loops[current] && Time.now - since >= lengths[current] - 1e-6)
            {
                since += lengths[current];
                current = 0;
            }
        }

        internal override Component Copy()
        {
            Animator copy = (Animator)base.Copy();
            copy.current = 0;
            copy.since = Time.now;
            return copy;
        }
    }

    public struct AnimatorStateInfo
    {
        string stateName;
        public float length;
        public float normalizedTime;

        internal AnimatorStateInfo(string stateName, float length, float normalizedTime)
        {
            this.stateName = stateName;
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public bool IsName(string name)
        {
            return name == stateName;
        }
    }

    // No sound device: it only records what was asked (each Play and one-shot goes to Host.sounds).
    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying;

        public void Play()
        {
            isPlaying = true;
            Host.sounds.Add(clip);
        }

        public void Pause()
        {
            isPlaying = false;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Host.sounds.Add(clip);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TrailRenderer : Renderer
    {
        public float startWidth;
        public float endWidth;
    }

    public class LineRenderer : Renderer
    {
        internal Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center;
        public Vector2 size = new Vector2(1, 1);

        // The world box: position + center x scale, size x scale (a child's box follows its parent's facing).
        internal Rect box
        {
            get
            {
                Vector3 s = transform.scale, p = transform.position;
                float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
                return new Rect(p.x + center.x * s.x - w / 2, p.y + center.y * s.y - h / 2, w, h);
            }
        }
    }

    // Not kinematic: moves by its velocity and gains gravity x gravityScale each physics step.
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;
        public bool isKinematic;

        // Mass 1: the force acts for one frame.
        public void AddForce(Vector2 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
    }

    public struct RaycastHit2D
    {
        public Vector2 normal;
    }

    public class Camera : Component
    {
        public static Camera main
        {
            get
            {
                GameObject g = Host.objects.Find(o => o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
                return g == null ? null : g.GetComponent<Camera>();
            }
        }
    }

    // No 3D physics: a ray finds nothing.
    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 GetPoint(float distance)
        {
            return origin + direction * distance;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Rigidbody rigidbody;
    }

    public class Rigidbody : Component
    {
        public void AddForceAtPosition(Vector3 force, Vector3 position) { }
    }

    public class CapsuleCollider : Component { }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance)
        {
            hit = new RaycastHit();
            return false;
        }
    }
}
