using UnityEngine;

/// <summary>
/// The tutorial scene's object (Core.tutorial while it lives); a level-up shows its own hint.
/// </summary>
public class Tutorial : MonoBehaviour
{
    public GameObject levelUp;

    void Awake()
    {
        Core.tutorial = this;
    }

    void OnDestroy()
    {
        if (Core.tutorial == this)
            Core.tutorial = null;
    }

    public void LevelUp()
    {
        levelUp.SetActive(true);
    }
}
