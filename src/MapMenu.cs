/*
 * Draws the minimap of a generated bunker: each room passed to AddRoom becomes a tile with its
 * halls, an optional icon and loot markers, and while a generated level exists a player marker
 * follows the player every frame. World x and z are multiplied by offsetRoom and shifted by half
 * the map size; with offsetRoom 1 and a 400 by 300 map, a point at x 50, z 20 lands at (-150,
 * -130).
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapMenu : MonoBehaviour
{
    public Text textType;

    public GameObject BunkerMap;

    [Header("Bunker map setting")]
    public GameObject tile;
    public float offsetTile;
    public Transform containerTile;
    public Transform containerPlayer;
    private Transform player;
    public GameObject spriteImage;
    public GameObject playerPref;

    public GameObject lootPref;

    public List<ProceduralRoom> rooms = new List<ProceduralRoom>();

    private Vector2 deltaSize;

    public float offsetRoom = 1f;

    public void Start()
    {
        // On the first Start the player marker does not exist yet, so CenterPlayer does nothing
        // here.
        OpenBunkerMap();
        deltaSize = BunkerMap.GetComponent<RectTransform>().sizeDelta;
    }

    public void AddRoom(ProceduralRoom room)
    {
        // Each room is drawn once; a repeated call does nothing.
        if (!rooms.Contains(room))
        {
            rooms.Add(room);

            GameObject cloneTile = Instantiate(tile, containerTile);
            // Tile size is the leaf width and height times offsetTile.
            cloneTile.GetComponent<RectTransform>().sizeDelta = new Vector2(room.leaf.width, room.leaf.height) * offsetTile;
            Vector2 vec = new Vector2(room.transform.localPosition.x, room.transform.localPosition.z);

            deltaSize = BunkerMap.GetComponent<RectTransform>().sizeDelta;
            cloneTile.GetComponent<RectTransform>().localPosition = vec * offsetRoom - new Vector2(deltaSize.x / 2, deltaSize.y / 2);

            if (room.roomSetting.config.spriteOnMap != null)
            {
                GameObject image = Instantiate(spriteImage, cloneTile.transform);
                image.GetComponent<Image>().sprite = room.roomSetting.config.spriteOnMap;
                image.transform.localPosition = new Vector3(0, 0, 0);
            }

            foreach (Rectangle hall in room.leaf.halls)
            {
                GameObject cloneHall = Instantiate(tile, containerTile);
                cloneHall.GetComponent<RectTransform>().sizeDelta = new Vector2(hall.right, hall.bottom) * offsetTile;
                Vector2 vecH = new Vector2(hall.GetCenter().x, hall.GetCenter().z);
                // Hall centres take the generator's offsetTile as an extra scale before the usual
                // mapping.
                cloneHall.GetComponent<RectTransform>().localPosition = vecH * Core.proceduralGenerate.offsetTile * offsetRoom - new Vector2(deltaSize.x / 2, deltaSize.y / 2);
            }

            foreach (Transform loot in room.lootObject)
            {
                GameObject cloneLoot = Instantiate(lootPref, containerPlayer);
                Vector2 vecP = new Vector2(loot.position.x, loot.position.z);
                cloneLoot.GetComponent<RectTransform>().localPosition = vecP * offsetRoom - new Vector2(deltaSize.x / 2, deltaSize.y / 2);
            }
        }
    }

    public void OpenBunkerMap()
    {
        BunkerMap.SetActive(true);

        CenterPlayer();
    }

    private void Update()
    {
        UpdateBunkerMap();
    }

    private void UpdateBunkerMap()
    {       
        if(Core.proceduralGenerate != null)
        {
            
            // The player marker is created on the first frame a generated level exists.
            if (player == null)
            {
                player = Instantiate(playerPref, containerPlayer).transform;
            }

            deltaSize = BunkerMap.GetComponent<RectTransform>().sizeDelta;
            Vector2 newPos = new Vector2(Core.player.transform.localPosition.x, Core.player.transform.localPosition.z);
            player.GetComponent<RectTransform>().localPosition = newPos * offsetRoom - new Vector2(deltaSize.x / 2, deltaSize.y / 2);
        }
    }

    private void OnEnable()
    {
        CenterPlayer();
    }

    public void CenterPlayer()
    {
        // Moves the map's first child opposite to the marker so the player sits at the view
        // centre.
        if (player != null)
            BunkerMap.transform.GetChild(0).GetComponent<RectTransform>().localPosition = player.GetComponent<RectTransform>().localPosition * -1;
    }

    public void Tap()
    {
        Core.sound.AudioTap();
    }
}
