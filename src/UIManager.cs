/*
 * Drives the connection menu's buttons and sensitivity slider. Clicks start or stop a client or
 * host through Mirror's NetworkManager singleton, and stopping also clears the pause flag. Update
 * rebuilds button visibility and labels each frame from the connection state and the pause flag.
 * It also toggles that flag on Escape and shows the slider value as a percentage. The ship
 * controller reads its turn speed from the same slider.
 */
using Mirror;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class UIManager : MonoBehaviour
{
    public Button clientStart;
    public Button hostStart;
    public TMP_Text sensText;
    public Slider sensSlider;
    public GameManager manager;

    void Start()
    {
        clientStart.onClick.AddListener(delegate {
            // While paused in a session the button ends it and unpauses; otherwise it starts one.
            if (manager.paused && manager.isClient)
            {
                NetworkManager.singleton.StopClient();
                Debug.Log("Client ended");
                manager.paused = false;
            }
            else
            {
                Debug.Log("Client started");
                NetworkManager.singleton.StartClient();
            }
        });

        hostStart.onClick.AddListener(delegate {
            if (manager.paused && manager.isServer)
            {
                NetworkManager.singleton.StopHost();
                Debug.Log("Host ended");
                manager.paused = false;
            }
            else
            {
                NetworkManager.singleton.StartHost();
                Debug.Log("Host started");
            }
        });
    }

    void Update()
    {

        // While connected, the buttons hide during play but are relabelled as End buttons, ready
        // for the pause menu.
        if (NetworkServer.active || manager.isClient)
        {
            if (!manager.paused)
            {
                hostStart.gameObject.SetActive(false);
                clientStart.gameObject.SetActive(false);
            }

            hostStart.gameObject.GetComponentInChildren<TMP_Text>().text = "End Host";
            clientStart.gameObject.GetComponentInChildren<TMP_Text>().text = "End Client";
        }
        else
        {
            hostStart.gameObject.SetActive(true);
            hostStart.gameObject.GetComponentInChildren<TMP_Text>().text = "Start Host";

            clientStart.gameObject.SetActive(true);
            clientStart.gameObject.GetComponentInChildren<TMP_Text>().text = "Start Client";
        }

        // This runs after the block above, so pausing shows the client button again, and shows the
        // host button only on a server.
        if (manager.paused)
        {
            clientStart.gameObject.SetActive(true);

            if (manager.isServer)
            {
                hostStart.gameObject.SetActive(true);
            }

            sensSlider.gameObject.SetActive(true);
        }
        else
        {
            sensSlider.gameObject.SetActive(false);
        }

        // Escape is read after the visibility pass, so a toggle shows on screen only on the next
        // frame.
        checkInput();
        updateUI();
    }

    void checkInput()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            manager.paused = !manager.paused;
        }
    }

    void updateUI()
    {
        // A slider value of 50 shows as "50%"; no rounding is applied, so 0.5 shows as "0.5%".
        sensText.text = sensSlider.value.ToString() + "%";
    }
}
