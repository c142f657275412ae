/*
 * Concrete request that holds only the inherited Name. It has value equality, a printout and a
 * wire format of a single string, and its Read is the one the abstract base passes to
 * ReadAbstract.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  public sealed class RdSetSchemaCompareParticipantRequest_Unknown : RdSetSchemaCompareParticipantRequest
  {
    public RdSetSchemaCompareParticipantRequest_Unknown(string name) : base(name)
    {
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The exact type check keeps this from equalling another subtype, such as the project
      // request, that has the same Name.
      if (obj.GetType() != this.GetType()) return false;
      return Equals((RdSetSchemaCompareParticipantRequest_Unknown) obj);
    }
    
    public bool Equals(RdSetSchemaCompareParticipantRequest_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return Name == other.Name;
    }
    
    public override int GetHashCode()
    {
      unchecked {
        var hash = 0;
        // The hash is just Name's hash, since the starting 0*31 adds nothing.
        hash = hash * 31 + Name.GetHashCode();
        return hash;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSetSchemaCompareParticipantRequest_Unknown (");
      using (printer.IndentCookie())
      {
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    public static JetBrains.Rd.CtxReadDelegate<RdSetSchemaCompareParticipantRequest_Unknown> Read = (ctx, reader) =>
    {
      // Reads exactly one string, matching Write below. The constructor rejects a null Name.
      var Name = reader.ReadString();
      return new RdSetSchemaCompareParticipantRequest_Unknown(Name);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSetSchemaCompareParticipantRequest_Unknown> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Name);
    };
  }
}
