/*
 * Turns one child's index before and after an edit into edits: an insert for a new child, a delete
 * for a removed one, a delete-then-insert pair for a move.
 */
using System;
using System.Collections.Generic;
using LanraRio.Wpf.XamlReloader.Matching;

namespace LanraRio.Wpf.XamlReloader.Comparison;

public record ChildEdit(ElementKey Key, int Index, EditKind Kind) {
  public static IEnumerable<ChildEdit> Create(ElementKey key, int? prevIdx, int? nextIdx) {
    switch (prevIdx, nextIdx) {
      case (null, not null): {
        yield return new ChildEdit(key, nextIdx.Value, EditKind.Insert);
        break;
      }
      case (not null, null): {
        yield return new ChildEdit(key, prevIdx.Value, EditKind.Delete);
        break;
      }
      // Example: prev 2, next 5 yields Delete at 2 then Insert at 5; equal indices, or both null,
      // yield nothing.
      case (not null, not null) when prevIdx.Value != nextIdx.Value: {
        yield return new ChildEdit(key, prevIdx.Value, EditKind.Delete);
        yield return new ChildEdit(key, nextIdx.Value, EditKind.Insert);
        break;
      }
    }
  }
}
