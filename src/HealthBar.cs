using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A health bar over a character (or the boss bar): its name, health / maxHealth and the last damage.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Text nameText;
    public Text damageText;
    public Image bar;

    public IHealth hp;
    public float height;

    float hideDamage;

    public void SetHealthBar(string name, IHealth hp, float height, Color color)
    {
        this.hp = hp;
        this.height = height;
        nameText.text = name;
        bar.color = color;
        SetHealth(hp.health);
        gameObject.SetActive(true);
    }

    public void SetHealth(float health)
    {
        bar.fillAmount = health / hp.maxHealth;
    }

    public void ShowDamage(int damage)
    {
        damageText.text = "-" + damage;
        hideDamage = Time.time + 1;
    }

    void Update()
    {
        if (hp != null)
            SetHealth(hp.health);
        if (Time.time > hideDamage)
            damageText.text = "";
    }
}
