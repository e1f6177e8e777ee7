using UnityEngine;

/// <summary>
/// Sits on an audio source's object to watch it; one per object
/// (AudioSourceExtensionsForAudioObserver.RegisterAudioObserver adds it).
/// </summary>
public class AudioObserver : MonoBehaviour
{
}
