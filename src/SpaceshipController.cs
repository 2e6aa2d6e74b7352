/*
 * Flies the local player's networked ship from keyboard and mouse input, trails a camera anchor
 * behind it and places a crosshair on screen. Start runs only for the local player: it locks the
 * cursor, spawns the crosshair under the shared canvas and hands the anchor to the main camera's
 * CameraFollow. Update reads sensitivity from the UI slider, releases the cursor and stops while
 * paused, and otherwise moves the ship. The spawned crosshair is destroyed with the ship.
 */
using Mirror;
using UnityEngine;
using UnityEngine.UI;

public class SpaceshipController : NetworkBehaviour
{
    public float mainSpeed = 2;
    public float secondarySpeed = 1;
    public float rotateSpeed = 2;
    public float rollSpeed = 0.1f;
    public float distanceDamp = 10;
    public float rotateDamp = 10;
    public float camDamp = 10;
    public float maxRotateSpeed = 10;
    public Transform cam;
    public Vector3 camOffset = new Vector3(0, 2, -10);

    public Transform crosshairPoint;
    public RawImage imageRef;
    public RawImage crosshairImage;

    float xMove;
    float yMove;
    float zMove;
    float roll;
    float pitch;
    float yaw;

    bool shipEnabled;
    Vector3 targetCamPosition;
    Vector3 camVelocity;

    UIManager uiManager;

    private void Start()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        uiManager = GameManager.GetUIManager();

        Cursor.visible = true;
        Cursor.lockState = CursorLockMode.Locked;

        crosshairImage = Instantiate(imageRef, GameManager.getInstance().canvas.transform);
        Camera.main.GetComponent<CameraFollow>().target = cam;

        shipEnabled = true;
    }

    private void OnDestroy()
    {
        if (crosshairImage == null)
        {
            return;
        }

        Destroy(crosshairImage.gameObject);
    }

    private void Update()
    {
        if (!isLocalPlayer)
        {
            return;
        }

        // This is read every frame, even while paused, so slider changes take effect as soon as
        // play resumes.
        rotateSpeed = uiManager.sensSlider.value;

        if (GameManager.getInstance().paused)
        {
            Cursor.lockState = CursorLockMode.None;

            return;
        }

        if (!shipEnabled)
        {
            return;
        }

        Cursor.lockState = CursorLockMode.Locked;

        // Translation and roll are smoothed toward the input, while pitch and yaw below apply at
        // once.
        xMove = Mathf.Lerp(xMove, Input.GetAxisRaw("Horizontal") * secondarySpeed * Time.deltaTime, distanceDamp * Time.deltaTime);
        zMove = Mathf.Lerp(zMove, Input.GetAxisRaw("Vertical") * mainSpeed * Time.deltaTime, distanceDamp * Time.deltaTime);
        roll = Mathf.Lerp(roll, -Input.GetAxisRaw("Mouse X") * rollSpeed * Time.deltaTime, rotateDamp * Time.deltaTime);
        pitch = -Input.GetAxisRaw("Mouse Y") * rotateSpeed * Time.deltaTime;
        yaw = -Input.GetAxisRaw("Yaw") * secondarySpeed * Time.deltaTime;

        // The anchor target comes from the pose before this frame's move; camOffset (0,2,-10),
        // rotated by the ship, puts it 2 units above and 10 behind.
        targetCamPosition = transform.position + (transform.rotation * camOffset);

        transform.position += transform.forward * zMove;
        transform.position += transform.right * xMove;
        transform.Rotate(new Vector3(pitch, yaw, roll), Space.Self);

        cam.transform.position = Vector3.SmoothDamp(cam.transform.position, targetCamPosition, ref camVelocity, camDamp * Time.deltaTime);

        if (crosshairImage != null)
        {
            // This projects a point 500 units ahead of crosshairPoint into screen space, which is
            // where the UI image is placed.
            crosshairImage.transform.position = Camera.main.WorldToScreenPoint(crosshairPoint.position + (crosshairPoint.forward * 500));
        }
    }
}
