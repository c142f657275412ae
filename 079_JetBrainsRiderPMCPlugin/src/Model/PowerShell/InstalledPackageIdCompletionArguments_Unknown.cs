/*
 * Sealed subtype of InstalledPackageIdCompletionArguments that adds no data. It passes both values
 * to the base constructor and defines equality, hashing and printing again over the same two
 * fields. The GetType check in Equals keeps it apart from a parent instance with identical
 * ProjectName and Prefix. Print labels its output with this type's name.
 */
#pragma warning disable 1591

using JetBrains.Rd.Base;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class InstalledPackageIdCompletionArguments_Unknown : InstalledPackageIdCompletionArguments
  {
    public InstalledPackageIdCompletionArguments_Unknown([JetBrains.Annotations.CanBeNull] System.String projectName, [JetBrains.Annotations.NotNull] System.String prefix) : base(projectName, prefix)
    {
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((InstalledPackageIdCompletionArguments_Unknown) obj);
    }
    
    public bool Equals(InstalledPackageIdCompletionArguments_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Compares the same fields as the parent; ProjectName == handles null on either side.
      return ProjectName == other.ProjectName && Prefix == other.Prefix;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Uses the same formula as the parent, so equal fields give equal hashes across the two
        // types, even though Equals says they differ.
        hash = hash * 31 + (ProjectName != null ? ProjectName.GetHashCode() : 0);
        hash = hash * 31 + (Prefix.GetHashCode());
        return hash;
      }
    }
    
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("InstalledPackageIdCompletionArguments_Unknown (");
      using (printer.IndentCookie())
      {
        printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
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
  }
}
#pragma warning restore 1591
