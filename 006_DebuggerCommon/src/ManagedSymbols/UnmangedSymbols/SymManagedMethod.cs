/*
 * Adapts a native reader method to the managed method interface. Documents, sequence points and
 * scopes come from the native reader. State-machine scopes, kickoff method, async stepping data
 * and imports are read from the same token in the reader's fallback. When there is no fallback
 * reader, or it has no such method, those members are null and the import set is empty.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.Impl.CustomDebugInformation;
using Microsoft.DiaSymReader;

namespace Debugger.Common.ManagedSymbols.UnmangedSymbols
{
  /// <summary>
  /// A method of the native reader: its documents, sequence points and scopes; its custom debug information (state
  /// machines, async stepping, imports) comes from the fallback reader.
  /// </summary>
  public class SymManagedMethod : IManagedSymbolMethod
  {
    [NotNull] private readonly ISymUnmanagedMethod myMethod;
    private IReadOnlyList<IManagedSequencePoint> mySequencePoints;

    public SymManagedMethod([NotNull] ISymUnmanagedMethod method, [NotNull] SymManagedReader reader)
    {
      myMethod = method;
      Reader = reader;
      Token = (uint) method.GetToken();
    }

    [NotNull] public SymManagedReader Reader { get; }
    public uint Token { get; }

    /// <summary>
    /// Not cached: the reader is asked on every access.
    /// </summary>
    public IReadOnlyList<IManagedSymbolDocument> Documents => Reader.GetDocumentsForMethod(Token);

    /// <summary>
    /// Built once on first access and reused after that.
    /// </summary>
    public IReadOnlyList<IManagedSequencePoint> SequencePoints =>
      mySequencePoints ??= myMethod.GetSequencePoints().Select(x => new SymManagedSequencePoint(x, Reader)).ToArray();

    /// <summary>
    /// A new scope wrapper on each call; null when the native method has no root scope.
    /// </summary>
    public IManagedLocalScope RootScope => myMethod.GetRootScope() is { } scope ? new SymManagedScope(scope, this) : null;

    /// <summary>
    /// Looked up again on every access; null when there is no fallback reader or no method with
    /// this token in it.
    /// </summary>
    [CanBeNull] private IManagedSymbolMethod FallBackMethod => Reader.TryGetFallBackReader()?.GetMethod(Token);

    public StateMachineHoistedLocalScopes StateMachineHoistedLocalScopes => FallBackMethod?.StateMachineHoistedLocalScopes;
    public uint? KickoffMethod => FallBackMethod?.KickoffMethod;
    public AsyncMethodSteppingInformationData AsyncMethodSteppingInformation => FallBackMethod?.AsyncMethodSteppingInformation;
    /// <summary>
    /// Always a set, never null, so callers can enumerate it without checking.
    /// </summary>
    public ISet<IManagedImport> GetImports() => FallBackMethod?.GetImports() ?? new HashSet<IManagedImport>();

    public override string ToString() => $"0x{Token:X8}";
  }
}
