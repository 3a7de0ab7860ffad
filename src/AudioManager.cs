/*
 * Adds one AudioSource per BGM clip and per SE clip to this object, and plays them according to
 * the toggles cached in DataManager. Only the first BGM source is played or stopped. Se indexes
 * sources by the SeIndex value, so the enum order must match seClips.
 */
using UnityEngine;

public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    [SerializeField]
    AudioClip[] bgmClips;
    AudioSource[] bgmSources;

    [SerializeField]
    AudioClip[] seClips;
    AudioSource[] seSources;

    int breakJailSum;

    private void Awake()
    {
        if (CheckInstance())
        {
            InitBgm();
            InitSe();
        }
    }
    void InitBgm()
    {
        bgmSources = new AudioSource[bgmClips.Length];

        for (int i = 0; i < bgmClips.Length; i++)
        {
            bgmSources[i] = gameObject.AddComponent<AudioSource>();
            bgmSources[i].clip = bgmClips[i];
            bgmSources[i].loop = true;
            bgmSources[i].volume = 0.75f;
        }
        // Starts the first track right away if BGM is enabled.
        CheckBgm();
    }
    /// <summary>
    /// 再生中であれど、オフにしていたら止める・元々再生されていなくともオンにしていたら再生する
    /// </summary>
    public static void CheckBgm()
    {
        if (DataManager.IsBgm)
        {
            // The guard keeps a track that is already playing from restarting at its beginning.
            if (!Instance.bgmSources[0].isPlaying)
            {
                  Instance.bgmSources[0].Play();
            }
        }
        else
            StopBgm();
    }
    public static void StopBgm()
    {
        if (Instance.bgmSources[0].isPlaying)
        {
            Instance.bgmSources[0].Stop();
        }
    }

    void InitSe()
    {
        seSources = new AudioSource[seClips.Length];

        for (int i = 0; i < seClips.Length; i++)
        {
            seSources[i] = gameObject.AddComponent<AudioSource>();
            seSources[i].clip = seClips[i];
            seSources[i].loop = false;
            // The first SE clip plays quieter (0.25) than the others (0.55).
            if (i == 0) seSources[i].volume = .25f;
            else seSources[i].volume = .55f;
        }
    }

    /// <summary>
    /// 指定したIndexのSEを再生する
    /// </summary>
    /// <param name="seIndex"></param>
    public static void Se(SeIndex seIndex)
    {
        if (!DataManager.IsSe) return;

        Instance.seSources[(int)seIndex].Play();
    }
    /// <summary>
    /// 短い
    /// </summary>
    /// <param name="i"></param>
    public static void ShortVibe(int i = 0)
    {
        if (!DataManager.IsVibe) return;
    }
    /// <summary>
    /// 長い
    /// </summary>
    public static void Vibe()
    {
        if (!DataManager.IsVibe) return;

        // Plays only when the user toggle is on and the device supports vibration, both checked by
        // DataManager.IsVibe.
        Handheld.Vibrate();
    }
}
