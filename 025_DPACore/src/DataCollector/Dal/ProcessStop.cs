/*
 * Holds a stopped process's ID, read as one 32-bit integer from a stream section or passed
 * directly.
 */
using DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;

namespace DPA.Core.DataCollector.Dal
{
  public class ProcessStop
  {
    public ProcessStop(IStreamSection reader)
    {
      ProcessId = reader.ReadInt32();
    }

    public ProcessStop(int processId)
    {
      ProcessId = processId;
    }

    public int ProcessId { get; }
  }
}
