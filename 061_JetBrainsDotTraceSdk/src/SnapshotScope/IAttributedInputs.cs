/*
 * Exposes a single TVoid data provider that carries the combined inputs.
 */
using JetBrains.Common.Util;
using JetBrains.Common.Util.DataPipes;

namespace JetBrains.DotTrace.Sdk.SnapshotScope
{
    public interface IAttributedInputs
    {
        IDataProvider<TVoid> CombinedInputs { get; }
    }
}
