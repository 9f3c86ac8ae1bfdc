/*
 * Each frame, writes the player's food and water, truncated to whole numbers, into two labels,
 * turning each label red at 20 or below and white again above 20.
 */
using UnityEngine.UI;
using UnityEngine;

public class InformationBar : MonoBehaviour
{
    public Text water;
    public Text food;

    public Color red = Color.red;

    /// <summary>
    /// These flags track the current colour, so a label's colour is written only when its value
    /// crosses the threshold, for example when food drops from 21 to 20.
    /// </summary>
    private bool foodWarningShown;
    private bool waterWarningShown;

    void Update()
    {
        int foodInt = (int)Core.pis.food.Value;
        food.text = foodInt.ToString();
        if (foodInt <= 20 && !foodWarningShown)
        {
            food.color = red;
            foodWarningShown = true;
        }
        if (foodInt > 20 && foodWarningShown)
        {
            food.color = Color.white;
            foodWarningShown = false;
        }

        int waterInt = (int)Core.pis.water.Value;
        water.text = waterInt.ToString();
        if (waterInt <= 20 && !waterWarningShown)
        {
            water.color = red;
            waterWarningShown = true;
        }
        if (waterInt > 20 && waterWarningShown)
        {
            water.color = Color.white;
            waterWarningShown = false;
        }
    }

}
