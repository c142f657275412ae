/*
 * Base for kickoff-method traits that resolve and cache the state machine's MoveNext method once.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.MethodSemantics.Traits;

internal abstract class KickoffTraitBase : CorMethodTrait
{
  private readonly Lazy<IMetadataMethod> myMoveNext;

  [CanBeNull]
  protected abstract IMetadataMethod ResolveMoveNextFromMetadata();

  protected KickoffTraitBase([NotNull] CorDebuggerSession session, [NotNull] IMetadataMethod method) : base(session, method)
  {
    // Lazy defers the abstract call until after construction, when the derived part is built, and
    // it caches even a null result.
    myMoveNext = new Lazy<IMetadataMethod>(ResolveMoveNextFromMetadata, false);
  }

  [CanBeNull]
  public IMetadataMethod TryGetMoveNext()
  {
    return myMoveNext.Value;
  }
}
