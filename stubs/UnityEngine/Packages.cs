// Stand-in for Unity's packages, as plain components, and its scene manager.
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        static Dictionary<string, Action> scenes = new();
        static Scene active;
        public static void Add(string name, Action build) => scenes[name] = build;
        public static Scene GetActiveScene() => active;

        /// <summary>
        /// Builds the scene at once, during this call, whereas Unity finishes LoadScene on the next
        /// frame. An unregistered name throws here.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.objects.ToList().ForEach(Object.Destroy);
            active = new Scene(sceneName);
            scenes[sceneName]();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace TMPro
{
    public class TMP_Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Component
    {
        public float intensity;
    }
}

namespace UnityEngine.U2D
{
    public class SpriteShapeController : Component
    {
        public Spline spline = new();
    }

    public class Spline
    {
        List<Vector3> positions = new(), leftTangents = new();
        public int GetPointCount() => positions.Count;
        public Vector3 GetPosition(int index) => positions[index];
        public void SetPosition(int index, Vector3 point) => positions[index] = point;
        public Vector3 GetLeftTangent(int index) => leftTangents[index];
        public void SetLeftTangent(int index, Vector3 tangent) => leftTangents[index] = tangent;

        public void InsertPointAt(int index, Vector3 point)
        {
            positions.Insert(index, point);
            leftTangents.Insert(index, default);
        }
    }
}
