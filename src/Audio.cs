/*
 * Plays random clips from arrayMusic one after another unless musicFlag is true, in which case
 * TurnMusic pauses playback and Update starts nothing. musicFlag is loaded from and saved to the
 * "Music" preference as the text of a bool, and Reset copies it onto two UI toggles.
 */
using UnityEngine;
using UnityEngine.UI;

public class Audio : MonoBehaviour
{
    public bool musicFlag { get; set; }
    public AudioClip[] arrayMusic = new AudioClip[] { };
    public AudioSource musicSource;
    public Toggle musicToggle;
    public Toggle musicToggle2;
    int maximum;
    int last = -1;

    void Awake()
    {
        if (PlayerPrefs.GetString("Music") == "True")
        {
            musicFlag = true;
        }
        else
        {
            musicFlag = false;
        }
        // maximum counts the clips before the first null slot, so only that leading run is ever
        // picked.
        maximum = 0;
        while (maximum < arrayMusic.Length)
        {
            if (arrayMusic[maximum] == null)
            {
                break;
            }
            maximum++;
        }
        Reset();
    }
    void Update()
    {
        if (musicFlag)
        {
            return;
        }
        if (musicSource.isPlaying)
        {
            return;
        }
        // The int Random.Range excludes maximum. The loop draws again until the track differs from
        // the last one; with fewer than two clips the first draw is accepted, so the loop still
        // ends.
        while (true)
        {
            var track = Random.Range(0, maximum);
            if (last != track || maximum < 2)
            {
                last = track;
                break;
            }
        }
        musicSource.clip = arrayMusic[last];
        musicSource.Play();
    }
    public void TurnMusic()
    {
        if (musicFlag)
        {
            musicSource.Pause();
        }
        else
        {
            musicSource.UnPause();
        }
    }
    public void Save()
    {
        PlayerPrefs.SetString("Music", musicFlag.ToString());
    }
    /// <summary>
    /// Pushes the current flag onto both toggles and leaves musicFlag unchanged.
    /// </summary>
    public void Reset()
    {
        musicToggle.isOn = musicFlag;
        musicToggle2.isOn = musicFlag;
    }
}
