/*
 * Groups the none, read and write toggle filters for file I/O direction, which are set only inside
 * the assembly. Validate reports whether the group is configured at all.
 */
using System;
using System.Linq;

// MelbeTra disable once CheckNamespace
namespace JetBrains.DotTrace.Sdk.SnapshotScope.Filters;

public class ByFileIoDirectionRadioGroup : IFilterRadioGroup, IByFileIoDirectionRadioGroup
{
  public IToggleFilter None { get; internal set; }
  public IToggleFilter Read { get; internal set; }
  public IToggleFilter Write { get; internal set; }

  public bool Validate()
  {
    var filters = new[] { None, Read, Write };
    // All three null means the group is not in use, so it returns false rather than throwing. A
    // partial set throws.
    if (filters.All(a => a == null))
      return false;
    if (!filters.All(a => a != null))
      throw new InvalidOperationException("All or none filters must be specified.");
    return true;
  }

  public IToggleFilter ActiveFilter { get; }
}
