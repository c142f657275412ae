using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces
{
  /// <summary>A value on the IL interpreter's evaluation stack, in a local, an argument, a field or an array element.</summary>
  public interface IInterpreterStackValue
  {
    /// <summary>The value's type (its exact type for objects).</summary>
    [CanBeNull] IMetadataType Type { get; }

    /// <summary>
    /// Whether the two are equal as <c>ceq</c> compares: numbers by value, references by identity.
    /// Value-type instances compare field by field.
    /// </summary>
    bool IsEquals([CanBeNull] IInterpreterStackValue other);
  }
}
