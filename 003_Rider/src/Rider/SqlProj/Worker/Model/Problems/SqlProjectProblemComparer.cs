/*
 * Treats two problems as equal when message, prefix, severity, line, column, error code, element
 * name and element type all match. ValidateModel uses this comparer when merging model errors with
 * validation results.
 */
#nullable enable

using System.Collections.Generic;

namespace Rider.Sqlproj.Worker.Model.Problems
{
    public class SqlProjectProblemComparer : IEqualityComparer<SqlProjectProblem>
    {
        public bool Equals(SqlProjectProblem? x, SqlProjectProblem? y)
        {
            // The same reference, including both being null, counts as equal, while exactly one
            // null does not.
            if (ReferenceEquals(x, y)) return true;
            if (ReferenceEquals(x, null)) return false;
            if (ReferenceEquals(y, null)) return false;
            
            return x.Message == y.Message &&
                   x.Prefix == y.Prefix &&
                   x.Severity == y.Severity &&
                   x.Line == y.Line &&
                   x.Column == y.Column &&
                   x.ErrorCode == y.ErrorCode &&
                   x.ElementName == y.ElementName &&
                   x.ElementType == y.ElementType;
        }
        
        /// <summary>
        /// The hash mixes the same eight fields with the multiplier 397, so problems this Equals
        /// accepts as equal get the same hash.
        /// </summary>
        public int GetHashCode(SqlProjectProblem obj) =>
            (((((((((((17 * 397) ^ obj.Message.GetHashCode()) * 397) ^ obj.Prefix?.GetHashCode() ?? 0) * 397) 
              ^ obj.Severity.GetHashCode()) * 397) 
            ^ obj.Line.GetHashCode()) * 397 ^ obj.Column.GetHashCode()) * 397 ^ obj.ErrorCode) * 397 ^
            (obj.ElementName?.GetHashCode() ?? 0)) * 397 
            ^ (obj.ElementType?.GetHashCode() ?? 0);
    }
}
