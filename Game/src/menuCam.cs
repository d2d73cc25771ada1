/*
 * Steers a menu camera and lets clicks or touches mark objects as touched. In the mouse menu
 * scene, the vertical mouse offset from screen centre slides a cursor transform. That cursor is
 * clamped to a depth range and the camera looks at it, and a left click raycasts and flags the
 * first TouchableItem it hits. In other scenes the touch menu is used instead, and the first touch
 * raycasts the same way while the touch menu state is 0 to 2.
 */
using UnityEngine;
using System.Collections;

public class menuCam : MonoBehaviour
{

    public float dragSpeed = -5;
    private float lookTo;
    private Vector3 rotateTo;
    public float minY = 0.0f;
    private float initMinY;
    public float maxY = 20.0f;
    private float clampedX;
    private float clampedY;

    public Transform cursor;
    public Transform touchCursor;
    private Vector2 mousePos;
    private Vector2 touchDeltaPosition;
    private Vector3 cursorPos;
    private LineRenderer lineRenderer;
    private MainMenu menu;
    private MainMenu_touch touchMenu;
    private TouchableItem touchItem;
    private bool touched;
    public string currentSelected;


    // Use this for initialization
    void Start()
    {

        touched = false;
        initMinY = minY;
        //this finds the menus, so touching something will trigger an action

        menu = null;
        // Only one of menu and touchMenu is set, and Update chooses its path by whether menu is
        // null.
        if (Application.loadedLevelName == "menu")
        {
            menu = GameObject.Find("introMenu").GetComponent<MainMenu>();
        }
        else
        {
            touchMenu = GameObject.Find("introMenu_touch").GetComponent<MainMenu_touch>();
            print("Found Touchmenu");
        }

    }

    // Update is called once per frame
    void Update()
    {

        if (Time.timeScale > 0)
        {
            if (menu != null)
            {

                if (menu.currentState != "continue" && menu.currentState != "menuNewGame")
                {
                    if (Singleton.controls != "gamepad")
                    {
                        // Screen.height / 2 is integer division; a mouse 100 pixels above centre
                        // at 60 fps moves the cursor about 0.17 units along its local z axis per
                        // frame.
                        mousePos.y = (Input.mousePosition.y - (Screen.height / 2));
                        cursor.Translate((Time.deltaTime * mousePos.x / 40), 0, (Time.deltaTime * mousePos.y / 10));
                        MouseDrag();
                        CreateCamMovement();
                    }
                }

            }
            else
            {
                if (touchMenu.currentState < 3)
                {
                    FingerDrag();
                }


            }
        }

    }



    public void OffPage()
    {
        StartCoroutine("OnPageTimer");
    }

    IEnumerator OnPageTimer()
    {
        yield return new WaitForSeconds(0.3f);
        StopCoroutine("OnPageTimer");
    }



    void CreateCamMovement()
    {
        // The cursor's depth is clamped between minY and maxY, its x and y are pinned to 7 and 0,
        // and then the camera turns toward it.
        clampedY = Mathf.Clamp(cursor.transform.position.z, minY, maxY);
        cursor.transform.position = new Vector3(7, 0, clampedY);

        transform.LookAt(cursor);

        // The credits screen uses the inspector minimum and all other states allow down to -13;
        // the new bound takes effect at the next clamp.
        if (menu.currentState != "menuCredits")
        {
            minY = -13;
        }
        else
        {
            minY = initMinY;
        }

    }




    void MouseDrag()
    {
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            // touched resets on each press, so every click can mark one TouchableItem within 1000
            // units.
            touched = false;

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit, 1000))
            {
                if (hit.collider.gameObject.GetComponent<TouchableItem>() && touched == false)
                {
                    touchItem = hit.collider.gameObject.GetComponent<TouchableItem>();
                    touchItem.beingTouched = true;
                    print(touchItem.gameObject.name);
                    touched = true;

                }

            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            touched = false;
        }
    }

    void FingerDrag()
    {
        if (Input.touchCount > 0)
        {
            if (touchMenu.currentState == 1 || touchMenu.currentState == 0 || touchMenu.currentState == 2)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);

                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 1000))
                {
                    if (hit.collider.gameObject.GetComponent<TouchableItem>() && touched == false)
                    {
                        touchItem = hit.collider.gameObject.GetComponent<TouchableItem>();
                        touchItem.beingTouched = true;
                        touched = true;

                    }
                }
            }
        }
        else
        {
            // touched stays true while any finger is down, so a single touch marks only the first
            // item it hits; lifting all fingers clears it.
            touched = false;
        }
    }



}
