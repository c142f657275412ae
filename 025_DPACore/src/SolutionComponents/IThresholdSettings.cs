/*
 * Exposes a sink that receives read-only maps from issue type to long value.
 */
using DPA.Core.Model;

namespace DPA.Core.SolutionComponents
{
  public interface IThresholdSettings
  {
    JetBrains.Common.Util.DataPipes.IDataSink<System.Collections.Generic.IReadOnlyDictionary<IssueType, long>> Sink { get; }
  }
}
