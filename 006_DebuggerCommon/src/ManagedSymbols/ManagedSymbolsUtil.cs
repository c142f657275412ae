using System.Linq;
using JetBrains.Annotations;

namespace Debugger.Common.ManagedSymbols
{
  public static class ManagedSymbolsUtil
  {
    /// <summary>
    /// The sequence point of the method that the IL offset is in: the last one that starts at the
    /// offset or before it (hidden ones skipped if asked); null when none does.
    /// </summary>
    [CanBeNull]
    public static IManagedSequencePoint GetSequencePoint([NotNull] IManagedSymbolMethod method, uint ilOffset, bool skipHidden) =>
      method.SequencePoints.Where(x => x.Offset <= ilOffset && !(skipHidden && x.IsHidden)).OrderBy(x => x.Offset).LastOrDefault();
  }
}
