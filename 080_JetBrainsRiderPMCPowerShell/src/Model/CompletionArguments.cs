/*
 * Wraps a single non-null prefix string with value equality, printing and a one-field binary
 * layout. Print is virtual, so derived types such as CompletionArguments_Unknown can print their
 * own name. ToString goes through whichever override applies and uses a single-line printer. Read
 * and Write each move only the prefix string.
 */
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <br/>Used instead of a string so we can bind the parameter lifetime to the task/job handle
  /// <br/>
  /// <br/><tt>class CompletionArguments [open, abstract] {
  /// <br/>    field prefix: string
  /// <br/>}
  /// </tt>
  /// </summary>
  public class CompletionArguments
  {
    [NotNull]
    public string Prefix { get; private set; }

    public CompletionArguments([NotNull] string prefix)
    {
      if (prefix == null) throw new System.ArgumentNullException("prefix");
      Prefix = prefix;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      // Comparing exact runtime types keeps a CompletionArguments from equaling a derived instance
      // that carries the same prefix.
      if (obj.GetType() != GetType())
        return false;
      return Equals((CompletionArguments) obj);
    }

    public bool Equals(CompletionArguments other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return Prefix == other.Prefix;
    }

    /// <summary>
    /// With one field the fold reduces to 0*31 + Prefix hash, which is exactly the string's own
    /// hash code.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + Prefix.GetHashCode();
        return hash;
      }
    }

    public virtual void Print(PrettyPrinter printer)
    {
      printer.Println("CompletionArguments (");
      using (printer.IndentCookie())
      {
        printer.Print("prefix = "); Prefix.PrintEx(printer); printer.Println();
      }

      printer.Print(")");
    }

    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    /// <summary>
    /// If the stream yields a null string, the constructor throws ArgumentNullException; an empty
    /// prefix is accepted.
    /// </summary>
    public static CtxReadDelegate<CompletionArguments> Read = (ctx, reader) =>
    {
      var prefix = ((string) reader.ReadString());
      var _result = new CompletionArguments(prefix);
      return _result;
    };

    public static CtxWriteDelegate<CompletionArguments> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Prefix);
    };
  }
}
