/*
 * Derived readers supply the position, IL offset and document, and this base class adds only a
 * shared text form for them.
 */
namespace Debugger.Common.ManagedSymbols
{
  /// <summary>The base of the symbol readers' sequence points.</summary>
  public abstract class ManagedSequencePoint : IManagedSequencePoint
  {
    public abstract int StartLine { get; }
    public abstract int EndLine { get; }
    public abstract int StartColumn { get; }
    public abstract int EndColumn { get; }
    public abstract int Offset { get; }
    public abstract bool IsHidden { get; }
    public abstract IManagedSymbolDocument Document { get; }

    public override string ToString() => $"{Document?.Url.OriginUrl}:{StartLine}:{StartColumn} IL_{Offset:X4}";
  }
}
