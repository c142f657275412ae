/*
 * Wraps a native sequence point, passing its positions and hidden flag straight through. Its
 * document is resolved on first access through the reader's name-keyed document cache.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using Microsoft.DiaSymReader;

namespace Debugger.Common.ManagedSymbols.UnmangedSymbols
{
  public class SymManagedSequencePoint : ManagedSequencePoint
  {
    private readonly SymUnmanagedSequencePoint mySequencePoint;
    [NotNull] private readonly SymManagedReader myReader;
    private IManagedSymbolDocument myDocument;

    public override int StartLine => mySequencePoint.StartLine;
    public override int EndLine => mySequencePoint.EndLine;
    public override int StartColumn => mySequencePoint.StartColumn;
    public override int EndColumn => mySequencePoint.EndColumn;
    public override int Offset => mySequencePoint.Offset;
    public override bool IsHidden => mySequencePoint.IsHidden;

    public override IManagedSymbolDocument Document
    {
      get
      {
        if (myDocument != null) return myDocument;
        var symUnmanagedDocument = mySequencePoint.Document;
        var name = symUnmanagedDocument.GetName();
        var document = myReader.GetManagedDocument(symUnmanagedDocument);
        // A null document is not stored in myDocument, so each access looks it up again and logs
        // again. The reader's cache, however, keeps returning null until Reset.
        if (document == null) myReader.Logger.Error($"Could not get managed document for name: {name}");
        return myDocument = document;
      }
    }

    public SymManagedSequencePoint(SymUnmanagedSequencePoint sequencePoint, [NotNull] SymManagedReader reader)
    {
      mySequencePoint = sequencePoint;
      myReader = reader;
    }
  }
}
