/*
 * Compares excluded object ids by value rather than by reference, so an exclusion set holds at
 * most one entry per id and can find an entry built anew from the same object. Type names and
 * every identifier part are compared ordinally, so case matters. The hash code combines the same
 * fields, so equal ids hash alike.
 */
using Microsoft.SqlServer.Dac.Compare;
using Microsoft.SqlServer.Dac.Model;

namespace Rider.Sqlproj.Worker.SchemaCompare.Session.Parameters;

public class SchemaComparisonExcludedObjectIdComparer : IEqualityComparer<SchemaComparisonExcludedObjectId>
{
    public bool Equals(SchemaComparisonExcludedObjectId? x, SchemaComparisonExcludedObjectId? y)
    {
        if (ReferenceEquals(x, y)) return true;
        if (x is null || y is null) return false;

        if (!string.Equals(x.TypeName, y.TypeName, StringComparison.Ordinal)) return false;
        if (!string.Equals(x.ParentTypeName, y.ParentTypeName, StringComparison.Ordinal)) return false;
        
        return AreIdentifiersEqual(x.Identifier, y.Identifier) && AreIdentifiersEqual(x.ParentIdentifier, y.ParentIdentifier);
    }

    public int GetHashCode(SchemaComparisonExcludedObjectId obj)
    {
        unchecked
        {
            // Each field is folded in as hash * 23 + fieldHash, starting from 17, with overflow
            // allowed by unchecked; null fields add 0.
            var hash = 17;
            hash = hash * 23 + (obj.TypeName?.GetHashCode() ?? 0);
            hash = hash * 23 + (obj.ParentTypeName?.GetHashCode() ?? 0);
            hash = hash * 23 + GetIdentifierHashCode(obj.Identifier);
            hash = hash * 23 + GetIdentifierHashCode(obj.ParentIdentifier);
            return hash;
        }
    }

    private static bool AreIdentifiersEqual(ObjectIdentifier? x, ObjectIdentifier? y)
    {
        if (ReferenceEquals(x, y)) return true;
        if (x is null || y is null) return false;
        return AreListsEqual(x.Parts, y.Parts) && AreListsEqual(x.ExternalParts, y.ExternalParts);
    }

    /// <summary>
    /// Lists match only when both have the same count and every position matches ordinally; a null
    /// list equals only null, never an empty list.
    /// </summary>
    private static bool AreListsEqual(IList<string>? x, IList<string>? y)
    {
        if (ReferenceEquals(x, y)) return true;
        if (x is null || y is null) return false;
        if (x.Count != y.Count) return false;
        for (var i = 0; i < x.Count; i++)
        {
            if (!string.Equals(x[i], y[i], StringComparison.Ordinal)) return false;
        }
        
        return true;
    }

    private static int GetIdentifierHashCode(ObjectIdentifier? identifier)
    {
        if (identifier is null) return 0;
        unchecked
        {
            var hash = 17;
            hash = hash * 23 + GetListHashCode(identifier.Parts);
            hash = hash * 23 + GetListHashCode(identifier.ExternalParts);
            return hash;
        }
    }

    private static int GetListHashCode(IList<string>? list)
    {
        if (list is null) return 0;
        unchecked
        {
            var hash = 17;
            // An empty list hashes to 17 and a null list to 0, which fits Equals treating them as
            // different; for ["dbo"] the result is 17 * 23 + the hash of "dbo".
            foreach (var s in list) hash = hash * 23 + (s?.GetHashCode() ?? 0);
            return hash;
        }
    }
}
