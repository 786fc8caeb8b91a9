/*
 * Stands in for the Unity engine's devices: pads, resources and sound, an orthographic camera,
 * falling bodies with box colliders, animators and sprites.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds what the host connects, presses and holds: a button pressed in a frame is down in that
    /// frame and up in the next; an axis holds its value for one frame.
    /// </summary>
    public static class Input
    {
        internal static string[] pads = new string[0];
        internal static HashSet<string> down = new HashSet<string>();
        internal static HashSet<string> up = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        public static string[] GetJoystickNames() => (string[])pads.Clone();
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => up.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;

        internal static void NextFrame()
        {
            up = down;
            down = new HashSet<string>();
            axes.Clear();
        }
    }

    public static class Resources
    {
        /// <summary>
        /// One clip per file in the build's Resources folder at path, in name order, each named
        /// after its file.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            return Directory.GetFiles(folder, "*.wav").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => new AudioClip { name = Path.GetFileNameWithoutExtension(f) }).OfType<T>().ToArray();
        }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// Stands in for the speakers: prints each clip it plays.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Console.WriteLine("Sound: " + clip.name + " at volume " + volumeScale.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// An orthographic view around its object's position; screen z is the distance in front of it.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public int pixelWidth = 1280;
        public int pixelHeight = 720;

        float unitsPerPixel => 2 * orthographicSize / pixelHeight;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x / unitsPerPixel + pixelWidth / 2f, offset.y / unitsPerPixel + pixelHeight / 2f, offset.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - pixelWidth / 2f) * unitsPerPixel, (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
        }
    }

    /// <summary>
    /// Falls under gravity until its box first meets another active object's box; there it stops
    /// and both objects' scripts get OnCollisionEnter.
    /// </summary>
    public class Rigidbody : Component
    {
        Vector3 velocity;
        bool landed;

        internal static void Step(float deltaTime)
        {
            List<GameObject> live = Engine.Live().ToList();
            foreach (Rigidbody body in live.Select(o => o.GetComponent<Rigidbody>()).Where(b => b != null && !b.landed).ToList())
            {
                body.velocity = body.velocity + new Vector3(0, -9.81f * deltaTime, 0);
                body.transform.position = body.transform.position + body.velocity * deltaTime;
                GameObject other = live.FirstOrDefault(o => o != body.gameObject && BoxCollider.Overlap(body.gameObject, o));
                if (other != null)
                {
                    body.landed = true;
                    Engine.SendAll(body.gameObject, "OnCollisionEnter", new Collision(other));
                    Engine.SendAll(other, "OnCollisionEnter", new Collision(body.gameObject));
                }
            }
        }
    }

    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal static bool Overlap(GameObject a, GameObject b)
        {
            BoxCollider boxA = a.GetComponent<BoxCollider>();
            BoxCollider boxB = b.GetComponent<BoxCollider>();
            if (boxA == null || boxB == null)
            {
                return false;
            }
            Vector3 gap = a.transform.position - b.transform.position;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(gap[i]) >= (boxA.size[i] + boxB.size[i]) / 2)
                {
                    return false;
                }
            }
            return true;
        }
    }

    public class Collision
    {
        internal Collision(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; }
    }

    /// <summary>
    /// Holds its named bool and trigger parameters; there is no state machine behind them.
    /// </summary>
    public class Animator : Behaviour
    {
        Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;

        internal override Component Copy(GameObject owner)
        {
            Animator copy = (Animator)base.Copy(owner);
            copy.parameters = new Dictionary<string, bool>(parameters);
            return copy;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene at the end of the frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.nextScene = sceneBuildIndex;
        }
    }
}
