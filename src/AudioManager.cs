/*
 * Keeps one persistent audio manager that plays named sound effects and background music from two
 * inspector-filled Sound arrays. Awake keeps the first instance and destroys later copies, and
 * Start gives each Sound its own child AudioSource before reading the saved music and sound
 * switches from DataStorage. Music runs as a chain: enableMusic plays a random track and schedules
 * playNextTrack for when that clip ends, and playNextTrack calls enableMusic again.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{

    public static AudioManager instance;

    [SerializeField]
    Sound[] sounds;

    [SerializeField]
    Sound[] music;

    public bool soundEnabled = true;
    public bool musicEnabled = true;

    void Awake()
    {
        if (instance != null)
        {
            if (instance != this)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            GameObject _go = new GameObject("Sound_" + i + "_" + sounds[i].name);
            _go.transform.SetParent(this.transform);
            sounds[i].SetSource(_go.AddComponent<AudioSource>());
        }

        for (int i = 0; i < music.Length; i++)
        {
            GameObject _go = new GameObject("Sound_" + i + "_" + music[i].name);
            _go.transform.SetParent(this.transform);
            music[i].SetSource(_go.AddComponent<AudioSource>());
        }
        // Needs DataStorage.data to be set already, as its Awake does.
        musicEnabled = DataStorage.data.isMusicEnabled();
        if (musicEnabled) enableMusic();
        soundEnabled = DataStorage.data.isSoundEnabled();
    }

    public void PlaySound(string _name)
    {
        // Only playback is gated by this setting; StopSound still works when sound is off.
        if (!soundEnabled) return;
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name == _name)
            {
                // A looping sound is started only when it is not already playing, so repeated
                // calls don't restart it; a one-shot sound plays on every call.
                if (sounds[i].loop)
                {
                    if (sounds[i].isPlayed())
                    {

                    }
                    else
                    {
                        sounds[i].Play();
                    }
                }
                else
                {
                    sounds[i].Play();
                }
                
                return;
            }
        }

        // no sound with _name
        Debug.LogWarning("AudioManager: Sound not found in list, " + _name);
    }

    public void StopSound(string _name)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name == _name)
            {
                sounds[i].Stop();
                return;
            }
            
        }
        // no sound with _name
        Debug.LogWarning("AudioManager: Sound not found in list, " + _name);
    }

    public bool isPlay(string _name)
    {
        for (int i = 0; i < sounds.Length; i++)
        {
            if (sounds[i].name == _name)
            {
                return sounds[i].isPlayed();
            }
        }
        Debug.LogWarning("AudioManager: Sound not found in list, " + _name);
        return false;
    }

    private Sound getRandomMusicClip()
    {
        // Integer Random.Range excludes its upper bound, so with 4 tracks the index is 0, 1 or 2;
        // the last track is the one startGravityWinMusic plays.
        var randomIndex = Random.Range(0, music.Length - 1);
        return music[randomIndex];
    }

    public void muteMusic()
    {
        foreach (Sound sound in music)
        {
            sound.Stop();
        }
    }

    public void enableMusic()
    {
        musicEnabled = DataStorage.data.isMusicEnabled();
        if (!musicEnabled) return;
        muteMusic();
        var src = getRandomMusicClip();
        var length = src.clip.length;
        src.Play();
        CancelInvoke("playNextFlappyTrack");
        CancelInvoke("playNextTrack");
        // playNextTrack first fires after the chosen clip's length; the 9999-second repeat matters
        // little because playNextTrack calls enableMusic, which cancels and reschedules this
        // invoke.
        InvokeRepeating("playNextTrack", length, 9999f);
    }

    public void playNextTrack()
    {
        muteMusic();
        enableMusic();
    }

    public void startGravityWinMusic()
    {
        muteMusic();
        var sound = music[music.Length - 1];
        sound.Play();
        Invoke("playNextTrack", 46.2f);
    }
}
