/*
 * Merges the attributed signals of all injected IHaveUserInputs components into one data provider,
 * exposed as CombinedInputs.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.DotTrace.Sdk.SnapshotScope;
using JetBrains.Application.Parts;
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Serialization;
using JetBrains.DotTrace.DataStructures.Snapshot;
using JetBrains.DotTrace.Features.Filtration;

namespace JetBrains.DotTrace.Sdk.SnapshotComponents
{
  [SnapshotComponent]
  public class AttributedInputs : IAttributedInputs
  {
    public AttributedInputs(IEnumerable<IHaveUserInputs> inputMarkers)
    {
      // The selector ignores the combined values and returns null, so the merged provider is typed
      // TVoid and carries no data.
      CombinedInputs = CombineEx.Combine(inputMarkers.Select(c => c.AttributedSignal.ToProvider()).ToArray(), _ => null);
    }

    public IDataProvider<TVoid> CombinedInputs { get; }
  }
}
