/*
 * Version-completion request that extends the installed-package-ID request with a required package
 * Id. The base constructor runs first and stores ProjectName and Prefix. Only then is Id
 * null-checked and stored, so a null id throws after the base fields are already set. Equality,
 * hashing and printing cover all three fields, with Id first.
 */
#pragma warning disable 1591

using JetBrains.Rd.Base;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class InstalledPackageVersionCompletionArguments : InstalledPackageIdCompletionArguments
  {
    public InstalledPackageVersionCompletionArguments([JetBrains.Annotations.NotNull] System.String id, [JetBrains.Annotations.CanBeNull] System.String projectName, [JetBrains.Annotations.NotNull] System.String prefix) : base(projectName, prefix)
    {
      if (id == null) throw new System.ArgumentNullException("id");
      Id = id;
    }
    
    [JetBrains.Annotations.NotNull] public System.String Id { get; private set; }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((InstalledPackageVersionCompletionArguments) obj);
    }
    
    public bool Equals(InstalledPackageVersionCompletionArguments other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Adds Id to the inherited fields. Because of the GetType check, a version request never
      // equals an ID request with the same ProjectName and Prefix.
      return Id == other.Id && ProjectName == other.ProjectName && Prefix == other.Prefix;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + (Id.GetHashCode());
        // A null ProjectName adds 0: with an Id hash of 3 and a Prefix hash of 4 the result is
        // (3*31+0)*31+4 = 2887.
        hash = hash * 31 + (ProjectName != null ? ProjectName.GetHashCode() : 0);
        hash = hash * 31 + (Prefix.GetHashCode());
        return hash;
      }
    }
    
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("InstalledPackageVersionCompletionArguments (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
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
