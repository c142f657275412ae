/*
 * Base for MoveNext-method traits that find the state machine's kickoff method, first through the
 * module's symbols and then through metadata.
 */
using JetBrains.Annotations;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Metadata.Reader.API;
using Debugger.Common;
using Mono.Debugging.ModuleSymbols;

namespace Mono.Debugging.Win32.MethodSemantics.Traits;

internal abstract class MoveNextTraitBase : CorMethodTrait
{
  [CanBeNull]
  public IMetadataMethod TryGetKickoff([NotNull] ICorDebugModule module, SymbolsSourceType symbolsSourceType)
  {
    // Any null from the symbol path falls through to the metadata lookup, whether symbols are
    // missing, no kickoff token is recorded or the token does not resolve.
    return TryGetKickoffFromSymbols(module, symbolsSourceType) ?? TryGetKickoffFromMetadata();
  }

  [CanBeNull]
  public abstract IMetadataMethod TryGetKickoffFromMetadata();

  [CanBeNull]
  private IMetadataMethod TryGetKickoffFromSymbols([NotNull] ICorDebugModule module, SymbolsSourceType symbolsSourceType)
  {
    // The MoveNext method's own token keys the symbol lookup for the chosen symbol source.
    var moveNextMethodSymbols = Session.GetModuleSymbols(module)?.GetMethod(Method.Token.Value, symbolsSourceType);
    var kickoffMethodToken = moveNextMethodSymbols?.KickoffMethod;
    if (kickoffMethodToken != null)
    {
      return Session.GetMetadataForModule(module)?.GetMethodFromToken(kickoffMethodToken.Value)?.Method;
    }

    return null;
  }

  protected MoveNextTraitBase([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method) : base(session, method)
  {
  }
}
