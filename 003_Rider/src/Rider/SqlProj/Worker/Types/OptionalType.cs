/*
 * Wraps a Type that may be null, so a lookup that found nothing can be passed around and tested
 * with IsAvailable() instead of checking for null. Is and both Equals overloads return false
 * whenever either side holds no type, so two unavailable wrappers never count as equal, while
 * GetHashCode gives 0 for them. Equals(object) also requires the exact same runtime class.
 */
using System;

namespace Rider.SqlProj.Worker.Types;

internal class OptionalType(Type? type) : IEquatable<OptionalType>
{
    private readonly Type? myType = type;

    public bool IsAvailable()
    {
        return myType != null;
    }

    public Type? GetUnderlyingType()
    {
        return myType;
    }

    public bool Is(Type? type)
    {
        if (type == null)
        {
            return false;
        }

        if (myType == null)
        {
            return false;
        }

        return myType == type;
    }

    public bool Equals(OptionalType? other)
    {
        if (other == null)
        {
            return false;
        }

        if (myType == null)
        {
            return false;
        }

        return myType == other.myType;
    }

    public override bool Equals(object? obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (myType == null)
        {
            return false;
        }

        return obj.GetType() == GetType() && Equals((OptionalType)obj);
    }

    public override int GetHashCode()
    {
        return myType == null ? 0 : myType.GetHashCode();
    }
}
