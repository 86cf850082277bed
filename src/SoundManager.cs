/*
 * Plays music and pooled sound effects and sets mixer volumes, from one manager loaded from a
 * prefab resource. The first AudioSource on the object plays music. The rest form a pool for
 * one-shot and looped sounds, which reuses an idle source or else the one started earliest. Volume
 * properties convert between 0–1 values and mixer decibels. The component stays disabled except
 * while a music fade runs, since Update does nothing else; when the fade ends it disables itself
 * and invokes the caller's callback.
 */
using UnityEngine.Audio;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
  //Variables:
  [SerializeField]
  private AudioMixer Mixer;    

  private AudioSource MusicAudioSource;
  private AudioSource[] SoundAudioSources;
  /// <summary>
  /// Time.time at which each pool source last started; when every source is busy, the earliest one
  /// is reused.
  /// </summary>
  private float[] SoundsStartTimes;

  private static SoundManager _Instance;
  
  //Private Variables
  private float MusicFadeTimer; 
  /// <summary>
  /// Fade length in seconds; dividing the remaining timer by it gives the interpolation factor.
  /// </summary>
  private float Duration; 
  private System.Action MusicFadeFinishCallback; 
  private float OldVolume; 
  private float NewVolume; 
  private int CurrentSoundSourceIndex; 

  //Methods:
  private SoundManager()
  {
  }

  public float MasterVolume
  {
    get
    {
      float VolumeDB;
      // A missing exposed parameter is logged as an error, but the getter still converts and
      // returns a value.
      bool IsFound = Mixer.GetFloat("MasterVolume", out VolumeDB);

      if (!IsFound)
      {
        Debug.LogError("MasterVolume parameter not found.");
      }

      return ConvertDBTo01Volume(VolumeDB);
    }
    set
    {
      bool IsFound = Mixer.SetFloat("MasterVolume", Convert01VolumetoDB(value));

      if (!IsFound)
      {
        Debug.LogError("MasterVolume parameter not found.");
      }
    }
  }

  public float MusicVolume
  {
    get
    {
      float VolumeDB;
      bool IsFound = Mixer.GetFloat("MusicVolume", out VolumeDB);

      if (!IsFound)
      {
        Debug.LogError("MusicVolume parameter not found.");
      }

      return ConvertDBTo01Volume(VolumeDB);
    }
    set
    {
      bool IsFound = Mixer.SetFloat("MusicVolume", Convert01VolumetoDB(value));

      if (!IsFound)
      {
        Debug.LogError("MusicVolume parameter not found.");
      }
    }
  }

  public float SoundVolume
  {
    get
    {
      float VolumeDB;
      bool IsFound = Mixer.GetFloat("SoundVolume", out VolumeDB);

      if (!IsFound)
      {
        Debug.LogError("SoundVolume parameter not found.");
      }

      return ConvertDBTo01Volume(VolumeDB);
    }
    set
    {
      bool IsFound = Mixer.SetFloat("SoundVolume", Convert01VolumetoDB(value));

      if (!IsFound)
      {
        Debug.LogError("SoundVolume parameter not found.");
      }
    }
  }

  private float Convert01VolumetoDB(float Value)
  {
    // Maps 0..1 to -80..0 dB through a square root: 1 gives 0 dB, 0.25 gives (0.5 - 1) * 80 = -40
    // dB, and 0 gives -80 dB.
    return (Mathf.Pow(Value, 0.5f) - 1.0f) * 80.0f;
  }

  private float ConvertDBTo01Volume(float Value)
  {
    // Inverse of Convert01VolumetoDB: -40 dB gives (-0.5 + 1) squared = 0.25.
    return Mathf.Pow(Value / 80.0f + 1.0f, 2.0f);
  }

  public static SoundManager Instance
  {
    get
    {
      if (_Instance == null)
      {
        // Awake runs inside Instantiate, so the prefab must already carry this component and its
        // AudioSources.
        GameObject SoundMngr = Instantiate(Resources.Load<GameObject>("Managers/Sound Manager"));
        _Instance = SoundMngr.GetComponent<SoundManager>();

        DontDestroyOnLoad(SoundMngr);
      }

      return _Instance;
    }
  }

  void Awake()
  {
    AudioSource[] AudioSources = GetComponents<AudioSource>();

    // The first AudioSource is reserved for music, so component order on the prefab matters, and
    // at least one source is required.
    MusicAudioSource = AudioSources[0];

    // Every other source joins the sound pool; for example, 5 sources give 1 music source and 4
    // sound slots.
    SoundAudioSources = new AudioSource[AudioSources.Length - 1];
    SoundsStartTimes = new float[SoundAudioSources.Length];

    for (short i = 0; i < AudioSources.Length - 1; i++)
    {
      SoundAudioSources[i] = AudioSources[i + 1];
    }

    // Starts disabled so that Update, which only advances the fade, stays idle until SetMusicFade
    // enables it.
    enabled = false;
  }

  void Update()
  {
    ProcessMusicFade();
  }

  public void InitializeSoundSettings()
  {
    // Only music and sound volumes are taken from settings here; master volume is left as it is.
    MusicVolume = GameManager.Instance.GameSettings.Data.MusicVolume;
    SoundVolume = GameManager.Instance.GameSettings.Data.SoundVolume;
  }
  
  public void StopEverything()
  {
    StopMusic();

    for (short i = 0; i < SoundAudioSources.Length; i++)
    {
      SoundAudioSources[i].Stop();
    }
  }

  public void PlayMusic(AudioClip Clip)
  {
    PlayMusic(Clip, true);
  }

  public void PlayMusic(AudioClip Clip, bool Loop)
  {
    // Asking for the clip that is already playing does nothing; a source that holds the same clip
    // but is not playing gets Play called again.
    if (MusicAudioSource.isPlaying && MusicAudioSource.clip == Clip)
    {
      return;
    }

    MusicAudioSource.clip = Clip;
    MusicAudioSource.loop = Loop;
    MusicAudioSource.Play();
  }

  public void StopMusic()
  {
    MusicAudioSource.Stop();
  }

  public void PauseMusic()
  {
    if (MusicAudioSource.isPlaying)
    {
      MusicAudioSource.Pause();
    }
  }

  public void ResumeMusic()
  {
    if (!MusicAudioSource.isPlaying)
    {
      MusicAudioSource.Play();
    }
  }

  public void SetMusicAttenuation(float Value)
  {
    MusicAudioSource.volume = Value;
  }

  public void SetMusicFade(float NewVolume, float Duration, System.Action MusicFadeFinishCallback)
  {
    // No fade starts when music is not playing, and the callback is then never invoked.
    if (!MusicAudioSource.isPlaying)
    {
      return;
    }

    this.Duration = Duration;
    this.MusicFadeTimer = Duration;
    // Fades from the source's current volume; a new call replaces a running fade and its callback.
    this.OldVolume = MusicAudioSource.volume;
    this.NewVolume = NewVolume;
    this.MusicFadeFinishCallback = MusicFadeFinishCallback;

    enabled = true;
  }

  private void ProcessMusicFade()
  {
    MusicFadeTimer -= Time.deltaTime;

    // The timer counts down, so the factor moves from 1 (OldVolume) to 0 (NewVolume). Example: Old
    // 1, New 0, Duration 2, timer 1.5 gives 0.75. Lerp clamps, so overshooting lands exactly on
    // NewVolume.
    SetMusicAttenuation(Mathf.Lerp(NewVolume, OldVolume, MusicFadeTimer / Duration));

    if (MusicFadeTimer <= 0.0f)
    {
      // Disabled before the callback runs, so a callback that starts a new fade re-enables the
      // component.
      enabled = false;

      if (MusicFadeFinishCallback != null)
      {
        MusicFadeFinishCallback.Invoke();
      }
    }
  }

  public void PlaySound(AudioClip Clip)
  {
    // Defaults are full volume, centre pan and normal pitch.
    PlaySound(Clip, 1.0f, 0.0f, 1.0f);
  }

  public void PlaySound(AudioClip Clip, float Pitch)
  {
    PlaySound(Clip, 1.0f, 0.0f, Pitch);
  }

  public void PlaySound(AudioClip Clip, float Volume, float Pan)
  {
    PlaySound(Clip, Volume, Pan, 1.0f);
  }

  public void PlaySound(AudioClip Clip, float Volume, float Pan, float Pitch)
  {
    // An idle source, or when all are busy the one started earliest, which is cut off and reused.
    int FreeIndex = FindFreeSoundAudioSourceIndex();

    SoundAudioSources[FreeIndex].clip = Clip;
    SoundAudioSources[FreeIndex].volume = Volume;
    SoundAudioSources[FreeIndex].panStereo = Pan;
    SoundAudioSources[FreeIndex].pitch = Pitch;
    // Reset because the same slot may last have been used by PlaySoundLooped.
    SoundAudioSources[FreeIndex].loop = false;
    SoundAudioSources[FreeIndex].Play();

    SoundsStartTimes[FreeIndex] = Time.time;
  }

  public AudioSource PlaySoundLooped(AudioClip Clip)
  {
    return PlaySoundLooped(Clip, 1.0f);
  }

  public AudioSource PlaySoundLooped(AudioClip Clip, float Volume)
  {
    int FreeIndex = FindFreeSoundAudioSourceIndex();

    SoundAudioSources[FreeIndex].clip = Clip;
    SoundAudioSources[FreeIndex].volume = Volume;
    SoundAudioSources[FreeIndex].pitch = 1.0f;
    SoundAudioSources[FreeIndex].loop = true;
    SoundAudioSources[FreeIndex].Play();

    SoundsStartTimes[FreeIndex] = Time.time;

    // Returned so the caller can stop the loop; until then the slot counts as busy and is
    // reclaimed only as the oldest.
    return SoundAudioSources[FreeIndex];
  }
    
  public AudioSource FindPlayingClipInSoundAudioSources(AudioClip Clip)
  {
    for (short i = 0; i < SoundAudioSources.Length; i++)
    {
      // Returns the first pool source playing this clip, or null; the music source is not
      // searched.
      if (SoundAudioSources[i].isPlaying && SoundAudioSources[i].clip == Clip)
      {
        return SoundAudioSources[i];
      }
    }

    return null;
  }

  private int FindFreeSoundAudioSourceIndex()
  {
    for (short i = 0; i < SoundAudioSources.Length; i++)
    {
      if (!SoundAudioSources[i].isPlaying)
      {
        return i;
      }
    }

    Debug.LogWarning("There is no free sound AudioSources available.");

    // All sources busy: fall back to the earliest-started source, even if it is looping.
    return FindOldestSoundAudioSourceIndex();
  }

  private int FindOldestSoundAudioSourceIndex()
  {
    float OldestStartTime = float.MaxValue;
    int OldestIndex = 0;

    for (short i = 0; i < SoundsStartTimes.Length; i++)
    {
      // Strict less-than keeps the lowest index when start times are equal.
      if (SoundsStartTimes[i] < OldestStartTime)
      {
        OldestIndex = i;
        OldestStartTime = SoundsStartTimes[i];
      }
    }

    return OldestIndex;
  }
}
