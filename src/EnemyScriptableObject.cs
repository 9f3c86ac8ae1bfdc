/*
 * Stores the settings for one enemy type as an editor-created asset: health, damage, attack
 * distance, movement and rotation speed, and prefab.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DataEnemy", menuName = "Enemy", order = 1)]
public class EnemyScriptableObject : ScriptableObject {
    public new string name = "Name zombie";

    public int health;
    public int maxHealth;

    public Count damage;
    public float distanceAttack;
    public float speedMove;
    public float speedRot;
    public GameObject prefab;
}
