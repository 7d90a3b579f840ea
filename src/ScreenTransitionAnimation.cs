using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

//this script contains all the functions which run the transition animations between scenes
public class ScreenTransitionAnimation : MonoBehaviour
{
    public Image TransitionOverlayImage;
    public Player Player;
    
    public IEnumerator ScreenClear()//this runs a screen clear: starts opaque and gets increasingly transparent
    {

        // Starts fully opaque white, covering the scene while it settles.
        TransitionOverlayImage.color = new Color32(255, 255, 255, 255);//starting the colour at white

        yield return new WaitForSeconds(0.5f);//small delay

        //doing the animation loop
        while(TransitionOverlayImage.color.a > 0)//while still visible
        {
            // 25/255 steps take 11 ticks from full to zero; going below zero ends the loop. That
            // is about 0.3 s or more.
            TransitionOverlayImage.color -= new Color32(0, 0, 0, 25);//fading out the image;
            yield return new WaitForSeconds(0.025f);
        }

        yield return new WaitForSeconds(0.2f);//small delay at end

        // Player must be assigned, or this throws after the fade.
        Player.FreezeInputs = false;//restoring the player controls
        Player.FreezePhysics = false;
    }

    public IEnumerator ScreenBlankWithScene(int scene)//does a screen blank animation: starts transparent and gets increasingly opaque and starts loading the scene
    {
        Player.FreezeInputs = true;//freezing the player controls to avoid sounds from being played while the scene is not loaded in
        Player.FreezePhysics = true;

        // Fading up by the same steps reaches 1 in 11 ticks, starting from the current alpha.
        while (TransitionOverlayImage.color.a < 1)//doing the animation loop
        {
            TransitionOverlayImage.color += new Color32(0, 0, 0, 25);//apply darkness
            yield return new WaitForSeconds(0.025f);
        }

        // The new scene's Player resets these anyway; unfreezing before the load lets the player
        // move for the rest of the load frame.
        Player.FreezeInputs = false;//allowing  the game to resume without a scene being loaded to avoid sounds from being played while the scene is not loaded in
        Player.FreezePhysics = false;

        SceneManager.LoadScene(scene);//loading the scene

    }

    public IEnumerator TeleportAnimation(Transform target, bool skipfirsthalf)//teleports player is another place using the fade animation
    {
        Player.FreezeInputs = true;//freezing the player controls to avoid sounds from being played while the scene is not loaded in
        Player.FreezePhysics = true;

        if(!skipfirsthalf)//if the first half of the animation is not being skipped
        {
            while(TransitionOverlayImage.color.a < 1)//play it
            {
                TransitionOverlayImage.color += new Color32(0, 0, 0, 25);//apply darkness
                yield return new WaitForSeconds(0.025f);
            }
        } else
        {
            // Skipping jumps straight to opaque white, whatever the current colour.
            TransitionOverlayImage.color = new Color32(255, 255, 255, 255);//setting completely opaque immediately
        }


        // Teleports only while the screen is opaque, so the jump is hidden.
        Player.SetPositionandCameraRotation(target);//teleport

        yield return new WaitForSeconds(0.5f);//small delay

        while (TransitionOverlayImage.color.a > 0)//doing the animation loop
        {
            TransitionOverlayImage.color -= new Color32(0, 0, 0, 25);//fading out the image;
            yield return new WaitForSeconds(0.025f);
        }

        yield return new WaitForSeconds(0.2f);//small delay at end

        Player.FreezeInputs = false;//restoring the player controls
        Player.FreezePhysics = false;
    }

    }
