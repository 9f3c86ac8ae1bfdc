/*
 * Upgradeable abilities, each keeping a level index curent into a percent table value, with
 * AddAbility raising the level. Subclasses turn the current percent into a boost or a cut on a
 * value passed in. The health ability also writes the player's max health through Core.pis.
 */
using UnityEngine;

[System.Serializable]
public class CustomAbility
{
    public int curent = 0;
    public int[] value = new int[] { 0, 25, 50, 75, 100, 125 };


    public virtual void AddAbility()
    {

    }

    public virtual int GetLengtn()
    {
        return default;
    }

    public virtual void Update()
    {

    }

    /// <summary>
    /// Percent for the current level; with the default table, level 2 gives 50.
    /// </summary>
    public int GetProcent()
    {
        return value[curent];
    }

    /// <summary>
    /// Reads one level ahead, so callers must stay below the last level (curent &lt; GetLengtn() -
    /// 1).
    /// </summary>
    public int GetNextProcent()
    {
        return value[curent + 1];
    }
}


[System.Serializable]
public class HealthUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        // Stops at the last level; the new maximum is 100 plus the percent (level 2 gives 150),
        // and health is refilled to it.
        if (curent == value.Length - 1)
            return;

        curent++;
        Core.pis.maxHealth = new SafeFloat(100 + value[curent]);
        Core.pis.health = Core.pis.maxHealth.Value;
    }

    public override int GetLengtn()
    {
        return value.Length;
    }

    /// <summary>
    /// Reapplies max health from the stored level without touching current health.
    /// </summary>
    public override void Update()
    {
        Core.pis.maxHealth = new SafeFloat(100 + value[curent]);
    }

}

[System.Serializable]
public class ArmorUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[System.Serializable]
public class ArmorBrokerUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public float GetValue(float v)
    {

        // Cut by the percent: v = 40 at 25% gives 40 - 0.4 * 25 = 30.
        return v - (v / 100) * GetProcent();

    }

    public override int GetLengtn()
    {
        return value.Length;
    }


}



[System.Serializable]
public class SpeedUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public int GetValue(float speed)
    {

        // Raised by the percent and truncated: speed 6 at 25% gives 7.5, returned as 7.
        return (int)(speed + (speed / 100) * GetProcent());

    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[System.Serializable]
public class RollingUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public int GetValue(float rolling)
    {

        return (int)(rolling + (rolling / 100) * GetProcent());

    }

    public override int GetLengtn()
    {
        return value.Length;
    }

}

[System.Serializable]
public class EnduranceUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public int GetValue(float rollingOffset)
    {

        // Lowered by the percent, so higher levels shrink rollingOffset; at 100% the result is 0.
        return (int)(rollingOffset - (rollingOffset / 100) * GetProcent());

    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[System.Serializable]
public class ProbilityDropUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public int GetValue(float probility)
    {
        // Shrinks a drop weight; WatchTV applies it to every loot entry, so weight 10 at 25%
        // becomes 7.
        return (int)(probility - (probility / 100) * GetProcent());
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[System.Serializable]
public class JewAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public bool GetValue()
    {
        // The roll is 0..99, so at 0% this never returns true, and at 100% or more it always does.
        var roll = UnityEngine.Random.Range(0, 100);
        return roll < GetProcent();
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[System.Serializable]
public class MaxWeightUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public int GetValue(float weight)
    {

        return (int)(weight + (weight / 100) * GetProcent());

    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[System.Serializable]
public class StatusWeaponDawnAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public int GetValue(float minus)
    {

        // Lowers the value passed in by the percent; minus 20 at 50% gives 10.
        return (int)(minus - (minus / 100) * GetProcent());

    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[System.Serializable]
public class HandDamageUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public int GetValue(int damage)
    {
        // All integer math: damage / 100 drops the remainder, so 150 at 25% gives 150 + 1 * 25 =
        // 175, and damage under 100 gets no bonus.
        return (damage + (damage / 100) * GetProcent());
    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}

[System.Serializable]
public class DamageUpAbility : CustomAbility
{
    public override void AddAbility()
    {
        curent += 1;
    }

    public int GetValue(float damage)
    {

        return (int)(damage + (damage / 100) * GetProcent());

    }

    public override int GetLengtn()
    {
        return value.Length;
    }
}
