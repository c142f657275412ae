namespace DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;

/// <summary>The sections of a ring buffer: the index of its block chain, and its data.</summary>
public enum ChunkedRingBufferSectionType
{
  Index = 1,
  Data = 2
}
