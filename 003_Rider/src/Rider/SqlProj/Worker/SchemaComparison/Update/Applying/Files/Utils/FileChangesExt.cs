/*
 * Reduces the positioned changes for one file to the outermost ones and decides range containment.
 * Changes are sorted by offset, with longer ones first at equal offsets. Each kept change marks
 * every later change inside its range as absorbed, so only changes not nested in an earlier one
 * are returned, in ascending offset order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Diagnostics;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Applying.Files.Utils
{
    internal static class FileChangesExt
    {
        public static IEnumerable<IPositionedChangeInFile> Merge(this IEnumerable<IPositionedChangeInFile> changesInFile)
        {
            var result = new List<IPositionedChangeInFile>();
            // The sort places an enclosing change before anything it contains, because at equal
            // offsets the longer one wins.
            var changes = changesInFile.OrderBy(x => x, new PositionChangeInFileComparer()).ToArray();
            var absorbed = new HashSet<int>();
            
            for (var i = 0; i < changes.Length; i++)
            {
                if (absorbed.Contains(i))
                    continue;

                var change = changes[i];

                // The scan stops once a change starts past the current change's end, since later
                // ones start no earlier. For a change at 10 length 20, one at 31 stops it, while
                // one at 30 length 5 is neither absorbed nor a stop.
                for (var j = i + 1; j < changes.Length; j++)
                {
                    var nextChange = changes[j];
                    // Each nested change is marked so the outer loop skips it; for example a
                    // change at 10 length 20 absorbs one at 12 length 5.
                    if (nextChange.IsWithin(change))
                        absorbed.Add(j);
                    else if (change.Offset + change.Length < nextChange.Offset)
                        break;
                }
                
                result.Add(change);
            }

            return result;
        }
        
        /// <summary>
        /// Equal ranges count as within, so of two identical changes the later one is absorbed. A
        /// zero-length change at the end offset also counts.
        /// </summary>
        public static bool IsWithin(this IPositionedChangeInFile firstChange, IPositionedChangeInFile secondChange)
        {
            return firstChange.Offset >= secondChange.Offset 
                   && !(firstChange.Offset + firstChange.Length > secondChange.Offset + secondChange.Length);
        }

        internal class PositionChangeInFileComparer : IComparer<IPositionedChangeInFile>
        {
            /// <summary>
            /// Nulls sort first. For (5,3) and (5,8), the result is (5,8) first.
            /// </summary>
            public int Compare(IPositionedChangeInFile x, IPositionedChangeInFile y)
            {
                if (ReferenceEquals(x,y)) return 0;
                if (y is null) return 1;
                if (x is null) return -1;

                var result = x.Offset.CompareTo(y.Offset);
                
                return result == 0
                    ? y.Length.CompareTo(x.Length)
                    : result;
            }
        }
    }
}
