using System.Collections.Generic;
using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  /// <summary>A method as a module's symbols know it: its token, its documents and its sequence points (by IL offset).</summary>
  public interface IManagedSymbolMethod
  {
    uint Token { get; }

    [NotNull] IReadOnlyList<IManagedSymbolDocument> Documents { get; }

    [NotNull] IReadOnlyList<IManagedSequencePoint> SequencePoints { get; }

    /// <summary>The IL ranges the locals hoisted into the method's state machine live in; null when it has none recorded.</summary>
    [CanBeNull] JetBrains.Metadata.Reader.Impl.CustomDebugInformation.StateMachineHoistedLocalScopes StateMachineHoistedLocalScopes { get; }

    /// <summary>The token of the method that starts this state machine's MoveNext; null for other methods.</summary>
    uint? KickoffMethod => null;

    /// <summary>Where an async MoveNext yields at its awaits and resumes after them; null for other methods.</summary>
    [CanBeNull] JetBrains.Metadata.Reader.Impl.CustomDebugInformation.AsyncMethodSteppingInformationData AsyncMethodSteppingInformation => null;

    /// <summary>The imports (namespaces, aliases, types) of the method's scopes and of the scopes around them.</summary>
    [NotNull] ISet<IManagedImport> GetImports() => new HashSet<IManagedImport>();

    /// <summary>The method's outermost local scope; null where the reader has no scopes.</summary>
    [CanBeNull] IManagedLocalScope RootScope => null;
  }
}
