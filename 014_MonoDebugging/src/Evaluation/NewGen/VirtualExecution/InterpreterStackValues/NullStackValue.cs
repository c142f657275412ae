/*
 * A null reference for the interpreter's stack, optionally tagged with the type it was read as;
 * one shared untyped instance serves when no type is known.
 */
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues
{
  /// <summary>The null reference (of the type it was read as, when known).</summary>
  public sealed class NullStackValue : IInterpreterStackValue
  {
    public static readonly NullStackValue Instance = new(null);

    public NullStackValue(IMetadataType type) => Type = type;

    public IMetadataType Type { get; }

    /// <summary>
    /// Types are ignored, so a null read as string equals one read as object, as ceq finds any two
    /// null references equal.
    /// </summary>
    public bool IsEquals(IInterpreterStackValue other) => other is NullStackValue;

    public override string ToString() => "null";
  }
}
