// Stand-in for the iTween tweening plug-in: MoveTo and RotateTo move an object's position or Euler
// rotation linearly to the target over seconds of scaled time (angles the short way round). A new
// tween of the same kind on an object replaces the old one; a time of 0 lands at once.
using System;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private bool rotate;
    private Vector3 from, to;
    private float time, elapsed;

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, false, position, time);
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Launch(target, true, rotation, time);
    }

    private static void Launch(GameObject target, bool rotate, Vector3 to, float time)
    {
        iTween tween = target.components.OfType<iTween>().FirstOrDefault(t => t.rotate == rotate && !Engine.Doomed.Contains(t)) ?? target.AddComponent<iTween>();
        tween.rotate = rotate;
        tween.from = rotate ? target.transform.eulerAngles : target.transform.position;
        tween.to = to;
        tween.time = time;
        tween.elapsed = 0f;
        tween.Apply();
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        Apply();
    }

    private void Apply()
    {
        float t = time <= 0f ? 1f : Math.Min(1f, elapsed / time);
        if (rotate)
        {
            transform.eulerAngles = new Vector3(Turn(from.x, to.x, t), Turn(from.y, to.y, t), Turn(from.z, to.z, t));
        }
        else
        {
            transform.position = from + (to - from) * t;
        }
        if (t >= 1f)
        {
            Destroy(this);
        }
    }

    private static float Turn(float a, float b, float t)
    {
        float delta = ((b - a) % 360f + 540f) % 360f - 180f;
        return a + delta * t;
    }
}
