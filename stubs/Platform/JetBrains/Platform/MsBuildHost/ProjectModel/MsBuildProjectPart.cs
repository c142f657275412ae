// Stand-in for the vendor platform's MsBuildProjectPart: one evaluation of a project file, with its
// evaluated items.
using System;
using System.Collections.Generic;
using System.Linq;

namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  public sealed class MsBuildProjectPart
  {
    private readonly IReadOnlyList<MsBuildProjectItem> myItems;

    public MsBuildProjectPart(IReadOnlyList<MsBuildProjectItem> items) { myItems = items; }

    /// <summary>The evaluated items of that item type, in the project file's order.</summary>
    public IEnumerable<MsBuildProjectItem> GetItems(string itemType) =>
      myItems.Where(item => string.Equals(item.ItemType, itemType, StringComparison.OrdinalIgnoreCase));
  }
}
