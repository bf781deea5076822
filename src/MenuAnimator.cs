/*
 * Slides a menu in with iTween from 400 units left of its Awake position each time it is enabled,
 * and snaps it back to that position on disable. ResetPosition replays a slide from the offset
 * position toward the position the menu had when last enabled.
 */
using UnityEngine;

public class MenuAnimator : MonoBehaviour
{
    private Vector3 startPosition;
    private Vector3 awakePosition;
    private Vector3 secondPosition;
    private float speed = 10.0f;
    // Use this for initialization
    void Awake ()
    {
        awakePosition = gameObject.transform.position;
    }

    public void ResetPosition()
    {
        gameObject.transform.position = secondPosition;
        // The tween time is speed times this frame's deltaTime, so it depends on frame rate; at 60
        // frames per second it is about 0.17 seconds.
        iTween.MoveTo(gameObject, startPosition, speed * Time.deltaTime);
    }

    void OnEnable()
    {
        startPosition = gameObject.transform.position;
        secondPosition = awakePosition;
        secondPosition.x -= 400;
        gameObject.transform.position = secondPosition;
        iTween.MoveTo(gameObject, awakePosition, speed * Time.deltaTime);

        
    }

    void OnDisable()
    {
        // Resets the menu to it's inital position
        gameObject.transform.position = awakePosition;
    }
}
