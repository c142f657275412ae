using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues
{
  /// <summary>A string made by the interpreted code.</summary>
  public sealed class StringStackValue : IInterpreterStackValue
  {
    public StringStackValue([NotNull] string value, [NotNull] IMetadataType type)
    {
      Value = value;
      Type = type;
    }

    [NotNull] public string Value { get; }

    public IMetadataType Type { get; }

    /// <summary>Strings are immutable, so two with the same text are not told apart.</summary>
    public bool IsEquals(IInterpreterStackValue other) => other is StringStackValue s && s.Value == Value;

    public override string ToString() => '"' + Value + '"';
  }
}
