using UnityEngine;

/// <summary>
/// The tutorial's training target: takes damage and dies, giving its killer the score.
/// </summary>
public class TutorialEnemy : MonoBehaviour, IDamage
{
    public float health = 100;
    public int score = 200;
    public bool die;

    public void DamageMessage(float damage, IDamage killer)
    {
        if (die)
            return;
        health -= damage;
        if (health > 0)
            return;
        die = true;
        if (killer != null)
            killer.Killed(score);
    }

    public void Killed(int score)
    {
    }
}
