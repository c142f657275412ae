/*
 * SQL Server user and password credential, one concrete kind of RdAuthentication, with value
 * equality, a printout and a two-string wire format. Both fields are required, and the constructor
 * rejects null for either.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// SQL Server Authentication. User / Password pair
  /// </summary>
  public sealed class RdSqlPasswordAuthentication : RdAuthentication
  {
    public string User {get; private set;}
    public string Password {get; private set;}
    
    public RdSqlPasswordAuthentication(string user, string password)
    {
      if (user == null) throw new System.ArgumentNullException("user");
      if (password == null) throw new System.ArgumentNullException("password");
      
      User = user;
      Password = password;
    }

    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((RdSqlPasswordAuthentication) obj);
    }
    
    public bool Equals(RdSqlPasswordAuthentication other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Both fields take part, so two credentials for the same user with different passwords are
      // unequal.
      return User == other.User && Password == other.Password;
    }
    
    public override int GetHashCode()
    {
      unchecked {
        var hash = 0;
        hash = hash * 31 + User.GetHashCode();
        hash = hash * 31 + Password.GetHashCode();
        return hash;
      }
    }

    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSqlPasswordAuthentication (");
      using (printer.IndentCookie())
      {
        printer.Print("user = "); User.PrintEx(printer); printer.Println();
        // A fixed mask is printed in place of Password, so the output of ToString never contains
        // the real value.
        printer.Print("password = "); "********".PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    public static JetBrains.Rd.CtxReadDelegate<RdSqlPasswordAuthentication> Read = (ctx, reader) =>
    {
      var User = reader.ReadString();
      var Password = reader.ReadString();
      return new RdSqlPasswordAuthentication(User, Password);
    };
    
    /// <summary>
    /// Write emits User then Password as plain strings, and Read expects the same order. Swapping
    /// one side would exchange the two fields.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdSqlPasswordAuthentication> Write = (ctx, writer, value) =>
    {
      writer.Write(value.User);
      writer.Write(value.Password);
    };
  }
}
