/*
 * Parses one event from a content reader into a buffer.
 */
using JetBrains.Common.Util.MemoryMappedStorage;

namespace DPA.Core.DataCollector.Dal.V2;

public interface IParser<in TBuffer>
{
  void ProcessEvent(IStreamContentReader contentReader, TBuffer buffer);
}
