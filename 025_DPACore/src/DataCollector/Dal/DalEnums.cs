/*
 * Byte-sized process event codes and numeric identifiers for process-level streaming sections.
 */
namespace DPA.Core.DataCollector.Dal
{
  public enum ProcessEventType : byte
  {
    //segment end
    Finished = 0xef,

    //process start/end
    ProcessStart = 0x22,
    ProcessStop  = 0x23,
  }

  public enum ProcessSectionType
  {
    Global = 0x5000,

    Process = 0x5004,
  }
}
