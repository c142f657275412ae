/*
 * Completion request for installed package IDs that adds an optional ProjectName to the Prefix
 * kept by CompletionArguments. The class is not sealed, and two subtypes in this model derive from
 * it. Because Equals requires the exact runtime type, instances of different subtypes never
 * compare equal, even when their fields match.
 */
#pragma warning disable 1591

using JetBrains.Rd.Base;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public partial class InstalledPackageIdCompletionArguments : CompletionArguments
  {
    public InstalledPackageIdCompletionArguments([JetBrains.Annotations.CanBeNull] System.String projectName, [JetBrains.Annotations.NotNull] System.String prefix) : base(prefix)
    {
      // Unlike prefix, a null value is accepted here and kept as it is.
      ProjectName = projectName;
    }
    
    [JetBrains.Annotations.CanBeNull] public System.String ProjectName { get; private set; }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((InstalledPackageIdCompletionArguments) obj);
    }
    
    public bool Equals(InstalledPackageIdCompletionArguments other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return ProjectName == other.ProjectName && Prefix == other.Prefix;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // A null ProjectName adds 0 instead of calling GetHashCode on null; with a Prefix hash of
        // 7 the result is 0*31+7 = 7.
        hash = hash * 31 + (ProjectName != null ? ProjectName.GetHashCode() : 0);
        hash = hash * 31 + (Prefix.GetHashCode());
        return hash;
      }
    }
    
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("InstalledPackageIdCompletionArguments (");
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
