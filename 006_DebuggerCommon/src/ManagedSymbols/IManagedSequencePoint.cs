using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>A sequence point of a method's symbols: the IL offset a span of source starts at.</summary>
  public interface IManagedSequencePoint
  {
    int StartLine { get; }
    int EndLine { get; }
    int StartColumn { get; }
    int EndColumn { get; }
    int Offset { get; }

    /// <summary>A hidden point stands for compiler-made code that maps to no source.</summary>
    bool IsHidden { get; }

    [NotNull] IManagedSymbolDocument Document { get; }
  }
}
