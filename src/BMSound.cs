/*
 * Plays named audio clips through pools of AudioSource objects, with numbered background-music
 * channels alongside one-shot or looping sound effects. A singleton asset maps each clip name to
 * its own pool, and Initialize must run before any lookup, since it fills that map and creates the
 * shared parent that new sources hang under. Sound-effect calls reuse an idle source in the pool
 * or add one, unless the pool has a cap. Background music assigns a pool to a channel and
 * crossfades with HOTween sequences keyed by channel, so each new call on a channel first
 * completes any fade still running there.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PriveLio;
using PriveLio.Diagnostics;
using Holoville.HOTween;

///////////////////////////////////////////////////////////////
// class BMSound
public class BMSound : ScriptableObject
{
	//
	// Static
	//
	private const string themeSettingsAssetName = "BMSoundSettings";	// asset name
	private const string themeSettingsPath = "Resources";
	private const string themeSettingsAssetExtension = ".asset"; 
    /// <summary>
    /// Loaded from the BMSoundSettings asset in a Resources folder on first access; if that fails,
    /// an empty in-memory instance with no clips is used.
    /// </summary>
    static BMSound instance;
    public static BMSound Instance
    {
        get
        {
            if (instance == null)
            {
				instance = Resources.Load (themeSettingsAssetName) as BMSound;
                if (instance == null)
                    instance = CreateInstance<BMSound>();
            }

            return instance;
        }
    }

    [NonSerialized]
    public static Transform soundParent = null;

    //
	// Member
	//

    // ClipInfo
    class ClipInfo
    {
        /// <summary>
        /// Each pool serves one clip, and a source's volume above zero is what marks it as playing.
        /// </summary>
        public List<AudioSource> sources = new List<AudioSource>();
        /// <summary>
        /// Zero means the pool has no cap and grows whenever every source is busy.
        /// </summary>
        public int maxCnt;
        public AudioClip clip;

        /// <summary>
        /// Tests volume rather than AudioSource.isPlaying, so a source cleared by Stop reads as
        /// idle, while one whose non-looping clip ended by itself keeps its volume and still reads
        /// as playing.
        /// </summary>
        public bool IsPlaying
        {
            get
            {
                for (int i = 0; i < sources.Count; i++)
                {
                    if (sources[i].volume > 0)
                        return true;
                }
                return false;
            }
        }

        public ClipInfo(AudioClip _clip, int max = 0)
        {
            clip = _clip;
            SetMaxChannel(max);
        }

        /// <summary>
        /// Only ever adds sources: with two sources and max 4 it creates clip_2 and clip_3, and
        /// lowering max removes none.
        /// </summary>
        public void SetMaxChannel(int max)
        {
            maxCnt = max;

            if (maxCnt > 0)
            {
                for (int i = sources.Count; i < max; i++)
                    sources.Add(CreateAudioSource(clip.name + "_" + sources.Count));
            }
        }

        /// <summary>
        /// Grows the pool until the index exists, so an empty pool asked for index 0 gets a silent
        /// source named clip_0; the BGM tweens rely on this to always target source 0.
        /// </summary>
        public AudioSource GetPlayer(int idx = 0)
        {
            if (sources.Count <= idx)
            {
                for (int i = sources.Count; i < idx + 1; i++)
                    sources.Add(CreateAudioSource(clip.name + "_" + sources.Count));
            }
            return sources[idx];
        }

        public void SetVolume(float vol)
        {
            for (int i = 0; i < sources.Count; i++)
                sources[i].volume = vol;
        }

        void PlayClip(AudioSource s, float vol, bool loop, float pitch = 1.0f)
        {
            s.clip = clip;
            s.loop = loop;
            s.volume = vol;
            s.pitch = pitch;
            s.Play();
        }

        /// <summary>
        /// Takes the first source whose isPlaying is false; if all are busy, a capped pool skips
        /// the request (maxCnt 2 with two playing means a third call returns false), while an
        /// uncapped one adds a source.
        /// </summary>
        public bool Play(float volume, bool loop, float pitch = 1.0f)
        {
            AudioSource s = null;

            for (int i = 0; i < sources.Count; i++)
            {
                if (!sources[i].isPlaying)
                {
                    s = sources[i];
                    break;
                }
            }

            if (s == null)
            {
                if (maxCnt > 0)
                {
                    // Reads the static field that Instance sets, so Instance must have been read
                    // before a capped pool overflows.
                    if (instance.warnOnSkip)
                        Debug.LogWarning("BMSoundHelper : ChannelCount(" + maxCnt + ") for clip[" + clip.name + "] exceeded. skipping..");

                    return false;
                }
                else
                {
                    s = CreateAudioSource(clip.name + "_" + sources.Count);
                    sources.Add(s);
                }
            }

            PlayClip(s, volume, loop, pitch);
            return true;
        }

        /// <summary>
        /// Volume is zeroed along with Stop so IsPlaying reports false afterwards.
        /// </summary>
        public void Stop()
        {
            for(int i = 0 ; i < sources.Count ; i++ )
            {
                if (sources[i].isPlaying)
                {
                    sources[i].volume = 0;
                    sources[i].Stop();
                }
            }
        }

        public void SetPitch(float amount)
        {
            for( int i = 0 ; i < sources.Count ; i++ )
            {
                sources[i].pitch = amount;
            }
        }

        /// <summary>
        /// Sources start at volume 0 so they count as idle until played.
        /// </summary>
        AudioSource CreateAudioSource(string name = null)
        {
            GameObject go = new GameObject(name);
            AudioSource src = go.AddComponent<AudioSource>();
            src.volume = 0;
            go.transform.parent = soundParent;
            return src;
        }
    }

    /// <summary>
    /// Clip names become the lookup keys, so two clips with the same name make Initialize throw on
    /// Dictionary.Add.
    /// </summary>
    public AudioClip[] audioClips;
    [NonSerialized] 
    Dictionary<string,ClipInfo> clipDic = new Dictionary<string,ClipInfo>();

    /// <summary>
    /// Indexed by channel number; entries may be null where channels were padded but never given a
    /// clip.
    /// </summary>
    List<ClipInfo> clipsForBGM = new List<ClipInfo>();
    public bool warnOnSkip = true;

    public float VolumeOfBGM
    {
        // Reads channel 0's first source, so it throws before any BGM channel exists or while
        // channel 0 is empty.
        get { return clipsForBGM[0].GetPlayer(0).volume; }
        set
        {
            for (int i = 0; i < clipsForBGM.Count; i++) 
            {
                if (clipsForBGM[i] != null)
                    clipsForBGM[i].GetPlayer(0).volume = value;
            }
        }
    }

    void OnEnable()
    {
        DontDestroyOnLoad(this);
    }

    // 초기화
    public void Initialize()
    {
        // Without a clip array, no parent object is created and the map stays empty; calling this
        // twice throws because the same names are added again.
        if (audioClips == null)
            return;

        if (soundParent == null)
        {
            soundParent = new GameObject("+BMSound").transform;
            DontDestroyOnLoad(soundParent);
        }

        foreach (AudioClip c in audioClips)
        {
            if(c != null)
                clipDic.Add(c.name, new ClipInfo(c));
        }
    }

    /// <summary>
    /// Changes every pool not currently assigned to a BGM channel, on all of its sources.
    /// </summary>
    public void SetVolumeSFX(float volumeSFX)
    {
        foreach (ClipInfo info in clipDic.Values)
        {
            if (clipsForBGM.IndexOf(info) == -1)
                info.SetVolume(volumeSFX);
        }
    }
    /// <summary>
    /// Only source 0 of each channel is set, the one the fade tweens drive.
    /// </summary>
    public void SetVolumeBGM(float volumeBGM)
    {
        for (int i = 0; i < clipsForBGM.Count; i++)
        {
            if (clipsForBGM[i] != null)
                clipsForBGM[i].GetPlayer(0).volume = volumeBGM;
        }
    }

    //
	// BGM
	//
    public void PlayBGM(string clipName, float volume = 1, int channel = 0, bool loop = true, bool useFade = true)
    {
        // Returns at once while NativeInterface.IsMusicPlaying() is true, leaving channels
        // untouched.
        if (NativeInterface.IsMusicPlaying())
        {
            return;
        }

        // Pads with nulls so the channel index exists: an empty list and channel 2 give [null,
        // null, null].
        while (clipsForBGM.Count <= channel)
        {
            clipsForBGM.Add(null);
        }
        ClipInfo prevClip = clipsForBGM[channel];
        ClipInfo curClip = FindClipInfoByName(clipName);

        if (curClip == null)
        {
            Debugger.LogError("BMSound.PlayBGM fail : clip not found " + clipName);
            return;
        }
        // The channel is reassigned before any fade, so from here the previous clip is treated as
        // a sound effect by SetVolumeSFX.
        clipsForBGM[channel] = curClip;

        // Completing a sequence with this id runs its remaining callbacks, so a half-finished fade
        // on this channel ends before the new one is built.
        HOTween.Complete("BGM_Fade_" + channel);
        if (useFade )
        {
            // The clip already playing on this channel goes on playing.
            if (prevClip == curClip && curClip.IsPlaying)
                return;

            // Order: fade the previous clip to 0 over 0.5 s, pause 0.3 s, start the new clip silent,
            // tween it to volume over 0.5 s, then stop the previous clip. That is up to 1.3 s in
            // total.
            Sequence sequenceTween = new Sequence(new SequenceParms().Id("BGM_Fade_" + channel));
            // The fade-out and pause are added only while the previous clip is still playing;
            // otherwise the new clip starts at once.
            if (prevClip != null && prevClip.IsPlaying)
            {
                sequenceTween.Append(HOTween.To(
                    prevClip.GetPlayer(0), 
                    0.5f, 
                    "volume", 
                    0f));
                sequenceTween.AppendInterval(0.3f);
            }
			sequenceTween.AppendCallback (delegate {
                curClip.Play(0f, loop);
				});
            // Raises source 0 of the new pool from the zero volume it was started at.
            sequenceTween.Append(HOTween.To(
                curClip.GetPlayer(0), 
                0.5f, 
                "volume", 
                volume));
            if (prevClip != null && prevClip.IsPlaying)
            {
				sequenceTween.AppendCallback( delegate {
                    prevClip.Stop();
					});
            }
            sequenceTween.Play();
        }
        else
        {
            // Without a fade, the previous clip is stopped even when it is the same pool, so the
            // same music restarts from the beginning.
            if(prevClip != null )
                prevClip.Stop();
            curClip.Play(volume, loop);
        }
    }

    /// <summary>
    /// The clip stays assigned to the channel after stopping, so IsPlayingBGM turns false while the
    /// channel still maps to it.
    /// </summary>
    public void StopBGM(int channel = 0, bool useFade = true, float fadeTime = 0.5f)
    {
        // Unknown channels, and channels padded but never given a clip, are a no-op.
        if (clipsForBGM.Count <= channel || clipsForBGM[channel] == null)
            return;

        ClipInfo clip = clipsForBGM[channel];
        Debugger.Assert(clip != null);

        // A crossfade still under way is finished first, so the clip it would start is stopped too.
        HOTween.Complete("BGM_Fade_" + channel);
        if (clip.IsPlaying)
        {
            if (useFade)
            {
                Sequence sequenceTween = new Sequence(new SequenceParms().Id("BGM_Fade_" + channel));
                // Only source 0 is faded; the callback then stops every source in the pool.
                sequenceTween.Append(HOTween.To(
                    clip.GetPlayer(0), 
                    fadeTime, 
                    "volume", 
                    0f));
                
                sequenceTween.AppendCallback( delegate {
                    clip.Stop();
                    });
                
                sequenceTween.Play();
            }
            else
            {
                clip.Stop();
            }
        }
    }

    /// <summary>
    /// Each channel fades over the default 0.5 seconds.
    /// </summary>
    public void StopBGMAll(bool useFade = true)
    {
        for (int i = 0; i < clipsForBGM.Count; i++)
            StopBGM(i, useFade);
    }

    //
	// SFX
	//
    public void Play(string clipName, float volume = 1, bool loop = false, float pitch = 1.0f)
    {
        // An unknown name triggers the lookup's assertion and plays nothing; the false that a
        // capped pool returns is discarded here.
        ClipInfo clip = FindClipInfoByName(clipName);
        if (clip != null)
            clip.Play(volume, loop, pitch);
    }

    public void Stop(string clipName)
    {
        ClipInfo clip = FindClipInfoByName(clipName);
        if (clip != null)
            clip.Stop();
    }

    /// <summary>
    /// Stops BGM pools as well, with no fade and without completing fade sequences already running.
    /// </summary>
    public void StopAll()
    {
        foreach (ClipInfo info in clipDic.Values)
        {
            info.Stop();
        }
    }

    public bool IsPlayingBGM(int channel = 0)
    {
        // Negative or never-used channels report false.
        if (channel < 0 || clipsForBGM.Count <= channel)
            return false;

        ClipInfo info = clipsForBGM[channel];
        if(info != null)
            return info.IsPlaying;
        return false;
    }

    public bool IsPlaying(string clipName)
    {
        ClipInfo info = FindClipInfoByName(clipName);
        if(info != null)
            return info.IsPlaying;
        return false;
    }

    public void SetMaxChannelForClip(string clipName, int maxChn)
    {
        ClipInfo clip = FindClipInfoByName(clipName);
        // Only pre-creates or caps sources for later Play calls; sources already playing are left
        // alone.
        if (clip != null)
            clip.SetMaxChannel(maxChn);
    }

	/// <summary>
	/// With a fade, only source 0's pitch is tweened over 0.5 seconds under an id per clip name;
	/// without one, every source's pitch is set at once.
	/// </summary>
	public void SetPitch(string clipName, float amount, bool useFade = true){
		ClipInfo clip = FindClipInfoByName(clipName);
		if (clip != null) {
			HOTween.Complete("SetPitch_"+clipName);
			if (useFade) {
				Sequence sequenceTween = new Sequence(new SequenceParms().Id("SetPitch_" + clipName));
				sequenceTween.Append(HOTween.To(
					clip.GetPlayer(0), 
					0.5f, 
					"pitch", 
					amount));
				sequenceTween.Play();
			}else{
				clip.SetPitch(amount);
			}
		}
	}


	/// <summary>
	/// An unknown name raises a Debugger assertion and returns null, which every caller checks.
	/// </summary>
	ClipInfo FindClipInfoByName(string clipName)
    {
        if (clipDic.ContainsKey(clipName))
            return clipDic[clipName];

        Debugger.Assert(false, "Can't found audio clip - " + clipName);

        return null;
    }
}
