/*
 * Carries one prefix string exactly as its base does and uses the same single-string wire layout.
 * Read builds a CompletionArguments_Unknown, and Print labels its output with this type's name.
 * Equality requires the other object to be of this exact type and to have an equal prefix, and the
 * hash is the prefix's own hash code.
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
  /// <br/><tt>class CompletionArguments_Unknown : CompletionArguments </tt>
  /// </summary>
  public sealed class CompletionArguments_Unknown : CompletionArguments
  {
    public CompletionArguments_Unknown([NotNull] string prefix) : base(prefix)
    {
    }

    /// <summary>
    /// A plain CompletionArguments with the same prefix is not equal to this instance, because the
    /// runtime types differ.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      if (obj.GetType() != GetType())
        return false;
      return Equals((CompletionArguments_Unknown) obj);
    }

    public bool Equals(CompletionArguments_Unknown other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return Prefix == other.Prefix;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + Prefix.GetHashCode();
        return hash;
      }
    }

    public override void Print(PrettyPrinter printer)
    {
      printer.Println("CompletionArguments_Unknown (");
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
    /// The layout matches CompletionArguments.Read exactly, so the same bytes decode to either type
    /// depending on which reader the caller picks.
    /// </summary>
    public static CtxReadDelegate<CompletionArguments_Unknown> Read = (ctx, reader) =>
    {
      var prefix = ((string) reader.ReadString());
      var _result = new CompletionArguments_Unknown(prefix);
      return _result;
    };

    public static CtxWriteDelegate<CompletionArguments_Unknown> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Prefix);
    };
  }
}
