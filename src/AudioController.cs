/*
 * Plays a start-up sound when the object starts: it takes the attached AudioSource, loads every
 * clip from the Resources folder named audio, and plays the second clip at volume 0.3.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioController : MonoBehaviour
{
    public AudioSource audio;
    public AudioClip[] audioFiles;

    void Start()
    {
        audio = GetComponent<AudioSource>();
        instantiateAudioFiles();
    }

    void instantiateAudioFiles()
    {
        audioFiles = Resources.LoadAll<AudioClip>("audio");

        //play startsound
        playAudio(audioFiles[1], 0.3f);

        for(int i = 0;i < audioFiles.Length; i++)
        { 
        }
    }

    public void playAudio(AudioClip clip, float volume)
    {
        audio.PlayOneShot(clip, volume);
    }
}
