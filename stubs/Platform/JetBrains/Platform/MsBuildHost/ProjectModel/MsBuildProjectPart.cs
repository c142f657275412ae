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

    /// <summary>The target framework of the part's evaluation.</summary>
    public JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId TargetFramework { get; init; }

    /// <summary>The property's evaluated value, or null (the check of its text's encoding is not made here).</summary>
    public string GetPropertyValueOrNull(string name, bool checkValidUtf8 = true) => Properties.TryGetValue(name, out var value) ? value : null;

    /// <summary>The evaluated properties of the part.</summary>
    public IReadOnlyDictionary<string, string> Properties { get; init; } = new Dictionary<string, string>();
    /// <summary>The project files that the evaluation imported.</summary>
    public IReadOnlyList<MsBuildProjectImport> Imports { get; init; } = Array.Empty<MsBuildProjectImport>();
    /// <summary>The errors and warnings of the targets that the load ran.</summary>
    public IReadOnlyList<MsBuildTargetMessage> TargetErrors { get; init; } = Array.Empty<MsBuildTargetMessage>();
    public IReadOnlyList<MsBuildTargetMessage> TargetWarnings { get; init; } = Array.Empty<MsBuildTargetMessage>();

    /// <summary>The evaluated items of that item type, in the project file's order.</summary>
    public IEnumerable<MsBuildProjectItem> GetItems(string itemType) =>
      myItems.Where(item => string.Equals(item.ItemType, itemType, StringComparison.OrdinalIgnoreCase));
  }
}
