/*
 * Shows the level name banner at start, the generated level's name or Tutorial, and deactivates
 * itself when neither exists.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class NameLevel : MonoBehaviour
{
    public Text nameLevel;

    public void Start()
    {
        if (Core.proceduralGenerate != null)
        {
            nameLevel.text = Core.proceduralGenerate.nameLevel;

            StartCoroutine(CloseNameLevel());
        }
        else if (Core.tutorial != null)
        {
            nameLevel.text = "Tutorial";
            StartCoroutine(CloseNameLevel());
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    private IEnumerator CloseNameLevel()
    {
        // One second visible, then the Close animation, then two more seconds before hiding, three
        // in total.
        yield return new WaitForSeconds(1);
        this.GetComponent<Animator>().SetTrigger("Close");

        yield return new WaitForSeconds(2);

        this.gameObject.SetActive(false);
    }
}
