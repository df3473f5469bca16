/*
 * Persists player settings and scores through SecurePlayerPrefs as strings of decimal digits,
 * passing the device's unique identifier as the key argument on every read and write. One
 * persistent instance is kept in the static data field, and later copies are destroyed in Awake.
 * Getters write a default when a key is missing, 0 for scores and 1 (enabled) for flags, and
 * setters follow each write with PlayerPrefs.Save.
 */
using UnityEngine;


public class DataStorage : MonoBehaviour
{
    const string HIGHSCORE = "HIGHSCORESAVE";
    const string REVIVESCORE = "REVIVESCORE";
    const string PLAYERNAME = "PLAYERNAME";
    const string GPGSAUTOLOGIN = "GPGSAUTOLOGIN";
    const string MUSICENABLE = "MUSICENABLE";
    const string SOUNDENABLE = "SOUNDENABLE";
    const string GERMANENABLE = "GERMANENABLE";


    public static DataStorage data;

    private string personalKey;



    void Awake()
    {
        if (data != null)
        {
            if (data != this)
            {
                Destroy(this.gameObject);
            }
        }
        else
        {
            data = this;
            DontDestroyOnLoad(this);
        }

        personalKey = SystemInfo.deviceUniqueIdentifier;

    }

    void Start()
    {

    }

    public void storeHighscore(int newScore)
    {
        // Only a score above the stored best is kept and sent to the PlayService component; equal
        // or lower scores change nothing. Reading the best score here may first write the default
        // 0.
        if (newScore > getHighscore())
        {
            PlayService playService = GameObject.FindGameObjectWithTag("PlayService").GetComponent<PlayService>();
            if (playService != null) playService.enterScore(newScore);
            SecurePlayerPrefs.SetString(HIGHSCORE, string.Empty + newScore, personalKey);
            PlayerPrefs.Save();
        }
    }

    public int getHighscore()
    {
        if (SecurePlayerPrefs.HasKey(HIGHSCORE))
        {
            return IntParseFast(SecurePlayerPrefs.GetString(HIGHSCORE, personalKey));
        }

        SecurePlayerPrefs.SetString(HIGHSCORE, string.Empty + 0, personalKey);
        return 0;
    }

    public void storeRevivescore(int newScore)
    {
        // Unlike the highscore, the revive score is overwritten unconditionally, lower values
        // included.
        SecurePlayerPrefs.SetString(REVIVESCORE, string.Empty + newScore, personalKey);
        PlayerPrefs.Save();
    }

    public int getRevivescore()
    {
        if (SecurePlayerPrefs.HasKey(REVIVESCORE))
        {
            return IntParseFast(SecurePlayerPrefs.GetString(REVIVESCORE, personalKey));
        }

        SecurePlayerPrefs.SetString(REVIVESCORE, string.Empty + 0, personalKey);
        return 0;
    }



    /// <summary>
    /// Builds the number digit by digit by subtracting the code of '0' (48): "305" gives 3, then
    /// 30, then 305. Expects plain unsigned digits; an empty string yields 0.
    /// </summary>
    public static int IntParseFast(string value)
    {
        int result = 0;
        for (int i = 0; i < value.Length; i++)
        {
            char letter = value[i];
            result = 10 * result + (letter - 48);
        }
        return result;
    }

    public static bool BoolParse(string value)
    {
        return BoolParse(IntParseFast(value));
    }

    /// <summary>
    /// Any nonzero value counts as true, so "0" and an empty string are false and "1" or "2" is
    /// true.
    /// </summary>
    public static bool BoolParse(int value)
    {
        if (value == 0)
        {
            return false;
        }
        return true;
    }

    public bool hasAutoGPGSLogin()
    {
        if (SecurePlayerPrefs.HasKey(GPGSAUTOLOGIN))
        {
            return BoolParse(SecurePlayerPrefs.GetString(GPGSAUTOLOGIN, personalKey));
        }
        else
        {
            // Automatic login defaults to on for a first run, as do music and sound below.
            SecurePlayerPrefs.SetString(GPGSAUTOLOGIN, string.Empty + 1, personalKey);
            return true;
        }
    }

    public void setAutoGPGSLogin(bool autologin)
    {
        // Stores flags as "1" or "0" so BoolParse can read them back.
        int autologinInt = 0;
        if(autologin) autologinInt = 1;
        SecurePlayerPrefs.SetString(GPGSAUTOLOGIN, string.Empty + autologinInt, personalKey);
        PlayerPrefs.Save();
    }

    public bool isMusicEnabled()
    {
        if (SecurePlayerPrefs.HasKey(MUSICENABLE))
        {
            return BoolParse(SecurePlayerPrefs.GetString(MUSICENABLE, personalKey));
        }
        else
        {
            SecurePlayerPrefs.SetString(MUSICENABLE, string.Empty + 1, personalKey);
            return true;
        }
    }

    public void setMusicEnabledn(bool musicEnabled)
    {
        int v = 0;
        if (musicEnabled) v = 1;
        SecurePlayerPrefs.SetString(MUSICENABLE, string.Empty + v, personalKey);
        PlayerPrefs.Save();
    }


    public bool isSoundEnabled()
    {
        if (SecurePlayerPrefs.HasKey(SOUNDENABLE))
        {
            return BoolParse(SecurePlayerPrefs.GetString(SOUNDENABLE, personalKey));
        }
        else
        {
            SecurePlayerPrefs.SetString(SOUNDENABLE, string.Empty + 1, personalKey);
            return true;
        }
    }

    public void setSoundEnabled(bool soundEnabled)
    {
        int v = 0;
        if (soundEnabled) v = 1;
        SecurePlayerPrefs.SetString(SOUNDENABLE, string.Empty + v, personalKey);
        PlayerPrefs.Save();
    }

}
