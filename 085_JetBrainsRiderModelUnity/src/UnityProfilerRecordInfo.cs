/*
 * Immutable description of a recorded frame range: first and last frame ids as ints, and first and
 * last timestamps as unsigned 64-bit values. The constructor stores the four values as given and
 * does not check their order, so a first id greater than the last is kept as is. Equality and
 * hashing use all four fields. The Read and Write delegates move the fields in one fixed sequence,
 * two ints then two ulongs, which both sides must keep in step.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model.Unity
{
  public sealed class UnityProfilerRecordInfo : JetBrains.Rd.Base.IPrintable, System.IEquatable<UnityProfilerRecordInfo>
  {
    public int FirstFrameId {get; private set;}
    public int LastFrameId {get; private set;}
    public ulong FirstFrameNs {get; private set;}
    public ulong LastFrameNs {get; private set;}

    /// <summary>
    /// Ids come before timestamps in the parameter list, matching Deconstruct and the order in
    /// which Read passes its decoded values.
    /// </summary>
    public UnityProfilerRecordInfo(
      int firstFrameId,
      int lastFrameId,
      ulong firstFrameNs,
      ulong lastFrameNs
    )
    {
      FirstFrameId = firstFrameId;
      LastFrameId = lastFrameId;
      FirstFrameNs = firstFrameNs;
      LastFrameNs = lastFrameNs;
    }

    public void Deconstruct(out int firstFrameId, out int lastFrameId, out ulong firstFrameNs, out ulong lastFrameNs)
    {
      firstFrameId = FirstFrameId;
      lastFrameId = LastFrameId;
      firstFrameNs = FirstFrameNs;
      lastFrameNs = LastFrameNs;
    }
    override public bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((UnityProfilerRecordInfo) obj);
    }

    public bool Equals(UnityProfilerRecordInfo other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // All four fields must match, so equal frame ids with different timestamps still compare
      // unequal.
      return FirstFrameId == other.FirstFrameId && LastFrameId == other.LastFrameId && FirstFrameNs == other.FirstFrameNs && LastFrameNs == other.LastFrameNs;
    }

    override public int GetHashCode()
    {
      unchecked
      {
        int __r = 0;
        __r = __r * 31 + FirstFrameId.GetHashCode();
        __r = __r * 31 + LastFrameId.GetHashCode();
        __r = __r * 31 + FirstFrameNs.GetHashCode();
        // For ids 1 and 2 the running value reaches (1*31+2)*31 = 1023 plus the first timestamp's
        // hash, and then the second timestamp's hash is folded in.
        __r = __r * 31 + LastFrameNs.GetHashCode();
        return __r;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("UnityProfilerRecordInfo (");
      using (printer.IndentCookie()) {
        printer.Print("firstFrameId = "); FirstFrameId.PrintEx(printer); printer.Println();
        printer.Print("lastFrameId = "); LastFrameId.PrintEx(printer); printer.Println();
        printer.Print("firstFrameNs = "); FirstFrameNs.PrintEx(printer); printer.Println();
        printer.Print("lastFrameNs = "); LastFrameNs.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    override public string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    public static JetBrains.Rd.CtxReadDelegate<UnityProfilerRecordInfo> Read = (ctx, reader) =>
    {
      var FirstFrameId = reader.ReadInt();
      var LastFrameId = reader.ReadInt();
      // The two timestamps are read as unsigned 64-bit values to pair with the ulong overload that
      // Write uses for them.
      var FirstFrameNs = reader.ReadULong();
      var LastFrameNs = reader.ReadULong();
      return new UnityProfilerRecordInfo(FirstFrameId, LastFrameId, FirstFrameNs, LastFrameNs);
    };

    public static JetBrains.Rd.CtxWriteDelegate<UnityProfilerRecordInfo> Write = (ctx, writer, value) =>
    {
      writer.Write(value.FirstFrameId);
      writer.Write(value.LastFrameId);
      writer.Write(value.FirstFrameNs);
      writer.Write(value.LastFrameNs);
    };
  }
}
