/*
 * Immutable record of a frame id and a time value held as a float, with value equality and a
 * labelled printout. Its Read and Write delegates carry it as an int followed by a float, in that
 * fixed order.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model.Unity
{
  public sealed class TimingInfo : JetBrains.Rd.Base.IPrintable, System.IEquatable<TimingInfo>
  {
    public int FrameId {get; private set;}
    public float Ms {get; private set;}

    public TimingInfo(int frameId, float ms)
    {
      FrameId = frameId;
      Ms = ms;
    }

    public void Deconstruct(out int frameId, out float ms)
    {
      frameId = FrameId;
      ms = Ms;
    }
    override public bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((TimingInfo) obj);
    }

    public bool Equals(TimingInfo other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // Ms is compared with float ==, so a NaN time makes two distinct instances unequal. The same
      // instance still matches through the reference check above.
      return FrameId == other.FrameId && Ms == other.Ms;
    }

    override public int GetHashCode()
    {
      unchecked
      {
        int __r = 0;
        __r = __r * 31 + FrameId.GetHashCode();
        // For frame 3 the hash is 93 plus the float's hash, and unchecked lets the multiply wrap
        // instead of throwing.
        __r = __r * 31 + Ms.GetHashCode();
        return __r;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("TimingInfo (");
      using (printer.IndentCookie()) {
        printer.Print("frameId = "); FrameId.PrintEx(printer); printer.Println();
        printer.Print("ms = "); Ms.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    override public string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    public static JetBrains.Rd.CtxReadDelegate<TimingInfo> Read = (ctx, reader) =>
    {
      var frameId = reader.ReadInt();
      // ReadFloat pairs with the float overload that Write selects for Ms, so both sides handle
      // the same width.
      var ms = reader.ReadFloat();
      return new TimingInfo(frameId, ms);
    };

    public static JetBrains.Rd.CtxWriteDelegate<TimingInfo> Write = (ctx, writer, value) =>
    {
      writer.Write(value.FrameId);
      writer.Write(value.Ms);
    };
  }
}
