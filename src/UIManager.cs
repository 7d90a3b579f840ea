using UnityEngine;

//this script manages the UI element on the ingame canvas
public class UIManager : MonoBehaviour
{
    /// <summary>
    /// Set in Start; Player reads it every frame, so a scene with Player needs a UIManager too.
    /// </summary>
    public static UIManager Instance;

    public GameObject PauseMenu;
    public GameObject PauseMenu3DUICamera;

    bool inMenu;

    public bool InMenu{//changing the value will also display/hide the pause menu
        get{return inMenu;}
        // Both objects must be assigned, or toggling throws.
        set{inMenu = value; PauseMenu.SetActive(value);PauseMenu3DUICamera.SetActive(value);//displaying/hiding pause menu
            Cursor.visible = value;//making  the cursor visible/not visible
            // The cursor is unlocked while paused so the menu can be clicked, and locked again for
            // mouse look.
            if (value == true)//changing the lock state when pausing/hiding pause menu
                Cursor.lockState = CursorLockMode.None;
            else
                Cursor.lockState = CursorLockMode.Locked;
            ;}
    }

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;
        InMenu = false;//hiding the pause menu initially and locking the cursor
    }

    // Update is called once per frame
    void Update()
    {
        // Tab toggles the menu even during transitions, because there is no freeze check here.
        if(Input.GetKeyDown(KeyCode.Tab))//changing the ingame state when the pause button is pressed
        {
            InMenu = !InMenu;
        }
    }

    public void ContinueButton()//hides the pause menu
    {
        InMenu = false;
    }

    public void QuitButton()//quitting the game
    {
        Application.Quit();
    }
}
