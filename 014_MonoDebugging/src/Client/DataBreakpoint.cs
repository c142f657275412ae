using JetBrains.Annotations;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Client
{
  /// <summary>A break event on a change of a value: the member named of the object the user labelled, of the object's type.</summary>
  public abstract class DataBreakpoint : BreakEvent
  {
    protected DataBreakpoint(int index, [NotNull] string objectName, [NotNull] string parentLabel, [NotNull] IMetadataTypeLite parentType)
    {
      Index = index;
      ObjectName = objectName;
      ParentLabel = parentLabel;
      ParentType = parentType;
    }

    public int Index { get; }

    [NotNull] public string ObjectName { get; }

    /// <summary>The label of the object (or variable) whose member is watched.</summary>
    [NotNull] public string ParentLabel { get; }

    [NotNull] public IMetadataTypeLite ParentType { get; }
  }
}
