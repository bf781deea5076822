using UnityEngine;

/// <summary>
/// Plays the level's jingles on the "SFX Manager" object's AudioSource.
/// </summary>
public class SFXManager : MonoBehaviour
{
    public AudioClip levelFailedClip;
    public AudioClip levelCompleteClip;
    private AudioSource audioSource;

    void Awake ()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
    }

    public void GotCaught()
    {
        Play(levelFailedClip);
    }

    public void LevelComplete()
    {
        Play(levelCompleteClip);
    }

    private void Play(AudioClip clip)
    {
        audioSource.clip = clip;
        audioSource.Play();
    }
}
