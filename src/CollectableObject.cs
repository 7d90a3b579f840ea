using UnityEngine;

//creates a collectable item object which can be free floating or spinning anywhere in the scene. when collected, the object calls a function on the player script
public class CollectableObject : MonoBehaviour
{
    /// <summary>
    /// This is a bit index into Player.ObjectsCollected and must be 0 to 7 for a byte.
    /// </summary>
    public byte ID;//the ID that is used and called with the collect function

    public void OnCollect()//destoying it when collected and calling the collected function for the player
    {
        // Destroy is deferred until the end of the frame, so the sound call after it still runs.
        Destroy(gameObject);
        Player.Instance.PlaySound("collect");
    }
}
