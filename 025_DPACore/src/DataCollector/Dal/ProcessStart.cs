/*
 * Holds one process-start record. It is built either from values passed in or by reading fields
 * from a stream section in a fixed order. Only the stream constructor sets AgentEnable, so it
 * stays null when the record is built from values.
 */
using System;
using DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;
using DPA.Core.Session;

namespace DPA.Core.DataCollector.Dal
{
  public class ProcessStart
  {
    public ProcessStart(int processId, DateTime creationTime, int parentProcessId, string imageName, bool underProfiling = false, DpaMode dpaMode = DpaMode.Auto)
    {
      ProcessId = processId;
      CreationTime = creationTime;
      ParentProcessId = parentProcessId;
      ImageName = imageName;
      UnderProfiling = underProfiling;
      DpaMode = dpaMode;
    }

    /// <summary>
    /// Fields are read one after another in this order, so moving a read shifts every later field.
    /// </summary>
    public ProcessStart(IStreamSection section)
    {
      ProcessId = (int) section.ReadUInt32();
      // The 64-bit value is a Windows file time, which DateTime.FromFileTime converts to local
      // time.
      CreationTime = DateTime.FromFileTime((long) section.ReadUInt64());
      ParentProcessId = (int) section.ReadUInt32();
      ImageName = section.ReadUtf16String();
      UnderProfiling = section.ReadBoolean();
      AgentEnable = GetAgentEnable(section.ReadByte());
      DpaMode = (DpaMode) section.ReadByte();
    }

    /// <summary>
    /// Maps 1 to true and 0 to false; any other byte, such as 2, gives null.
    /// </summary>
    private bool? GetAgentEnable(byte value)
    {
      switch (value)
      {
        case 1:
          return true;
        case 0:
          return false;
        default:
          return null;
      }
    }

    public int ProcessId { get; }
    public DateTime CreationTime { get; }
    public int ParentProcessId { get; }
    public string ImageName { get; }
    public bool UnderProfiling { get; }
    public bool? AgentEnable { get; }
    public DpaMode DpaMode { get; }
  }
}
