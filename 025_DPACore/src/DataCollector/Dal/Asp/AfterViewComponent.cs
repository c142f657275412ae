/*
 * Holds one after-view-component event: a timestamp from the caller and three length-prefixed
 * UTF-8 strings read in order, namely the trace identifier, the Mvid as Guid text and the token as
 * integer text. Guid.Parse and int.Parse throw on malformed text.
 */
using DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;
using JetBrains.Util;

namespace DPA.Core.DataCollector.Dal.Asp;

public readonly struct AfterViewComponent : ICloneable<AfterViewComponent>
{
  public AfterViewComponent(TimeSpan timestamp, StreamChunkedRingBufferSection reader, ref byte[] bytesCache, ref char[] charsCache)
  {
    Timestamp = timestamp;
    TraceIdentifier = reader.ReadUtf8String(ref bytesCache, ref charsCache);
    Mvid = Guid.Parse(reader.ReadUtf8String(ref bytesCache, ref charsCache));
    Token = int.Parse(reader.ReadUtf8String(ref bytesCache, ref charsCache));
  }

  private AfterViewComponent(TimeSpan timestamp, string traceIdentifier, Guid mvid, int token)
  {
    Timestamp = timestamp;
    TraceIdentifier = traceIdentifier;
    Mvid = mvid;
    Token = token;
  }

  public TimeSpan Timestamp { get; }
  public string TraceIdentifier { get; }
  public Guid Mvid { get; }
  public int Token { get; }

  public AfterViewComponent Clone()
  {
    // The copy holds the same values and shares the immutable string.
    return new(Timestamp, TraceIdentifier, Mvid, Token);
  }

  object ICloneable.Clone()
  {
    return Clone();
  }
}
