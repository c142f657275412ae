/*
 * Field-free start status whose Read is the one the abstract base hands to ReadAbstract. It
 * consumes and emits no bytes.
 */
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  public sealed class RdSqlProjWorkerStartStatus_Unknown : RdSqlProjWorkerStartStatus
  {
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((RdSqlProjWorkerStartStatus_Unknown) obj);
    }
    
    public bool Equals(RdSqlProjWorkerStartStatus_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // With no fields, any two instances are equal, which agrees with the constant hash of 0
      // below.
      return true;
    }
    
    public override int GetHashCode()
    {
      unchecked {
        var hash = 0;
        return hash;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlProjWorkerStartStatus_Unknown (");
      using (printer.IndentCookie())
      {
      }
      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    /// <summary>
    /// Nothing is read, so the stream position stays where the polymorphic reader left it.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSqlProjWorkerStartStatus_Unknown> Read = (ctx, reader) =>
    {
      return new RdSqlProjWorkerStartStatus_Unknown();
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlProjWorkerStartStatus_Unknown> Write = (ctx, writer, value) =>
    {
    };
  }
}
