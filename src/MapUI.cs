/*
 * Drives the shelter map screen: it keeps a static instance, puts one icon per ShelterMap over the
 * world, places the camera above the shelter of the last scene, and shows a waiting panel to
 * non-master clients in a network room.
 */
using UnityEngine;
using UnityEngine.UI;

public class MapUI : MonoBehaviour
{
    public static MapUI instance;

    public ShelterMap[] maps;
    private Image[] images;

    public DialogueShelterMap dialogueShelter;

    public GameObject sritePref;
    public Transform spritesShelterTr;

    public Transform cameraTr;    
    public Vector3 offset;

    public GameObject WaitingPlayer;

    public Sprite spriteCurent;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        // images lines up with maps; a map with no scene that is not the current one keeps a null
        // slot.
        images = new Image[maps.Length];
        for (int i = 0; i < maps.Length; i++)
        {
            if (Core.gameManager != null && maps[i].scene == Core.gameManager.LastScene)
            {
                cameraTr.position = new Vector3(maps[i].transform.position.x, cameraTr.position.y, maps[i].transform.position.z) + offset;
                Image im = Instantiate(sritePref, spritesShelterTr).GetComponent<Image>();
                im.sprite = spriteCurent;
                images[i] = im;
            }
            else if(maps[i].scene != null)
            {
                Image im = Instantiate(sritePref, spritesShelterTr).GetComponent<Image>();
                // Reachable shelters show their logo, the others the blocked sprite.
                if (maps[i].GetActive())
                {
                    im.sprite = maps[i].spriteLogo;
                }
                else
                {
                    im.sprite = maps[i].spriteBlocked;
                }
                images[i] = im;
            }
        }

        if (PhotonNetwork.inRoom && !PhotonNetwork.isMasterClient)
        {
            WaitingPlayer.SetActive(true);
        }
    }

    private void Update()
    {
        for (int i = 0; i < maps.Length; i++)
        {
            if (maps[i].scene != null)
            {
                // Each icon follows its shelter in screen space, four units above it.
                images[i].transform.position = Camera.main.WorldToScreenPoint(maps[i].transform.position + Vector3.up * 4);
            }            
        }
    }

    public void ShowDialogueShelter(ShelterMap shelterMap)
    {
        dialogueShelter.SetDialogue(shelterMap);
    }

    public void Exit()
    {
        // Leaving loads the last scene again.
        Core.gameManager.GoLastScene();
    }
}
