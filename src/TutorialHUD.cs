using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The HUD's tutorial part: InputName is the panel where a player who ended the tutorial types a
/// nickname; SaveName (its button's handler) keeps it.
/// </summary>
public class TutorialHUD : MonoBehaviour
{
    public GameObject InputName;
    public InputField nickName;

    public void SaveName()
    {
        Core.pis.nickName = nickName.text;
        GameUI.endTutorial = false;
        InputName.SetActive(false);
    }
}
