/*
 * Extends the item-based file layout with a separator placed between groups, which defaults to a
 * newline while the item separator defaults to empty. It also adds per-group prologue and epilogue
 * hooks that return empty text unless a subclass overrides them.
 */
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "VirtualMemberCallInConstructor")]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "VirtualMemberNeverOverridden.Global")]
  // MelbeTra disable MemberCanBeInternal
  public class GeneratedFileWithGroupedItems : GeneratedFileWithItems
  {
    public GeneratedFileWithGroupedItems(string className = "", string prologue = "",
      string itemSeparator = "", string groupSeparator = "\n",
      string epilogue = "")
      : base(className, prologue, itemSeparator, epilogue)
    {
      GroupSeparator = groupSeparator;
    }

    /// <summary>
    /// Because this is a get-only virtual auto property, the constructor writes its backing field
    /// directly, so an override of the getter ignores the constructor argument.
    /// </summary>
    public virtual string GroupSeparator { get; }

    public virtual string GetGroupPrologue(HighlighterGroup group)
    {
      // Base implementation does nothing
      return "";
    }

    public virtual string GetGroupEpilogue(HighlighterGroup group)
    {
      // Base implementation does nothing
      return "";
    }
  }

  // MelbeTra restore MemberCanBeInternal
}
