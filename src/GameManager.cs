using Mirror;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : NetworkBehaviour
{
    private static GameManager instance;

    [SerializeField]
    private UIManager ui;
    private static UIManager uiInstance;
    public bool paused;
    public Canvas canvas;

    // Start is called before the first frame update
    void Start()
    {
        // Whichever GameManager runs Start last wins; getInstance and GetUIManager return null
        // until then.
        instance = this;
        uiInstance = ui;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public static GameManager getInstance(){
        return instance;
    }

    public static UIManager GetUIManager()
    {
        return uiInstance;
    }
}
