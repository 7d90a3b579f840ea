using UnityEngine;

//this script automatically sets the volume of an audiosource based on a global modifier which the player can change (used for background sounds)
public class SoundVolumeSetter : MonoBehaviour
{
    public AudioSource Sound;
    float BaseVolume;

    void Start()
    {
        // Read once at Start, so a later change to the inspector volume while the game runs is not
        // picked up.
        BaseVolume = Sound.volume;//logging the base volume value from the inspector
    }

    // Update is called once per frame
    void Update()
    {
        // Reapplied every frame, so slider changes show up at once.
        Sound.volume = BaseVolume * Options.AudioVolume;//applying the volume modifier over the base value
    }
}
