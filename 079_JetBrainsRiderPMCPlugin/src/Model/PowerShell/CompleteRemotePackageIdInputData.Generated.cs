/*
 * Holds the arguments for completing a remote package id: a source, a prerelease switch and a
 * prefix to match. The object is a PowerShellInputData subtype that is immutable after
 * construction. It has value equality over all three fields and pretty-printing. Read and Write
 * delegates encode Source, IncludePrerelease and Prefix in that order.
 */
#pragma warning disable 1591

// MelbeTra disable InconsistentNaming
// MelbeTra disable RedundantNameQualifier
// MelbeTra disable UseNameofExpressionForPartOfTheString

using JetBrains.Rd.Base;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  /// <summary>
  /// <p>Represents arguments passed to the <c>Complete-RemotePackageId</c> cmdlet.</p>
  /// </summary>
  public class CompleteRemotePackageIdInputData : PowerShellInputData
  {
    /// <summary>
    /// <p>The source to execute the package search against.</p>
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public string Source { get; private set; }
    
    /// <summary>
    /// <p>Indicates whether to include prereleases in the search results.</p>
    /// </summary>
    public bool IncludePrerelease { get; private set; }
    
    /// <summary>
    /// <p>The value to match completions against.</p>
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public string Prefix { get; private set; }
    
    /// <summary>
    /// Both strings must be non-null or ArgumentNullException is thrown; an empty string is
    /// accepted for either.
    /// </summary>
    public CompleteRemotePackageIdInputData([JetBrains.Annotations.NotNull] string source, bool includePrerelease, [JetBrains.Annotations.NotNull] string prefix)
    {
      if (source == null) throw new System.ArgumentNullException("source");
      if (prefix == null) throw new System.ArgumentNullException("prefix");
      Source = source;
      IncludePrerelease = includePrerelease;
      Prefix = prefix;
    }
    
    /// <summary>
    /// The exact-type check means a subclass instance never equals an instance of this class, even
    /// when all three fields match.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((CompleteRemotePackageIdInputData) obj);
    }
    
    /// <summary>
    /// Compares the strings with ==, which is ordinal and case-sensitive, so "Foo" and "foo" are
    /// different prefixes.
    /// </summary>
    public bool Equals(CompleteRemotePackageIdInputData other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return Source == other.Source && IncludePrerelease == other.IncludePrerelease && Prefix == other.Prefix;
    }
    
    /// <summary>
    /// Combines the three field hashes as ((0*31+h(Source))*31+h(IncludePrerelease))*31+h(Prefix),
    /// and unchecked lets overflow wrap. The bool hash is 1 for true and 0 for false, so toggling
    /// prerelease shifts the result by 31.
    /// </summary>
    override public int GetHashCode()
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
    
    public virtual void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("CompleteRemotePackageIdInputData (");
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
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    /// <summary>
    /// Reads Source, IncludePrerelease and Prefix in the same order Write emits them. Going through
    /// the constructor rejects a null string.
    /// </summary>
    public static new JetBrains.Rd.CtxReadDelegate<CompleteRemotePackageIdInputData> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      var source = reader.ReadString();
      var includePrerelease = reader.ReadBool();
      var prefix = reader.ReadString();
      return new CompleteRemotePackageIdInputData(source, includePrerelease, prefix);
    };
    
    /// <summary>
    /// The field order must match Read; `new` hides the base PowerShellInputData serializer rather
    /// than overriding it.
    /// </summary>
    public static new JetBrains.Rd.CtxWriteDelegate<CompleteRemotePackageIdInputData> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, CompleteRemotePackageIdInputData value) =>
    {
      writer.Write(value.Source);
      writer.Write(value.IncludePrerelease);
      writer.Write(value.Prefix);
    };
  }
}
#pragma warning restore 1591
