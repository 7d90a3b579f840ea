using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    /// <summary>
    /// Set in Start, so it is null during other scripts' Awake and in their Start if those run
    /// earlier.
    /// </summary>
    public static Player Instance;

    [Header("References")]
    public Transform PlayerBody;//the player parent object
    public Transform Camera;//the player camera object containing the camera object
    public CharacterController Controller;//the player character controller object

    [Header("Physics")]
    public float Speed = 1.4f;//the base speed that the player will move at, in meters per second
    public float Gravity = -9.80665f;//the downwards force applied to the player when not grounded measured in meters per second

    [Header("Controls")]
    public float MouseSensitivity = 25;//the mouse sensitivity for the camera
    public bool FreezeInputs;

    float xRot;
    float CameraxRotation;

    bool IsGrounded{get{return Controller.isGrounded;}}//returning true if the Character Controller component states that it is grounded

    float Horizontal;
    float Vertical;
    Vector3 Velocity = Vector3.zero;

    //item collection
    public static byte ObjectsCollected = 0;//converting the bits of the byte into true and false values where true means the object has been collected and false hasn't
    public Text ObjectsCollectedText;//reference to ui text
    public float CollectRange = 3.5f;//grabbing distance

    [Header("Misc")]
    public GameObject[] UIObjects = new GameObject[8];
    public GameObject GrabCrosshair;

    [Header("Audio")]
    [SerializeField]
    public AudioPreset[] AudioPresets;

    [Header("Screen Transitions")]
    public bool FreezePhysics;
    public ScreenTransitionAnimation ScreenAnimation;

    // Start is called before the first frame update
    void Start()
    {
        Instance = this;//needed to allow other scripts to play audio

        Application.targetFrameRate = 45;//setting the target frame rate at main entrye

        Cursor.lockState = CursorLockMode.Locked;//locking the cursor
        Cursor.visible = false;//making it invisible

        //initiating audio
        AudioManager.Initiate();

        AudioManager.SetSound(AudioPresets[0]);
        AudioManager.SetSound(AudioPresets[1]);

        PlaySound("mainsong");//play main song on main clock

        // Copies the option once, so a change made later in the pause menu will not apply.
        MouseSensitivity = Options.MouseSensitivity;

        GrabCrosshair.SetActive(false);//hiding the grab crosshair

        for(byte i = 0; i < 8; i++)//hiding all ui objects
            UIObjects[i].SetActive(false);

        // Inputs only start again when this fade finishes.
        StartCoroutine(ScreenAnimation.ScreenClear());
    }

    // Update is called once per frame
    void Update()
    {
        GetInputs();//getting raw directional and mouse inputs
        // Counts the set bits so the text stays in step with the markers.
        byte col = 0;
        for (byte i = 0; i < 8; i++)//checking all collectible bits
        {
            if (ObjectCollected(i))//if an object was collected
            {
                UIObjects[i].SetActive(true); col++;//enable the ui marker fright
            }
            else UIObjects[i].SetActive(false);//hide the ui marker
        }

        ObjectsCollectedText.text = $"{col}/8 objects collected";//writing the used values

        MovePlayer();//moving the player in the world
        MoveCamera();//handle camera rotations

        CheckObjectCollect();
    }

    public void GetInputs()
    {
        if (FreezeInputs)//checking if the player can control itself
            return;

        // Axes are zeroed so opening the menu stops movement. When inputs are frozen, the last
        // values are kept.
        Horizontal = 0;
        Vertical = 0;

        // UIManager.Instance must already be set; this throws if it runs before UIManager's Start.
        if (!UIManager.Instance.InMenu)
        {
            Horizontal = Input.GetAxis("Horizontal");//assigning horizontal axis input to variable
            Vertical = Input.GetAxis("Vertical");//assigning vertical axis input to variable
        }


    }

    public void PlaySound(string soundname)
    {
        // The first preset whose name matches wins; later duplicates are never played.
        for(int i= 0; i < AudioPresets.Length; i++)//doing for all sounds in array/scene
        {
            if(AudioPresets[i] != null)
            {
                if (AudioPresets[i].Name == soundname)//if the name of the current sound matches the search string
                {
                    AudioManager.SetSound(AudioPresets[i]);//setting the sound parameters
                    AudioManager.Tracks[AudioPresets[i].TrackSlot].Play();//playing the sound on the appropriate slot
                    Debug.Log($"Playing sound : {soundname}");
                    return;
                }
            }
        }
        Debug.Log($"Could not find sound : {soundname}");
    }


    public void CheckObjectCollect()
    {
        // The ray goes from the screen centre, which matches where the crosshair sits.
        Ray raydirection = UnityEngine.Camera.main.ScreenPointToRay(new Vector2(Screen.width/2, Screen.height/2));//casting a ray ahead of the camera

        RaycastHit searchresults;//variable used to store search data
        if (Physics.Raycast(raydirection, out searchresults, CollectRange))//the range of the player
        {
            // The crosshair is hidden first and shown again only when a collectable is hit.
            GrabCrosshair.SetActive(false);
            if (searchresults.transform.gameObject.tag == "Collectable")//if hovering over a collectable object
            {
                GrabCrosshair.SetActive(true);//enabling the crosshair
                // GetMouseButton is true every frame the button is held, but the object is
                // destroyed after the first collect.
                if (Input.GetMouseButton(0))//if the mouse button is pressed
                {
                    // A collectable-tagged object without CollectableObject throws here.
                    var collectable = searchresults.transform.gameObject.GetComponent<CollectableObject>();
                    CollectObject(collectable.ID);//collecting the item
                    collectable.OnCollect();//confirming the collect
                }
                return;//quit execution
            }
        }
        GrabCrosshair.SetActive(false);//disabling the crosshair
    }

    public void MoveCamera()//moves and rotates the camera in accordance to time units
    {
        float MouseXAxis = 0;
        float MouseYAxis = 0;

        if(!FreezeInputs && !UIManager.Instance.InMenu)//get angular, movement inputs
        {
            // Scaling by deltaTime keeps turning the same across frame rates; 150 times 0.1 at 45
            // fps is about 0.33 degrees.
            MouseXAxis = Input.GetAxis("Mouse X") * MouseSensitivity * Time.deltaTime;//rotating the player body left and right according to the mouse speed in pixels
            MouseYAxis = Input.GetAxis("Mouse Y") * MouseSensitivity * Time.deltaTime;
        }

        CameraxRotation -= MouseYAxis;
        // Clamping short of 90 degrees avoids flipping over the poles.
        CameraxRotation = Mathf.Clamp(CameraxRotation, -85f, 85f);//limit camera from turning too high or low

        Camera.localRotation = Quaternion.Euler(CameraxRotation, 0, 0);//turning the player camera up and down according to the mouse speed in pixels
        PlayerBody.Rotate(Vector3.up * MouseXAxis);

    }


    public void SetPositionandCameraRotation(Transform target)//teleporting the player
    {
        Debug.Log("Setting player postition and rotation.");

        // The CharacterController overrides a direct position change while enabled, so it is
        // turned off for the move.
        Controller.enabled = false;//temporarily disabling player

        // A small lift keeps the player from starting inside the floor.
        PlayerBody.transform.position = target.position + (Vector3.up*0.08f);//teleporting
        PlayerBody.transform.eulerAngles = new Vector3(0, target.eulerAngles.y, 0);
        Camera.transform.eulerAngles = new Vector3(target.eulerAngles.x, 0, 0);
        // The pitch field is synced as a signed angle, or the next MoveCamera would snap back; a
        // target pitch beyond 85 either way is clamped next frame.
        CameraxRotation = Mathf.DeltaAngle(0, target.eulerAngles.x);

        Controller.enabled = true;//enabling player
    }

    public void MovePlayer()//moves the player in accordance to time units
    {

        if (FreezePhysics)//checking if the player can freeze physics
            return;

        //applying directions and normalising the vector
        float prevYVelocity = Velocity.y;//getting the velocity of the player before changing it
        // Clamping to 1 stops diagonals from being faster; holding both axes gives 1.4 m/s, not
        // about 1.98.
        Velocity = Vector3.ClampMagnitude(PlayerBody.right * Horizontal + PlayerBody.forward * Vertical, 1)*Speed;//determining the velocity of the player in each axis at the same length

        // A small constant push down keeps isGrounded true on slopes.
        Velocity.y = -0.5f;
        if (!IsGrounded)//applying gravity if not grounded, adding the previous y velocity and more downwards force. if grounded then keeping a small constant downwards velocity
            Velocity.y = prevYVelocity + Gravity * Time.deltaTime;

        Controller.Move(Velocity * Time.deltaTime);//moving the player depending on the velocity units

    }

    public void CollectObject(byte ID)//sets the bit of the collected object in the object collected byte
    {
        // Setting the same ID twice has no further effect. An ID of 8 or more shifts past the byte
        // and is lost.
        ObjectsCollected |= (byte)(1 << ID);
    }

    public bool ObjectCollected(byte ID)//determines if an object has been collected
    {
        return (ObjectsCollected & (byte)(1 << ID)) == (byte)(1 << ID);
    }

}
