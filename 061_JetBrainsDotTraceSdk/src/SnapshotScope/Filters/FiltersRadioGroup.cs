/*
 * Exposes the toggle filter that is active in a radio group.
 */
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.DotTrace.Sdk.SnapshotScope.Filters
{
  public class FiltersRadioGroup : IFilterRadioGroup
  {
    public IToggleFilter ActiveFilter { get; }
  }
}
