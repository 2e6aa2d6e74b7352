// Stand-in for Mirror with no transport: a client start spawns the local player, a stop destroys it.
using UnityEngine;

namespace Mirror;

public class NetworkBehaviour : MonoBehaviour
{
    public bool isLocalPlayer;
    public bool isServer => NetworkServer.active;
    public bool isClient => NetworkManager.singleton.localPlayer != null;
}

public static class NetworkServer
{
    public static bool active;
}

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager singleton;
    public GameObject playerPrefab;
    public GameObject localPlayer;

    /// <summary>
    /// Sets singleton on construction, so the newest manager replaces it at once; Mirror itself
    /// assigns it in Awake.
    /// </summary>
    public NetworkManager() => singleton = this;

    public void StartHost()
    {
        NetworkServer.active = true;
        StartClient();
    }

    public void StartClient()
    {
        localPlayer = Instantiate(playerPrefab, null);
        localPlayer.SetActive(true);
        localPlayer.components.OfType<NetworkBehaviour>().ToList().ForEach(b => b.isLocalPlayer = true);
    }

    public void StopHost()
    {
        StopClient();
        NetworkServer.active = false;
    }

    public void StopClient()
    {
        Destroy(localPlayer);
        localPlayer = null;
    }
}
