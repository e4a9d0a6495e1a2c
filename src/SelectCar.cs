using UnityEngine;

//Main scprit of Preview Scene. Handles which car to show and the taps on the UI buttons
public class SelectCar : MonoBehaviour
{

    public GameObject NGUIPanel;

    //List of Main Car Body
    public GameObject[] ShowCar = new GameObject[4];
    //List of Car Information
    public GameObject[] Features = new GameObject[4];
    //List of buttons to Buy
    public GameObject[] Go_Lock = new GameObject[4];

    //Flag to check which car to show
    private int indexSelected;

    //Flag to control Camera movement
    private bool moveCamera;

    //Helps to find when to finish Camera movement
    private float timeStopNormalize;

    //Camera track
    private Vector3 camPosition;

    //An Standard camera offset
    private const float CAM_OFFSET = 0.4f;

    //The Camera track - a parameter that helps to smooth the movement of the camera transition
    private const float INTERPLOATION_TIME = 0.5f;
    
    // Use this for initialization
    void Start ()
    {
        // The camera keeps its own y and z; only x tracks the selected car, 0.4 to its left.
        camPosition = transform.position;

        //Standard player car car
        camPosition.x = ShowCar [0].transform.position.x - CAM_OFFSET;
    }
	
    public void OnClick()
    {
        // When there is a widget that was last pressed by the mouse or touch...
        if (UICamera.currentTouch != null && UICamera.currentTouch.current != null)
        {
            string Name = UICamera.currentTouch.current.name;

            //Validate you are not changing the Camera position
            if (!moveCamera)
            {
                // Clicks during a camera move are ignored, so the shown panels always match
                // indexSelected.
                Features[indexSelected].SetActive (false);
                Go_Lock[indexSelected].SetActive (false);

                timeStopNormalize = 0;
                // The index wraps within 0..3 below, so all three arrays need at least four
                // entries. Previous from 0 gives 3, and Next from 3 gives 0. A click on any other
                // widget keeps the index and replays the move.
                moveCamera = true;
                
                //Check if the user clicked to the left or right of the screen
                if (Name == "PreviousCar")
                    indexSelected--;
                else if (Name == "NextCar")
                    indexSelected++;

                //Correct the index if is out of bounds
                if (indexSelected < 0)
                    indexSelected = 3;
                else if (indexSelected > 3)
                    indexSelected = 0;

                //Start actual Car Code
                Features[indexSelected].SetActive (true);
                Go_Lock[indexSelected].SetActive (true);

                
                retinaProUtil.sharedInstance.refreshAllWidgetsPixelPerfect (NGUIPanel);
                UIPanel panel = NGUIPanel.GetComponent<UIPanel>();
                if (panel != null)
                {
                    panel.BroadcastMessage("Update", SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    // Update is called once per frame
    void Update ()
    {
        // Applied before this frame's update, so each change appears one frame later.
        gameObject.transform.position = camPosition;
        if (moveCamera)
        {
            timeStopNormalize += Time.deltaTime;
            if (timeStopNormalize <= INTERPLOATION_TIME)
            {
                // Interpolates from the current position with t equal to elapsed time, so it
                // closes in quickly; after 0.5 s it snaps exactly to the car and ends the move.
                camPosition.x = Mathf.Lerp (camPosition.x, ShowCar [indexSelected].transform.position.x - CAM_OFFSET, timeStopNormalize);
            }
            else
            {
                camPosition.x = ShowCar [indexSelected].transform.position.x - CAM_OFFSET;
                timeStopNormalize = 0;
                moveCamera = false;
            }
        }
    }
}
