using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The object of the first scene, kept across scenes: fills Core from its children, loads the save
/// and moves between scenes.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static bool sceneObject;

    public Color red = Color.red;
    public Color blue = Color.blue;
    public GameObject playerPrefab;
    public string[] Scenes = { "Store" };
    public string Scene = string.Empty;
    public string LastScene = string.Empty;
    public string WaitScene = string.Empty;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        Core.gameManager = this;
        Core.pis = GetComponentInChildren<PlayerInformationStatic>();
        Core.sound = GetComponentInChildren<SoundManager>();
        Core.inventory = GetComponentInChildren<InventoryScript>();
        Core.social = GetComponentInChildren<TORVOROSocialPlatforms>();

        // Started inside a game scene rather than the first one: the save does not switch scenes.
        string active = SceneManager.GetActiveScene().name;
        sceneObject = active != "Start";
        if (sceneObject)
            Scene = active;
    }

    void Start()
    {
        if (!PhotonNetwork.connected)
            PhotonNetwork.offlineMode = true;
        StartCoroutine(TimeManager.GetDateTime());
        PlayerInformationStatic.LoadLocal();
    }

    void OnApplicationQuit()
    {
        PlayerInformationStatic.SaveLocal();
    }

    public void GoToScene(string name)
    {
        LastScene = Scene;
        Scene = name;
        PlayerInformationStatic.SaveLocal();
        SceneManager.LoadScene(name);
    }

    public void GoLastScene()
    {
        GoToScene(LastScene == string.Empty ? Scenes[0] : LastScene);
    }

    /// <summary>
    /// A new run from the first scene, with no scene behind it and the player's state reset (saved).
    /// </summary>
    public void GoStart()
    {
        Scene = Scenes[0];
        LastScene = string.Empty;
        Core.pis.Reset();
        SceneManager.LoadScene(Scene);
    }

    /// <summary>
    /// In a room the player is created through the network and the scene gets its OnlineGame.
    /// </summary>
    public void SpawnPlayer(Vector3 position, Quaternion rotation)
    {
        GameObject go;
        if (PhotonNetwork.inRoom)
        {
            if (Core.onlineGame == null)
                new GameObject("OnlineGame").AddComponent<OnlineGame>();
            go = PhotonNetwork.Instantiate(playerPrefab.name, position, rotation, 0);
        }
        else
            go = Instantiate(playerPrefab, position, rotation);
        go.GetComponent<Player>().startRot = rotation;
    }

    public static GameObject GetPrefab(Dictionary<string, GameObject> prefabs, string name)
    {
        GameObject prefab;
        prefabs.TryGetValue(name, out prefab);
        return prefab;
    }
}
