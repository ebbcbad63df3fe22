/*
 * Slides a menu camera along x between two fixed positions in response to keys and clicks.
 * ShowMenu and HideMenu only set a target x and raise _moving. While _moving is set, Update calls
 * MovingMenu each frame, which eases the camera toward the target and stops once it is close.
 * HideMenu also sets MainMenu.CurrentMenu to "main". Clicks are matched by object name.
 */
using UnityEngine;



/// <summary>
/// Controls for the about us menu
/// </summary>
public class AboutUsMenu : MonoBehaviour
{
    [SerializeField]
    private Transform start;

    [SerializeField]
    private Transform target;

    [SerializeField]
    private Camera _menuCamera;

    [SerializeField]
    private GameObject _mainMenu;

    public bool _moving;

    public float smoothTime = 1;

    /// <summary>
    /// SmoothDamp reads and writes this velocity each frame. ShowMenu and HideMenu never reset it,
    /// so a new slide starts with whatever velocity is left over.
    /// </summary>
    private float yVelocity = 0.0f;

    private float targetX = 0;

    private void Start()
    {
    }

    /// <summary>
    /// Called every frame.
    /// </summary>
    private void Update()
    {
        if (_moving)
        {
            MovingMenu();
        }

        // Escape hides the menu at any time. Q hides it only when no slide is running.
        if (Input.GetKeyDown(KeyCode.Escape) || (Input.GetKeyDown(KeyCode.Q) && !_moving))
        {
            HideMenu();
        }
        

        if (Input.GetMouseButtonDown(0))
        {
            var item = Utils.GetClickedMenuItem();

            if (item == null)
            {
                // Returning ends Update for this frame. It is the last step, so no other handling
                // is skipped.
                return;
            }

            if (item.name == "Plane_AboutUs_Back")
            {
                HideMenu();
            }
            else if (item.name == "AboutUs_GetMoreGames")
            {
                LoadMore();
            }
        }
    }

    private void LoadMore()
    {
        Application.OpenURL("http://www.dorvilin.com");
    } 

    private void HideMenu()
    {
        // HideMenu and ShowMenu write only the target and the flag. A call made during a slide
        // redirects it from the camera's current x.
        this.targetX = 0.2225887f;
        this._moving = true;
        MainMenu.CurrentMenu = "main";
    }

    public void ShowMenu()
    {
        this.targetX = -19.75646f;
        this._moving = true;
    }

    public void MovingMenu()
    {
        Transform trans = _menuCamera.transform;
        Vector3 camPos = trans.position;

        // Smooth time 0.2 s, speed capped at 90 units/s, by the frame time, so the slide takes as
        // long at any frame rate.
        float newX = Mathf.SmoothDamp(camPos.x, this.targetX, ref this.yVelocity, 0.2f, 90, Time.deltaTime);
           
        // Snap once within 0.1 units. For example, with target 0.2225887 and newX 0.15 the gap is
        // about 0.07, so x becomes exactly the target and the slide ends.
        if (Mathf.Abs(newX - targetX) < 0.1f)
        {
            _moving = false;
            newX = targetX;
        }

        trans.position = new Vector3(newX, camPos.y, camPos.z);
    }
} 
