/*
 * Packs the arguments of a package search into an immutable object: three required strings, four
 * flags and two integer counts. The constructor rejects null strings but accepts empty ones and
 * any int values, including negatives, because First and Skip are stored without checks. Read and
 * Write move the nine fields in constructor order, id through skip. The two delegates must stay in
 * lockstep, because the stream carries no field names. Equality and hashing cover all nine fields,
 * and ToString flattens Print onto a single line.
 */
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <br/>Corresponds to Find-Package
  /// <br/>
  /// <br/><tt>class FindPackageInputData : PowerShellInputData {
  /// <br/>    field id: string
  /// <br/>    field version: string
  /// <br/>    field source: string
  /// <br/>    field includePrerelease: bool
  /// <br/>    field allVersions: bool
  /// <br/>    field exactMatch: bool
  /// <br/>    field startsWith: bool
  /// <br/>    field first: int
  /// <br/>    field skip: int
  /// <br/>}
  /// </tt>
  /// </summary>
  public sealed class FindPackageInputData : PowerShellInputData
  {
    [NotNull]
    public string Id { get; private set; }
    [NotNull]
    public string Version { get; private set; }
    [NotNull]
    public string Source { get; private set; }
    public bool IncludePrerelease { get; private set; }
    public bool AllVersions { get; private set; }
    public bool ExactMatch { get; private set; }
    public bool StartsWith { get; private set; }
    public int First { get; private set; }
    public int Skip { get; private set; }

    /// <summary>
    /// Checks id, version and source in that order and throws ArgumentNullException naming the
    /// first null one. Nothing is assigned until all three checks pass.
    /// </summary>
    public FindPackageInputData([NotNull] string id, [NotNull] string version, [NotNull] string source, bool includePrerelease, bool allVersions, bool exactMatch, bool startsWith, int first, int skip)
    {
      if (id == null) throw new System.ArgumentNullException("id");
      if (version == null) throw new System.ArgumentNullException("version");
      if (source == null) throw new System.ArgumentNullException("source");
      Id = id;
      Version = version;
      Source = source;
      IncludePrerelease = includePrerelease;
      AllVersions = allVersions;
      ExactMatch = exactMatch;
      StartsWith = startsWith;
      First = first;
      Skip = skip;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      // Exact runtime-type check, so no other PowerShellInputData subtype ever compares equal.
      if (obj.GetType() != GetType())
        return false;
      return Equals((FindPackageInputData) obj);
    }

    public bool Equals(FindPackageInputData other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // All nine fields must match, and strings use ordinal == comparison, so letter case in the
      // id counts.
      return Id == other.Id && Version == other.Version && Source == other.Source && IncludePrerelease == other.IncludePrerelease && AllVersions == other.AllVersions && ExactMatch == other.ExactMatch && StartsWith == other.StartsWith && First == other.First && Skip == other.Skip;
    }

    /// <summary>
    /// A nine-step 31-multiplier fold with unchecked wraparound; each bool adds 1 for true and 0
    /// for false, and each int adds its own value. For example, the last two steps turn a running
    /// hash h into (h*31 + First)*31 + Skip, so First 20 and Skip 5 give h*961 + 625.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + Version.GetHashCode();
        hash = (hash * 31) + Source.GetHashCode();
        hash = (hash * 31) + IncludePrerelease.GetHashCode();
        hash = (hash * 31) + AllVersions.GetHashCode();
        hash = (hash * 31) + ExactMatch.GetHashCode();
        hash = (hash * 31) + StartsWith.GetHashCode();
        hash = (hash * 31) + First.GetHashCode();
        hash = (hash * 31) + Skip.GetHashCode();
        return hash;
      }
    }

    /// <summary>
    /// Writes one labelled line per field inside an indent block, then a closing parenthesis with
    /// no newline.
    /// </summary>
    public void Print(PrettyPrinter printer)
    {
      printer.Println("FindPackageInputData (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("version = "); Version.PrintEx(printer); printer.Println();
        printer.Print("source = "); Source.PrintEx(printer); printer.Println();
        printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
        printer.Print("allVersions = "); AllVersions.PrintEx(printer); printer.Println();
        printer.Print("exactMatch = "); ExactMatch.PrintEx(printer); printer.Println();
        printer.Print("startsWith = "); StartsWith.PrintEx(printer); printer.Println();
        printer.Print("first = "); First.PrintEx(printer); printer.Println();
        printer.Print("skip = "); Skip.PrintEx(printer); printer.Println();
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
    /// The two ints follow the four bools. Swapping any two reads here without the matching change
    /// in Write shifts every later field.
    /// </summary>
    public static CtxReadDelegate<FindPackageInputData> Read = (ctx, reader) =>
    {
      var id = ((string) reader.ReadString());
      var version = ((string) reader.ReadString());
      var source = ((string) reader.ReadString());
      var includePrerelease = reader.ReadBool();
      var allVersions = reader.ReadBool();
      var exactMatch = reader.ReadBool();
      var startsWith = reader.ReadBool();
      var first = reader.ReadInt();
      var skip = reader.ReadInt();
      var _result = new FindPackageInputData(id, version, source, includePrerelease, allVersions, exactMatch, startsWith, first, skip);
      return _result;
    };

    public static CtxWriteDelegate<FindPackageInputData> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Id);
      writer.Write(value.Version);
      writer.Write(value.Source);
      writer.Write(value.IncludePrerelease);
      writer.Write(value.AllVersions);
      writer.Write(value.ExactMatch);
      writer.Write(value.StartsWith);
      writer.Write(value.First);
      writer.Write(value.Skip);
    };
  }
}
