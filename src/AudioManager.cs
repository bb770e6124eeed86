/*
 * Plays one of three clips through the AudioSource, one method per game event, each as a one-shot
 * reached through MonoSingleton's instance.
 */
using UnityEngine;

public class AudioManager : MonoSingleton<AudioManager>
{
    public AudioSource audioSource;
    public AudioClip hetVang;
    public AudioClip startPlant;
    public AudioClip havert;

    /// <summary>
    /// Out of gold.
    /// </summary>
    public void HetVang()
    {
        audioSource.PlayOneShot(hetVang);
    }

    public void StartPlant()
    {
        audioSource.PlayOneShot(startPlant);
    }

    public void Havert()
    {
        audioSource.PlayOneShot(havert);
    }
}
