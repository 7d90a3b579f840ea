using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

//this script manages the text on the win screen and loads an alternative screen if a specific combination of collectables is collected
public class Win : MonoBehaviour
{
    /// <summary>
    /// Starts with a line break so the text is appended under each message.
    /// </summary>
    public const string PressAnyKey = "\r\npress any key to end the game.";//static reference to string
    public TMP_Text TitleText;
    public TMP_Text MessageText;

    // Start is called before the first frame update
    void Start()
    {
        // All eight bits set means every object was found.
        if(Player.ObjectsCollected == 0b11111111)//all items collected --> win message
        {
            TitleText.text = "You Win";
            MessageText.text = "well done.";
        }
        else
        {
            // Exactly IDs 1, 2, 4 and 5, no more and no fewer; build index 3 must be that screen.
            if(Player.ObjectsCollected == 0b00110110) //specific combination of items --> alternative win screen
            {
                SceneManager.LoadScene(3);//load win with status
            }else
            {
                TitleText.text = "you ended";
                MessageText.text = "nice job.";
            }
        }

        // Still runs after LoadScene(3), because the load happens at the end of the frame.
        MessageText.text += PressAnyKey;//appending the string for all cases

    }

    // Update is called once per frame
    void Update()
    {
        // Only a new press counts, so a key still held from the previous scene does not quit.
        if(Input.anyKeyDown)//closing the application
        {
            Application.Quit();
        }
    }

}
