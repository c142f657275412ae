using JetBrains.Annotations;

namespace Mono.Debugging.Backend.Values.ValueReferences
{
  /// <summary>An object of the tree the debugger shows: frames at the root, values below them.</summary>
  public interface IDebuggerHierarchyObject
  {
    [CanBeNull] IDebuggerHierarchyObject Parent { get; }
  }
}
