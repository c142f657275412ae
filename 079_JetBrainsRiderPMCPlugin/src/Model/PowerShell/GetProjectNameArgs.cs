/*
 * Immutable value object holding a project's Name and FullName, both required non-null strings
 * that the constructor checks. Equality, hashing, printing and deconstruction all use exactly
 * these two fields, so two instances with equal strings act as the same dictionary key. ToString
 * reuses Print through a single-line printer, so a change to Print's layout also changes ToString.
 */
#pragma warning disable 1591

using JetBrains.Rd.Base;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class GetProjectNameArgs : JetBrains.Rd.Base.IPrintable, System.IEquatable<GetProjectNameArgs>
  {
    public GetProjectNameArgs([JetBrains.Annotations.NotNull] System.String name, [JetBrains.Annotations.NotNull] System.String fullName)
    {
      if (name == null) throw new System.ArgumentNullException("name");
      if (fullName == null) throw new System.ArgumentNullException("fullName");
      Name = name;
      FullName = fullName;
    }
    [JetBrains.Annotations.NotNull] public System.String Name { get; private set; }
    [JetBrains.Annotations.NotNull] public System.String FullName { get; private set; }
    
    public void Deconstruct(
      [JetBrains.Annotations.NotNull] out System.String name, 
      [JetBrains.Annotations.NotNull] out System.String fullName)
    {
      name = Name;
      fullName = FullName;
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires an exact type match, so an object of any other type never compares equal.
      if (obj.GetType() != GetType()) return false;
      return Equals((GetProjectNameArgs) obj);
    }
    
    public bool Equals(GetProjectNameArgs other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      return Name == other.Name && FullName == other.FullName;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        // Starting at 0 makes the result hash(Name)*31 + hash(FullName); hashes 2 and 5 give 67.
        // Unchecked lets large products wrap instead of throwing, even in a checked build.
        var hash = 0;
        hash = hash * 31 + (Name.GetHashCode());
        hash = hash * 31 + (FullName.GetHashCode());
        return hash;
      }
    }
    
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("GetProjectNameArgs (");
      // Disposing the cookie at the end of the using block restores the indent before the closing
      // parenthesis is printed.
      using (printer.IndentCookie())
      {
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("fullName = "); FullName.PrintEx(printer); printer.Println();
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
