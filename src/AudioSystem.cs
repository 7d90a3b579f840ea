using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

//this script is used to store the clock inside a sound object and it allows the clock to play sound objects when required
public class AudioTrack
{
    /// <summary>
    /// Each track owns one AudioSource on the shared AudioManager.SourceObject, so
    /// AudioManager.Initiate must run before any track is built.
    /// </summary>
    AudioSource Source;

    float pitch = 1;
    float volume;
    bool loop;
    bool mute;

    /// <summary>
    /// Setters push the value straight to the AudioSource, so the cached field and the source never
    /// drift apart.
    /// </summary>
    public float Volume{//when this variable is changed, the volume of the clock is changed accordingly
        get{return volume;}
        set{volume = value; Source.volume = volume;}
    }

    public float Pitch{//when this variable is changed, the pitch of the clock is changed accordingly
        get{return pitch;}
        set{pitch = value; Source.pitch = pitch;}
    }

    public bool Loop{//when this variable is changed, the loop state of the clock is changed accordingly
        get{return loop;}
        set{loop = value; Source.loop = loop;}
    }

    public bool Mute{//when this variable is changed, the mute state of the clock is changed accordingly
        get{return mute;}
        set{mute = value; Source.mute = mute;}
    }

    public AudioTrack()//creating a track
    {
        // Throws if AudioManager.SourceObject is still null, so tracks can only be made after
        // Initiate.
        Source = AudioManager.SourceObject.AddComponent<AudioSource>();//creating an audio source from the parent object, automatically adding it to the list and will allow it to load a sound
        Source.playOnAwake = false;//no sound should ever be played right after creation
    }

    public void Play()//playing the track
    {
        Source.Play();
    }

    public void Stop()//stopping the track
    {
        Source.Stop();
    }

    public void SetSound(AudioClip sound)//changing the sound on the track
    {
        Source.clip = sound;
    }

}

/// <summary>
/// Serializable so presets can be filled in from the inspector on the Player.
/// </summary>
[System.Serializable]
public class AudioPreset//a preset containing preloaded sounds
{
    public string Name;
    public AudioClip Sound;
    public float Volume;
    public float Pitch;
    public bool Looping;
    public bool Muted;
    /// <summary>
    /// Index into AudioManager.Tracks; it must be 0 to 7 or SetSound throws.
    /// </summary>
    public int TrackSlot;
}

public static class AudioManager//an audio emmiter object which can handle sound playing
{
    /// <summary>
    /// Eight slots; presets sharing a TrackSlot cut each other off, because a slot plays one clip
    /// at a time.
    /// </summary>
    public static AudioTrack[] Tracks = new AudioTrack[8];//array for tracks
    public static GameObject SourceObject;//a reference to the game object which will hold the components

    public static void Initiate()//creating parent game object which will be parent of the components
    {
        SourceObject = new GameObject("AudioTracks");
        // Parenting to the player body makes the sources move with the player; this needs
        // Player.Instance set first.
        SourceObject.transform.SetParent(Player.Instance.PlayerBody);
        SourceObject.transform.localPosition = Vector3.up * 1.6f;//ear level

        // Calling Initiate again makes a new parent object and replaces every track, leaving the
        // old sources behind.
        for(int i = 0; i < Tracks.Length; i++)//creating all tracks
        {
            Tracks[i] = new AudioTrack();
        }


    }

    public static void SetSound(AudioPreset sound)//changing the sound on one of the components
    {
        if (sound == null)
            return;

        // A preset with no clip keeps whatever clip the slot already holds and only changes its
        // settings.
        if(sound.Sound != null)
            Tracks[sound.TrackSlot].SetSound(sound.Sound);//assigning the sound to the changes

        // The volume is scaled by the global option when the preset is applied, so a later change
        // to the option only takes effect on the next SetSound. For example, 0.8 at 50% gives 0.4.
        Tracks[sound.TrackSlot].Volume = sound.Volume * Options.AudioVolume;//setting the changes
        Tracks[sound.TrackSlot].Pitch = sound.Pitch;
        Tracks[sound.TrackSlot].Loop = sound.Looping;
        Tracks[sound.TrackSlot].Mute = sound.Muted;
    }
}
