/*
 * Compares schema differences by value: same runtime type, difference type, update action,
 * excludability, source and target objects, name and parent.
 */
using System;
using System.Collections.Generic;
using Microsoft.SqlServer.Dac.Compare;

namespace Rider.Sqlproj.Worker.SchemaCompare.Tree;

public class SchemaDifferenceComparer : IEqualityComparer<SchemaDifference>
{
    public bool Equals(SchemaDifference x, SchemaDifference y)
    {
        // Also covers the case where both are null, before the null check below.
        if (ReferenceEquals(x, y))
        {
            return true;
        }

        if (x is null || y is null)
        {
            return false;
        }

        if (x.GetType() != y.GetType())
        {
            return false;
        }

        return x.DifferenceType == y.DifferenceType
               && x.UpdateAction == y.UpdateAction
               && x.IsExcludable == y.IsExcludable
               && Equals(x.SourceObject, y.SourceObject)
               && Equals(x.TargetObject, y.TargetObject)
               && x.Name == y.Name
               && Equals(x.Parent, y.Parent);
    }

    /// <summary>
    /// Combines the same fields Equals compares, keeping hashing consistent with equality for
    /// dictionary lookups.
    /// </summary>
    public int GetHashCode(SchemaDifference obj)
    {
        return HashCode.Combine((int)obj.DifferenceType,
            (int)obj.UpdateAction,
            obj.IsExcludable,
            obj.SourceObject,
            obj.TargetObject,
            obj.Name,
            obj.Parent);
    }
}
