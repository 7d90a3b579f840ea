using UnityEngine;

//this script can be attached to a trigger box positioned somewhere in the scene and, when touched, the player will enter a new scene
public class LoadSceneCollision : MonoBehaviour
{
    /// <summary>
    /// Must exist in the build settings or the load fails after the fade.
    /// </summary>
    public int SceneIndex;//the integer index of the scene to be loaded from the build settings
    public ScreenTransitionAnimation Animation;//the animation which will display when the scene is loading

    private void OnTriggerEnter(Collider other)//when the player touches this trigger box, a new scene will be loaded in and play the transition animation
    {
        // Without an animation set the trigger does nothing at all. Entering again during a fade
        // starts a second coroutine.
        if(other.tag == "Player" && Animation != null)
        {
            // The coroutine runs on this object, so it ends if this object is destroyed before the
            // fade finishes.
            StartCoroutine(Animation.ScreenBlankWithScene(SceneIndex));
        }
    }
}
