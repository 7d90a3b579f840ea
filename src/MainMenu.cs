using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

//this script manages all the functions on the main menu screen
public class MainMenu : MonoBehaviour
{
    public GameObject MainMenuScreen;
    [Space]
    public GameObject LoadingScreen;
    [Space]
    public GameObject OptionsMenuScreen;
    public Slider SensitivitySlider;
    public Slider VolumeSlider;
    public TMP_Text SensitivityValueText;
    public TMP_Text VolumeValueText;

    // Start is called before the first frame update
    void Start()
    {
        // The frame rate is set here and again in Player, so it holds whichever scene starts
        // first.
        Application.targetFrameRate = 45;//setting the target frame rate at main entry

        Debug.Log("Loaded scene 0 \"MainMenu\"");//debug string

        // Screens are toggled by hand, so only one panel shows at startup.
        LoadingScreen.SetActive(false);//hiding the loading screen initially
        OptionsMenuScreen.SetActive(false);//hiding the options screen initially
        MainMenuScreen.SetActive(true);//displaying the main menu screen initially
    }

    /// <summary>
    /// Options are written from the sliders every frame, so whatever the sliders hold when the game
    /// loads is what the game uses.
    /// </summary>
    void Update()
    {
        //applying the options on the sliders
        Options.MouseSensitivity = Mathf.FloorToInt(SensitivitySlider.value);
        Options.AudioVolume = VolumeSlider.value;

        //displaying the option values
        SensitivityValueText.text = $"{Mathf.FloorToInt(SensitivitySlider.value)}°/ΔpxΔt";
        // Volume is shown as a percentage from a 0 to 1 value; 0.456 shows as 45%.
        VolumeValueText.text = $"{Mathf.FloorToInt(VolumeSlider.value*100)}%";
    }

    public void OpenOptionsMenu()//oepning options menu by enabling the new object and disabling the old
    {
        MainMenuScreen.SetActive(false);
        OptionsMenuScreen.SetActive(true);
    }

    public void CloseOptionsMenu()//closing options menu by disabling the options object and re-enabling the main menu object
    {
        MainMenuScreen.SetActive(true);
        OptionsMenuScreen.SetActive(false);
    }

    public void LoadGame()//logs the string, enables the loading screen and loads the game scene
    {
        Debug.Log("Loading game."); 
        // The loading screen is shown in the same frame as the synchronous load.
        LoadingScreen.SetActive(true);
        MainMenuScreen.SetActive(false);
        // Index 1 in the build settings must be the game scene.
        SceneManager.LoadScene(1);
    }

    public void QuitGame()//closes the game
    {
        Debug.Log("Quit game."); 
        Application.Quit();
    }

}
