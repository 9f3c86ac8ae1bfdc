/*
 * Adds a random offset of 1 to 999 to the float's 32-bit pattern rather than to the number, and
 * Value subtracts it from the stored bits again. Implicit conversions let it stand in for a float.
 * Equality with a SafeFloat or a float, and the hash code, both go by Value.
 */
using System;

/// <summary>
/// A float kept as its bits plus a random offset, so the value comes back exactly.
/// </summary>
public class SafeFloat : ISafeVariable<float>
{
    public SafeFloat(float value)
    {
        offset = UnityEngine.Random.Range(1, 1000);
        this.value = BitConverter.Int32BitsToSingle(BitConverter.SingleToInt32Bits(value) + (int)offset);
    }

    public float Value
    {
        get { return BitConverter.Int32BitsToSingle(BitConverter.SingleToInt32Bits(value) - (int)offset); }
    }

    public static implicit operator float(SafeFloat safe)
    {
        return safe.Value;
    }

    public static implicit operator SafeFloat(float value)
    {
        return new SafeFloat(value);
    }

    /// <summary>
    /// Zeroes both stored fields, after which Value reads as 0.
    /// </summary>
    protected override void Dispose()
    {
        value = 0;
        offset = 0;
    }

    public override bool Equals(object obj)
    {
        if (obj is SafeFloat other)
            return other.Value == Value;
        return obj is float f && f == Value;
    }

    public override int GetHashCode()
    {
        return Value.GetHashCode();
    }

    public override string ToString()
    {
        return Value.ToString();
    }
}
