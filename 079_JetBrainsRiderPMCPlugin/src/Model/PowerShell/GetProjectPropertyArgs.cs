/*
 * Immutable request that pairs an RdProject with the name of a property, and rejects either one if
 * it is null at construction. Equals compares Project through the static object.Equals, which
 * relies on RdProject's own Equals, and GetHashCode calls Project.GetHashCode. Changing how
 * RdProject defines equality therefore changes how these arguments match. Print nests the
 * project's own printed form inside the indented block.
 */
#pragma warning disable 1591

using JetBrains.Rd.Base;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class GetProjectPropertyArgs : JetBrains.Rd.Base.IPrintable, System.IEquatable<GetProjectPropertyArgs>
  {
    public GetProjectPropertyArgs([JetBrains.Annotations.NotNull] RdProject project, [JetBrains.Annotations.NotNull] System.String propertyName)
    {
      if (project == null) throw new System.ArgumentNullException("project");
      if (propertyName == null) throw new System.ArgumentNullException("propertyName");
      Project = project;
      PropertyName = propertyName;
    }
    [JetBrains.Annotations.NotNull] public RdProject Project { get; private set; }
    [JetBrains.Annotations.NotNull] public System.String PropertyName { get; private set; }
    
    public void Deconstruct(
      [JetBrains.Annotations.NotNull] out RdProject project, 
      [JetBrains.Annotations.NotNull] out System.String propertyName)
    {
      project = Project;
      propertyName = PropertyName;
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((GetProjectPropertyArgs) obj);
    }
    
    public bool Equals(GetProjectPropertyArgs other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // object.Equals(a, b) falls back to RdProject's Equals override, while PropertyName uses
      // ordinal string ==.
      return Equals(Project, other.Project) && PropertyName == other.PropertyName;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Uses the same 31-multiplier combination as the other argument types, so the result is
        // hash(Project)*31 + hash(PropertyName) and it wraps silently on overflow.
        hash = hash * 31 + (Project.GetHashCode());
        hash = hash * 31 + (PropertyName.GetHashCode());
        return hash;
      }
    }
    
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("GetProjectPropertyArgs (");
      using (printer.IndentCookie())
      {
        printer.Print("project = "); Project.PrintEx(printer); printer.Println();
        printer.Print("propertyName = "); PropertyName.PrintEx(printer); printer.Println();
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
