/*
 * Shows a prompt that hides the HUD and remembers a target scene name; Move closes the prompt and
 * loads that scene.
 */
using UnityEngine;

public class NextFloorMenu : MonoBehaviour
{

    private string level;

    public void ShowMenu(string level)
    {
        this.gameObject.SetActive(true);
        Core.hud.HUD.SetActive(false);
        this.level = level;
    }

    public void Move()
    {
        // Exit runs first, so the HUD is back before the scene change is requested.
        Exit();
        Core.gameManager.GoToScene(level);
    }

    public void Exit()
    {
        this.gameObject.SetActive(false);
        Core.hud.HUD.SetActive(true);
    }

}
