/*
 * Stores value plus a random offset of 1 to 999, which Value subtracts again. ++ and the int
 * conversion build a new SafeInt with a new offset rather than changing this one. Equality and
 * hashing use Value.
 */
using UnityEngine;

/// <summary>
/// An int kept as value plus a random offset.
/// </summary>
public class SafeInt : ISafeVariable<int>
{
    public SafeInt(int value)
    {
        offset = Random.Range(1, 1000);
        // In C#'s default unchecked context, a value near int.MaxValue wraps on this addition and
        // wraps back in Value, so it still reads correctly.
        this.value = value + offset;
    }

    public int Value
    {
        get { return value - offset; }
    }

    public static implicit operator int(SafeInt safe)
    {
        return safe.Value;
    }

    public static implicit operator SafeInt(int value)
    {
        return new SafeInt(value);
    }

    public static SafeInt operator ++(SafeInt safe)
    {
        return new SafeInt(safe.Value + 1);
    }

    protected override void Dispose()
    {
        value = 0;
        offset = 0;
    }

    public override bool Equals(object obj)
    {
        if (obj is SafeInt other)
            return other.Value == Value;
        return obj is int i && i == Value;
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
