using UnityEngine;

/// <summary>
/// Holds the game's two audio sources, the background music and the effects.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    public AudioSource bgmAudio;
    public AudioSource fxAudio;
}
