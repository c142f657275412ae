using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;

namespace Debugger.Common.PathResolution
{
  /// <summary>Finds the user's file for a document path of the symbols (built elsewhere, on another machine).</summary>
  public interface ISymbolToUserPathResolver
  {
    /// <summary>Resolvers of higher priority are asked first.</summary>
    int Priority { get; }

    /// <summary>Fired when the resolver learned something, so that paths resolved before may resolve otherwise now.</summary>
    ISignal<Unit> Changed { get; }

    /// <summary>The user's path for the document; null when this resolver does not know it.</summary>
    [CanBeNull] string TryResolve([NotNull] ISymbolUrl url);
  }
}
