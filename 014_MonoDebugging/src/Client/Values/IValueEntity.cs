using JetBrains.Annotations;

namespace Mono.Debugging.Client.Values
{
  /// <summary>An entry of the debugger's value tree: a value or a group of values.</summary>
  public interface IValueEntity
  {
    [NotNull] string SimpleName { get; }
  }
}
