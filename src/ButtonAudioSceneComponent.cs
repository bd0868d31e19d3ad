/*
 * Listener methods that set the shared audio source's clip to the press or unpress clip and play
 * it, so starting a sound also cuts off the one before it.
 */
using VallezaFramework;
using UnityEngine;

/// <summary>
/// Plays the button press and unpress clips for every menu.
/// </summary>
public class ButtonAudioSceneComponent : SceneComponent
{
    public AudioSource audioSource;
    public AudioClip pressClip;
    public AudioClip unpressClip;

    public override void StartComponent()
    {
    }

    [AddListenerEvent]
    public void PlayButtonPressAudio()
    {
        audioSource.clip = pressClip;
        audioSource.Play();
    }

    [AddListenerEvent]
    public void PlayButtonUnpressAudio()
    {
        audioSource.clip = unpressClip;
        audioSource.Play();
    }

    public override void EndComponent()
    {
    }
}
