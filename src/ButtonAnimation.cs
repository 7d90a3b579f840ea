using UnityEngine;
using UnityEngine.UI;


//adds colour animation between normal and highlighted state of a selectable UI Object
public class ButtonAnimation : MonoBehaviour
{
    /// <summary>
    /// Target must be set, or Update throws on the first frame.
    /// </summary>
    public Button Target;
    public Color32 Colour;

    bool AnimationSequence = true;

    // Update is called once per frame
    void Update()
    {
        // Flipping on every frame makes the highlight blink at half the frame rate, for example
        // 22.5 times a second at 45 fps.
        AnimationSequence = !AnimationSequence;//inverting the animation sequence every time this function iterates (uses frame count to time duration)

        // A new ColorBlock is built each frame, so only the highlighted state ever shows a colour.
        ColorBlock allcolours = new ColorBlock();//used to store the colorblock
        allcolours.normalColor = new Color32(0, 0, 0, 0);//clear colour
        allcolours.pressedColor = new Color32(0, 0, 0, 0);//same
        allcolours.selectedColor = new Color32(0, 0, 0, 0);//same
        allcolours.disabledColor = new Color32(0, 0, 0, 0);//same
        // With a multiplier of 0 every colour would come out black.
        allcolours.colorMultiplier = 1;//1

        if (AnimationSequence == true)//if the colour is needed
            allcolours.highlightedColor = Colour;//set it to the correct colour
        else
            allcolours.highlightedColor = new Color32(0, 0, 0, 0); //else set it to clear

        Target.colors = allcolours;//write the changes

    }
}
