/*
 * Holds the fixed text pieces of a generated file: class name, prologue, item separator and
 * epilogue, each defaulting to empty. Values come either from the constructor or from overriding
 * the virtual getters.
 */
namespace JetBrains.Rider.Backend.Features.Daemon.HighlighterGeneration.FileData
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "VirtualMemberCallInConstructor")]
  [System.Diagnostics.CodeAnalysis.SuppressMessage("MelbeTra", "VirtualMemberNeverOverridden.Global")]
  // MelbeTra disable MemberCanBeInternal
  public class GeneratedFileWithItems
  {
    public GeneratedFileWithItems(string className = "", string prologue = "",
      string itemSeparator = "", string epilogue = "")
    {
      ClassName = className;
      Prologue = prologue;
      ItemSeparator = itemSeparator;
      Epilogue = epilogue;
    }

    /// <summary>
    /// An override of any of these getters wins over the constructor argument, which only fills the
    /// base backing field.
    /// </summary>
    public virtual string ClassName { get; }
    public virtual string Prologue { get; }
    public virtual string ItemSeparator { get; }
    public virtual string Epilogue { get; }
  }

  // MelbeTra restore MemberCanBeInternal
}
