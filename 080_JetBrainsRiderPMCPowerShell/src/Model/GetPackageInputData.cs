/*
 * Holds the arguments of a package listing: filter, project name and source strings, four flags,
 * and three integers for page size, first and skip. Construction checks only that the three
 * strings are non-null. Empty strings, any combination of flags and zero or negative integers are
 * stored as given. Read and Write carry the ten fields in constructor order and must be changed
 * together, because a reader that skips or reorders a field misreads all the rest. Equality and
 * the hash cover every field, and ToString renders Print on one line.
 */
using JetBrains.Annotations;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <br/>Corresponds to Get-Package
  /// <br/>
  /// <br/><tt>class GetPackageInputData : PowerShellInputData {
  /// <br/>    field filter: string
  /// <br/>    field projectName: string
  /// <br/>    field source: string
  /// <br/>    field listAvailable: bool
  /// <br/>    field updates: bool
  /// <br/>    field allVersions: bool
  /// <br/>    field includePrerelease: bool
  /// <br/>    field pageSize: int
  /// <br/>    field first: int
  /// <br/>    field skip: int
  /// <br/>}
  /// </tt>
  /// </summary>
  public sealed class GetPackageInputData : PowerShellInputData
  {
    [NotNull]
    public string Filter { get; private set; }
    [NotNull]
    public string ProjectName { get; private set; }
    [NotNull]
    public string Source { get; private set; }
    public bool ListAvailable { get; private set; }
    public bool Updates { get; private set; }
    public bool AllVersions { get; private set; }
    public bool IncludePrerelease { get; private set; }
    public int PageSize { get; private set; }
    public int First { get; private set; }
    public int Skip { get; private set; }

    /// <summary>
    /// The null checks run in the order filter, projectName, source, so the exception names the
    /// first null one. Nothing is assigned until all three pass.
    /// </summary>
    public GetPackageInputData([NotNull] string filter, [NotNull] string projectName, [NotNull] string source, bool listAvailable, bool updates, bool allVersions, bool includePrerelease, int pageSize, int first, int skip)
    {
      if (filter == null) throw new System.ArgumentNullException("filter");
      if (projectName == null) throw new System.ArgumentNullException("projectName");
      if (source == null) throw new System.ArgumentNullException("source");
      Filter = filter;
      ProjectName = projectName;
      Source = source;
      ListAvailable = listAvailable;
      Updates = updates;
      AllVersions = allVersions;
      IncludePrerelease = includePrerelease;
      PageSize = pageSize;
      First = first;
      Skip = skip;
    }

    public override bool Equals(object obj)
    {
      if (obj == null)
        return false;
      if (ReferenceEquals(this, obj))
        return true;
      // Requires the exact same runtime type, so a FindPackageInputData never equals this even
      // when shared fields such as Source agree.
      if (obj.GetType() != GetType())
        return false;
      return Equals((GetPackageInputData) obj);
    }

    public bool Equals(GetPackageInputData other)
    {
      if (other == null)
        return false;
      if (ReferenceEquals(this, other))
        return true;
      // All ten fields must match. Strings compare ordinally, so a filter that differs only in
      // letter case is a different request.
      return Filter == other.Filter && ProjectName == other.ProjectName && Source == other.Source && ListAvailable == other.ListAvailable && Updates == other.Updates && AllVersions == other.AllVersions && IncludePrerelease == other.IncludePrerelease && PageSize == other.PageSize && First == other.First && Skip == other.Skip;
    }

    /// <summary>
    /// A 31-multiplier fold over the ten fields in declaration order, wrapping on overflow. The
    /// three trailing ints add their raw values: from a running hash h, PageSize 50, First 0 and
    /// Skip 100 give ((h*31 + 50)*31 + 0)*31 + 100 = h*29791 + 48150.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + Filter.GetHashCode();
        hash = (hash * 31) + ProjectName.GetHashCode();
        hash = (hash * 31) + Source.GetHashCode();
        hash = (hash * 31) + ListAvailable.GetHashCode();
        hash = (hash * 31) + Updates.GetHashCode();
        hash = (hash * 31) + AllVersions.GetHashCode();
        hash = (hash * 31) + IncludePrerelease.GetHashCode();
        hash = (hash * 31) + PageSize.GetHashCode();
        hash = (hash * 31) + First.GetHashCode();
        hash = (hash * 31) + Skip.GetHashCode();
        return hash;
      }
    }

    /// <summary>
    /// Prints a header line, one indented name = value line per field, then a bare closing
    /// parenthesis.
    /// </summary>
    public void Print(PrettyPrinter printer)
    {
      printer.Println("GetPackageInputData (");
      using (printer.IndentCookie())
      {
        printer.Print("filter = "); Filter.PrintEx(printer); printer.Println();
        printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
        printer.Print("source = "); Source.PrintEx(printer); printer.Println();
        printer.Print("listAvailable = "); ListAvailable.PrintEx(printer); printer.Println();
        printer.Print("updates = "); Updates.PrintEx(printer); printer.Println();
        printer.Print("allVersions = "); AllVersions.PrintEx(printer); printer.Println();
        printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
        printer.Print("pageSize = "); PageSize.PrintEx(printer); printer.Println();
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
    /// The three ints are read last, after the four bools, and Write must emit the same types in
    /// the same positions.
    /// </summary>
    public static CtxReadDelegate<GetPackageInputData> Read = (ctx, reader) =>
    {
      var filter = ((string) reader.ReadString());
      var projectName = ((string) reader.ReadString());
      var source = ((string) reader.ReadString());
      var listAvailable = reader.ReadBool();
      var updates = reader.ReadBool();
      var allVersions = reader.ReadBool();
      var includePrerelease = reader.ReadBool();
      var pageSize = reader.ReadInt();
      var first = reader.ReadInt();
      var skip = reader.ReadInt();
      var _result = new GetPackageInputData(filter, projectName, source, listAvailable, updates, allVersions, includePrerelease, pageSize, first, skip);
      return _result;
    };

    /// <summary>
    /// Mirrors Read: strings first, then the flags, then pageSize, first and skip.
    /// </summary>
    public static CtxWriteDelegate<GetPackageInputData> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Filter);
      writer.Write(value.ProjectName);
      writer.Write(value.Source);
      writer.Write(value.ListAvailable);
      writer.Write(value.Updates);
      writer.Write(value.AllVersions);
      writer.Write(value.IncludePrerelease);
      writer.Write(value.PageSize);
      writer.Write(value.First);
      writer.Write(value.Skip);
    };
  }
}
