using JetBrains.Annotations;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder
{
  /// <summary>
  ///   Is used to patch incoming build events.
  /// </summary>
  public interface IBuildEventPatcher
  {
    /// <summary>
    /// Implementations must always return a non-null event; return the argument unchanged when
    /// there is nothing to patch.
    /// </summary>
    [NotNull]
    BuildEvent Patch([NotNull] BuildEvent buildEvent);
  }
}
