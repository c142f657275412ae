/*
 * Holds an ASP before-event: a timestamp supplied by the caller and a trace identifier read from
 * the stream as one length-prefixed UTF-8 string, decoded through caches that the reader may
 * replace with larger arrays.
 */
using DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;
using JetBrains.Util;

namespace DPA.Core.DataCollector.Dal.Asp;

public readonly struct AspBeforeEvent : ICloneable<AspBeforeEvent>
{
  public AspBeforeEvent(TimeSpan timestamp, StreamChunkedRingBufferSection reader, ref byte[] bytesCache, ref char[] charsCache)
  {
    Timestamp = timestamp;
    TraceIdentifier = reader.ReadUtf8String(ref bytesCache, ref charsCache);
  }

  private AspBeforeEvent(TimeSpan timestamp, string traceIdentifier)
  {
    Timestamp = timestamp;
    TraceIdentifier = traceIdentifier;
  }

  public TimeSpan Timestamp { get; }

  public string TraceIdentifier { get; }


  public AspBeforeEvent Clone()
  {
    return new(Timestamp, TraceIdentifier);
  }

  object ICloneable.Clone()
  {
    return Clone();
  }
}
