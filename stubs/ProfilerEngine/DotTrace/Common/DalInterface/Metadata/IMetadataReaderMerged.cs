// Stand-in for the profiling engine's IMetadataReaderMerged: the merged reader of a snapshot's
// metadata (the timeline's call-tree component only keeps it).
namespace JetBrains.DotTrace.Common.DalInterface.Metadata
{
  public interface IMetadataReaderMerged
  {
  }
}
