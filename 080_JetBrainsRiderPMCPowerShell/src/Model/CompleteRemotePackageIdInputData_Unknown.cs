/*
 * Holds the three completion inputs inherited from CompleteRemotePackageIdInputData (source,
 * prerelease flag and prefix) and gives them value equality, printing and a binary layout. Read
 * takes the fields in the order source, includePrerelease, prefix and builds a new instance. Write
 * emits them in that same order, so the two delegates must change together. Equality and hashing
 * cover all three fields, and ToString reuses Print with a single-line printer.
 */
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <br/><tt>class CompleteRemotePackageIdInputData_Unknown : CompleteRemotePackageIdInputData </tt>
  /// </summary>
  public sealed class CompleteRemotePackageIdInputData_Unknown : CompleteRemotePackageIdInputData
  {
    public CompleteRemotePackageIdInputData_Unknown([NotNull] string source, bool includePrerelease, [NotNull] string prefix) : base(source, includePrerelease, prefix)
    {
    }

    /// <summary>
    /// Returns true only when obj has exactly this runtime type. An instance therefore never equals
    /// one of its base type or of a sibling subtype, even when every field is identical.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      if (obj.GetType() != GetType())
        return false;
      return Equals((CompleteRemotePackageIdInputData_Unknown) obj);
    }

    public bool Equals(CompleteRemotePackageIdInputData_Unknown other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return Source == other.Source && IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
    }

    /// <summary>
    /// Folds each field in as hash*31 + fieldHash, and unchecked lets overflow wrap. When
    /// IncludePrerelease is false the middle step adds 0, so with Source hash s and Prefix hash p
    /// the result is s*961 + p.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + Source.GetHashCode();
        hash = (hash * 31) + IncludePrerelease.GetHashCode();
        hash = (hash * 31) + Prefix.GetHashCode();
        return hash;
      }
    }

    public override void Print(PrettyPrinter printer)
    {
      printer.Println("CompleteRemotePackageIdInputData_Unknown (");
      using (printer.IndentCookie())
      {
        printer.Print("source = "); Source.PrintEx(printer); printer.Println();
        printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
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

    public static CtxReadDelegate<CompleteRemotePackageIdInputData_Unknown> Read = (ctx, reader) =>
    {
      var source = ((string) reader.ReadString());
      var includePrerelease = reader.ReadBool();
      var prefix = ((string) reader.ReadString());
      var _result = new CompleteRemotePackageIdInputData_Unknown(source, includePrerelease, prefix);
      return _result;
    };

    public static CtxWriteDelegate<CompleteRemotePackageIdInputData_Unknown> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Source);
      writer.Write(value.IncludePrerelease);
      writer.Write(value.Prefix);
    };
  }
}
