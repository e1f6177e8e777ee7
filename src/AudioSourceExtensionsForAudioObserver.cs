/*
 * Gives AudioSource a get-or-add for the AudioObserver on its GameObject.
 */
using UnityEngine;

public static class AudioSourceExtensionsForAudioObserver
{
	public static AudioObserver RegisterAudioObserver(this AudioSource source)
	{
		AudioObserver audioObserver = source.gameObject.GetComponent<AudioObserver>();
		// Unity's overloaded equality also treats destroyed components as null.
		if (null == audioObserver)
		{
			audioObserver = source.gameObject.AddComponent<AudioObserver>();
		}
		return audioObserver;
	}
}
