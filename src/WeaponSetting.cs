/*
 * Tuning for one weapon type: damage Count, type, wear per use, spread, bullets per shot, bullet
 * speed, animation speed, sounds and prefabs. Clone copies every field but gives shotAudio a new
 * wrapper, while particle and bullet stay shared.
 */
using UnityEngine;

[System.Serializable]
public class WeaponSetting
{
    public Count damage = new Count(1, 5);

    public Count type;
    public float statusMinus = 5f;
    public float scatter = 0.01f;

    public ParticleSystem particle;

    public int curentBullet = 1;
    public float speedBullet = 15f;

    public float animSpeed = 1f;

    public AudioMix shotAudio;

    public GameObject bullet;

    public WeaponSetting()
    {

    }

    /// <summary>
    /// shotAudio must be set, because Clone calls shotAudio.Clone.
    /// </summary>
    public WeaponSetting Clone()
    {
        return new WeaponSetting
        {
            damage = damage,
            type = type,
            statusMinus = statusMinus,
            particle = particle,
            scatter = scatter,
            curentBullet = curentBullet,
            speedBullet = speedBullet,
            animSpeed = animSpeed,
            shotAudio = shotAudio.Clone(),
            bullet = bullet
        };
    }
}
