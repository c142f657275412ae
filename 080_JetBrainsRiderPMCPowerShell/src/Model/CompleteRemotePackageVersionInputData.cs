/*
 * Describes a version-completion request: the three inherited fields plus a package Id that must
 * not be null. The constructor takes id first, but Read and Write put the inherited source,
 * includePrerelease and prefix first and id last. Their stream layout therefore begins like the
 * one CompleteRemotePackageIdInputData_Unknown uses and appends Id. Equality, hashing and Print
 * all include Id alongside the inherited fields.
 */
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <br/><tt>class CompleteRemotePackageVersionInputData : CompleteRemotePackageIdInputData {
  /// <br/>    field id: string
  /// <br/>}
  /// </tt>
  /// </summary>
  public sealed class CompleteRemotePackageVersionInputData : CompleteRemotePackageIdInputData
  {
    [NotNull]
    public string Id { get; private set; }

    /// <summary>
    /// Only id is null-checked here; the other three arguments pass to the base constructor
    /// unchanged.
    /// </summary>
    public CompleteRemotePackageVersionInputData([NotNull] string id, [NotNull] string source, bool includePrerelease, [NotNull] string prefix) : base(source, includePrerelease, prefix)
    {
      if (id == null) throw new System.ArgumentNullException("id");
      Id = id;
    }

    /// <summary>
    /// Because of the exact runtime-type check, this never equals a
    /// CompleteRemotePackageIdInputData_Unknown that has the same source, prerelease flag and
    /// prefix.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      if (obj.GetType() != GetType())
        return false;
      return Equals((CompleteRemotePackageVersionInputData) obj);
    }

    public bool Equals(CompleteRemotePackageVersionInputData other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      return Id == other.Id && Source == other.Source && IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
    }

    /// <summary>
    /// Uses the same 31-multiplier fold as the other model types, starting with Id, and overflow
    /// wraps silently.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + Source.GetHashCode();
        hash = (hash * 31) + IncludePrerelease.GetHashCode();
        hash = (hash * 31) + Prefix.GetHashCode();
        return hash;
      }
    }

    public override void Print(PrettyPrinter printer)
    {
      printer.Println("CompleteRemotePackageVersionInputData (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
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

    /// <summary>
    /// Id is read last even though it is the constructor's first parameter. This order must mirror
    /// Write below, or every later field is decoded from the wrong bytes.
    /// </summary>
    public static CtxReadDelegate<CompleteRemotePackageVersionInputData> Read = (ctx, reader) =>
    {
      var source = ((string) reader.ReadString());
      var includePrerelease = reader.ReadBool();
      var prefix = ((string) reader.ReadString());
      var id = ((string) reader.ReadString());
      var _result = new CompleteRemotePackageVersionInputData(id, source, includePrerelease, prefix);
      return _result;
    };

    public static CtxWriteDelegate<CompleteRemotePackageVersionInputData> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Source);
      writer.Write(value.IncludePrerelease);
      writer.Write(value.Prefix);
      writer.Write(value.Id);
    };
  }
}
