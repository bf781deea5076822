// Stand-in for Unity's UI (Graphic, Image, RawImage, Text), SceneManagement and AI (NavMeshAgent)
// modules. A fade takes its alpha at once; scene loads are carried out by Engine at the end of the
// frame. Not Unity.
using System;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            color.a = alpha;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Text : Graphic
    {
        public string text = "";
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex);
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(Array.FindIndex(Engine.Scenes, s => s.name == sceneName));
        }

        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.Scenes[Engine.ActiveScene].name, buildIndex = Engine.ActiveScene };
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
    }
}
