using UnityEngine.UI;
using UnityEngine;

public class InformationBar : MonoBehaviour
{
    public Text water;
    public Text food;

    public Color red = Color.red;

    private bool showFood;
    private bool showWater;

    /// <summary>
    /// Values are truncated to integers; at 20 or below the text turns red, and flags make each
    /// colour change only on crossing.
    /// </summary>
    void Update()
    {
        int foodInt = (int)Core.pis.food.Value;
        food.text = foodInt.ToString();
        if (foodInt <= 20 && !showFood)
        {
            food.color = red;
            showFood = true;
        }
        if (foodInt > 20 && showFood)
        {
            food.color = Color.white;
            showFood = false;
        }

        int waterInt = (int)Core.pis.water.Value;
        water.text = waterInt.ToString();
        if (waterInt <= 20 && !showWater)
        {
            water.color = red;
            showWater = true;
        }
        if (waterInt > 20 && showWater)
        {
            water.color = Color.white;
            showWater = false;
        }
    }

}
