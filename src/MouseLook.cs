/*
 * Turns the attached transform from touch drags on iPhone and Android, and only while the
 * InGameGUI found in Start reports Mode 0. A finger that begins on the left half of the screen
 * becomes the steering finger. Its moves add to target angles (rotationXtemp, rotationYtemp), and
 * the applied angles chase those targets with a little random jitter. Other code can exclude one
 * finger id through do_not_move and now_move. Start stores the inspector limits, narrows the
 * applied pitch range, and applies one step through called_once_time.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour
{
    /// <summary>
    /// Only MouseXAndY rotates anything in LateUpdate; with the other values, drags still track the
    /// finger but never rotate the transform.
    /// </summary>
    public enum RotationAxes
    {
        MouseXAndY = 0,
        MouseX = 1,
        MouseY = 2
    }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    public float sensitivityX = 15f;
    public float sensitivityY = 15f;

    public float minimumX = -360f;
    public float maximumX = 360f;

    public float minimumY = -60f;
    public float maximumY = 60f;

    /// <summary>
    /// rotationX and rotationY are the smoothed angles actually applied, while the public temp
    /// fields below are the targets they chase.
    /// </summary>
    private float rotationY = 0f;

    private float rotationX = 0f;


    /// <summary>
    /// A static multiplier, so it is shared by every instance of this component.
    /// </summary>
    public static float sensitivity = 1f;

    public float rotationXtemp = 0f;
    public float rotationYtemp = 0f;
    private float noisedeltaX;
    private float noisedeltaY;
    public float noiseX = 0.1f;
    public float noiseY = 0.1f;
    private bool is_flag_ignore_limit;
    private float start_x_rot_value;
    private float x_max_limit;
    private float x_min_limit;
    private float y_min_limit;
    private float y_max_limit;
    /// <summary>
    /// This is the finger id that every touch step skips; -1 means no finger is excluded.
    /// </summary>
    private int slider_finger_id_not_move = -1;
    /// <summary>
    /// This is the finger currently steering the view; -1 means no finger has been captured yet.
    /// </summary>
    private int slider_finger_id = -1;

    private void Awake()
    {
        is_flag_ignore_limit = false;
        start_x_rot_value = 35f;
    }

    private InGameGUI gui_script;
    public GameObject slider_obj;
    public GUITexture slider_tex;
    public static int id_ = -1;
    private bool once;
    private void Start()
    {
        // The inspector Y limits are stored before being overwritten. With the defaults, the
        // target pitch stays clamped to ±60 while the applied pitch is clamped to ±40.
        x_min_limit = minimumX;
        x_max_limit = maximumX;
        y_min_limit = minimumY;
        y_max_limit = maximumY;

        minimumY = -40f;
        maximumY = 40f;
        gui_script = GameObject.FindGameObjectWithTag("ingamegui").GetComponent<InGameGUI>();

        called_once_time();
    }
    private void LateUpdate()
    {
        // Outside Mode 0 the method returns before the target clamp at the end as well.
        if (gui_script.Mode != 0)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
        {
            if(Input.touchCount > 0)
            {
                foreach (var Finger in Input.touches)
                {
                    //catch slider_finger id and ignore all the process's on it
                    if (Finger.fingerId != slider_finger_id_not_move)
                    {
                        // A finger is captured only when none is held and it starts left of the
                        // screen's centre; touches on the right are ignored.
                        if (Finger.phase == TouchPhase.Began && slider_finger_id == -1 && Finger.position.x < Screen.width / 2f)
                        {
                            slider_finger_id = Finger.fingerId;
                        }
                        if (Finger.phase == TouchPhase.Moved && slider_finger_id == Finger.fingerId)
                        {
                            if (axes == RotationAxes.MouseXAndY)
                            {
                                //mouseLook
                                float x = Camera.main.fieldOfView;
                                // Sensitivity follows the field of view: at 60 degrees it is 0.1,
                                // so a 20 pixel drag with sensitivity 1 adds 2 degrees to the
                                // target.
                                x /= 600f;
                                sensitivityX = x;
                                sensitivityY = x;

                                // Random.Range(-10, 10) on ints gives -10 to 9, so the noise
                                // target stays within about ±0.2 degrees at noise 0.1. The delta
                                // moves 1/100 of the way toward it each move.
                                noisedeltaX += (Mathf.Cos(Time.time) * UnityEngine.Random.Range(-10, 10) / 5f * noiseX - noisedeltaX) / 100 * Time.timeScale;
                                noisedeltaY += (Mathf.Sin(Time.time) * UnityEngine.Random.Range(-10, 10) / 5f * noiseY - noisedeltaY) / 100 * Time.timeScale;

                                rotationXtemp += (Finger.deltaPosition.x * sensitivityX * sensitivity) + noisedeltaX;
                                rotationYtemp += (Finger.deltaPosition.y * sensitivityY * sensitivity) + noisedeltaY;

                                // Each move closes a third of the gap at timeScale 1, so a target
                                // 9 degrees ahead moves the angle by 3.
                                rotationX += (rotationXtemp - rotationX) / 3 * Time.timeScale;
                                rotationY += (rotationYtemp - rotationY) / 3 * Time.timeScale;
                                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                                transform.localRotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(-rotationY, rotationX, 0), 9f * Time.deltaTime);

                            }
                            // Sends the tutorial message at most once per component, and only
                            // while the stored "tut" value is 1.
                            if (PlayerPrefs.GetInt("tut") == 1 && once == false)
                            {
                                once = true;
                                GameObject.FindGameObjectWithTag("tutorial").SendMessage("Zoom_tut");
                            }
                        }


                        if (Finger.phase == TouchPhase.Canceled || Finger.phase == TouchPhase.Ended)
                        {
                            if (slider_finger_id == Finger.fingerId)
                            {
                                slider_finger_id = -1;
                            }
                        }
                    }
                }
            }
            else
            {
                // Having no touches at all also frees the steering slot.
                slider_finger_id = -1;
            }
        }

        // These checks run on every platform and clamp only the target pitch.
        if (rotationYtemp > y_max_limit)
        {
            rotationYtemp = y_max_limit;
            return;
        }

        if (rotationYtemp < y_min_limit)
        {
            rotationYtemp = y_min_limit;
        }
    }

    /// <summary>
    /// Repeats one smoothing and rotation step with no finger input.
    /// </summary>
    public void called_once_time()
    {
                float x = Camera.main.fieldOfView;
                x /= 600f;
                sensitivityX = x;
                sensitivityY = x;

                noisedeltaX += (Mathf.Cos(Time.time) * UnityEngine.Random.Range(-10, 10) / 5f * noiseX - noisedeltaX) / 100 * Time.timeScale;
                noisedeltaY += (Mathf.Sin(Time.time) * UnityEngine.Random.Range(-10, 10) / 5f * noiseY - noisedeltaY) / 100 * Time.timeScale;

                
                rotationX += (rotationXtemp - rotationX) / 3 * Time.timeScale;
                rotationY += (rotationYtemp - rotationY) / 3 * Time.timeScale;
                rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);

                transform.localRotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(-rotationY, rotationX, 0), 9f * Time.deltaTime);
    }

    public void do_not_move(int id) {
        slider_finger_id_not_move = id;
    }
    public void now_move() {
        slider_finger_id_not_move = -1;
    }
}
