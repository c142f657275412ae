using JetBrains.Annotations;
using Debugger.Common.ManagedSymbols;
using System;

namespace Mono.Debugging.Client
{
  /// <summary>
  /// A place in a source file: the method, the file (null when unknown), the 1-based start and
  /// end positions and, optionally, the file's hash.
  /// </summary>
  [Serializable]
  public class SourceLocation
  {
    public SourceLocation(string method, IManagedSymbolUrl fileName = null, int line = 0, int column = 0, int endLine = 0, int endColumn = 0, byte[] content = null)
    {
      MethodName = method;
      FileName = fileName;
      Line = line;
      Column = column;
      EndLine = endLine;
      EndColumn = endColumn;
      FileHash = content;
    }

    public string MethodName { get; }
    [CanBeNull] public IManagedSymbolUrl FileName { get; }
    public int Line { get; }
    public int Column { get; }
    public int EndLine { get; }
    public int EndColumn { get; }
    public byte[] FileHash { get; }

    public override string ToString() => $"[SourceLocation Method={MethodName}, Filename={FileName}, Line={Line}, Column={Column}]";
  }
}
