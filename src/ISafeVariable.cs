/*
 * Abstract base pairing a stored value with an offset.
 */
using UnityEngine;

public abstract class ISafeVariable<T>
{
    protected T offset;
    protected T value;
    protected abstract void Dispose();
    public abstract override bool Equals(object obj);
    public abstract override int GetHashCode();
}
