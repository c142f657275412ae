/*
 * Concrete install request with no fields of its own: the constructor passes all nine values to
 * the PackageActionInputData base. This type adds exact-type equality, hashing and printing over
 * the inherited properties. Id, project name, version and source are annotated non-null, while the
 * two enum options may be null. Because Equals checks GetType, an InstallPackageInputData never
 * equals another PackageActionInputData subtype that carries identical values.
 */
#pragma warning disable 1591

using JetBrains.Rd.Base;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class InstallPackageInputData : PackageActionInputData
  {
    public InstallPackageInputData([JetBrains.Annotations.NotNull] System.String id, [JetBrains.Annotations.NotNull] System.String projectName, [JetBrains.Annotations.NotNull] System.String version, [JetBrains.Annotations.NotNull] System.String source, System.Boolean whatIf, System.Boolean includePrerelease, System.Boolean ignoreDependencies, [JetBrains.Annotations.CanBeNull] JetBrains.Rider.PMC.Plugin.Model.PowerShell.RdFileConflictAction? fileConflictAction, [JetBrains.Annotations.CanBeNull] JetBrains.Rider.PMC.Plugin.Model.PowerShell.RdDependencyBehavior? dependencyVersion) : base(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion)
    {
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((InstallPackageInputData) obj);
    }
    
    public bool Equals(InstallPackageInputData other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Strings use ordinal ==, and the nullable enums use lifted ==, which is true when both are
      // null or both hold the same member.
      return Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && Source == other.Source && WhatIf == other.WhatIf && IncludePrerelease == other.IncludePrerelease && IgnoreDependencies == other.IgnoreDependencies && FileConflictAction == other.FileConflictAction && DependencyVersion == other.DependencyVersion;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        // Folds all nine fields left to right with multiplier 31, so field order matters: hashes 1
        // then 2 give 1*31+2 = 33, but swapped they give 2*31+1 = 63.
        var hash = 0;
        hash = hash * 31 + (Id.GetHashCode());
        hash = hash * 31 + (ProjectName.GetHashCode());
        hash = hash * 31 + (Version.GetHashCode());
        hash = hash * 31 + (Source.GetHashCode());
        hash = hash * 31 + (WhatIf.GetHashCode());
        hash = hash * 31 + (IncludePrerelease.GetHashCode());
        hash = hash * 31 + (IgnoreDependencies.GetHashCode());
        // A null option adds 0, the same as a member whose underlying value is 0. Those two cases
        // therefore collide in the hash, while Equals still tells them apart.
        hash = hash * 31 + (FileConflictAction.HasValue ? (int) FileConflictAction.Value : 0);
        hash = hash * 31 + (DependencyVersion.HasValue ? (int) DependencyVersion.Value : 0);
        return hash;
      }
    }
    
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("InstallPackageInputData (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
        printer.Print("version = "); Version.PrintEx(printer); printer.Println();
        printer.Print("source = "); Source.PrintEx(printer); printer.Println();
        printer.Print("whatIf = "); WhatIf.PrintEx(printer); printer.Println();
        printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
        printer.Print("ignoreDependencies = "); IgnoreDependencies.PrintEx(printer); printer.Println();
        printer.Print("fileConflictAction = "); FileConflictAction.PrintEx(printer); printer.Println();
        printer.Print("dependencyVersion = "); DependencyVersion.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    /// <summary>
    /// Renders the Print output on a single line, so the text lists all nine fields.
    /// </summary>
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
#pragma warning restore 1591
