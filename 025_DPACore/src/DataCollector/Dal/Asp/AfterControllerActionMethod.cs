/*
 * Holds one after-controller-action event: a timestamp from the caller and three length-prefixed
 * UTF-8 strings read in order, namely the trace identifier, the Mvid as Guid text and the token as
 * integer text. The reader's caches are passed by ref so they can grow and be reused.
 */
using DPA.Core.DataCollector.ChunkedRingBufferStreamingSection;
using JetBrains.Util;

namespace DPA.Core.DataCollector.Dal.Asp;

public readonly struct AfterControllerActionMethod : ICloneable<AfterControllerActionMethod>
{
  public AfterControllerActionMethod(TimeSpan timestamp, StreamChunkedRingBufferSection reader, ref byte[] bytesCache, ref char[] charsCache)
  {
    Timestamp = timestamp;
    TraceIdentifier = reader.ReadUtf8String(ref bytesCache, ref charsCache);
    // Guid.Parse and int.Parse throw on malformed text, so a bad record aborts construction.
    Mvid = Guid.Parse(reader.ReadUtf8String(ref bytesCache, ref charsCache));
    Token = int.Parse(reader.ReadUtf8String(ref bytesCache, ref charsCache));
  }

  private AfterControllerActionMethod(TimeSpan timestamp, string traceIdentifier, Guid mvid, int token)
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

  public AfterControllerActionMethod Clone()
  {
    return new(Timestamp, TraceIdentifier, Mvid, Token);
  }

  object ICloneable.Clone()
  {
    return Clone();
  }
}
