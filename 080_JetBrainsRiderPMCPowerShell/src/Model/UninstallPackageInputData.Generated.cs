/*
 * Input for a package uninstall action. It holds three required strings, the package id, project
 * name and version, and three flags. The constructor rejects null strings, so every later member
 * can use them without checks. Read and Write encode the six values in constructor order, and
 * Equals, GetHashCode and Print cover all of them. Equals requires the exact runtime type.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  public sealed class UninstallPackageInputData : PowerShellInputData
  {
    /// <summary>
    /// Never null after construction; the constructor throws otherwise.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public string Id
    {
      get;
      private set;
    }
    [JetBrains.Annotations.NotNull]
    public string ProjectName
    {
      get;
      private set;
    }
    [JetBrains.Annotations.NotNull]
    public string Version
    {
      get;
      private set;
    }
    /// <summary>
    /// The three flags have no null state and take part in equality and hashing like the strings
    /// do.
    /// </summary>
    public bool WhatIf
    {
      get;
      private set;
    }
    public bool Force
    {
      get;
      private set;
    }
    public bool RemoveDependencies
    {
      get;
      private set;
    }
    //constructor
    public UninstallPackageInputData([JetBrains.Annotations.NotNull] string id, [JetBrains.Annotations.NotNull] string projectName, [JetBrains.Annotations.NotNull] string version, bool whatIf, bool force, bool removeDependencies)
    {
      // Every string field is checked before any assignment, so a failed check leaves no partly
      // built object.
      if (id == null) throw new System.ArgumentNullException("id");
      if (projectName == null) throw new System.ArgumentNullException("projectName");
      if (version == null) throw new System.ArgumentNullException("version");
      Id = id;
      ProjectName = projectName;
      Version = version;
      // The flags need no checks; any combination is accepted.
      WhatIf = whatIf;
      Force = force;
      RemoveDependencies = removeDependencies;
    }
    
    //reader
    public static JetBrains.Rd.CtxReadDelegate<UninstallPackageInputData> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // The order is the three strings, then whatIf, force and removeDependencies. It must match
      // Write exactly, because the fields carry no names on the wire.
      var id = reader.ReadString();
      var projectName = reader.ReadString();
      var version = reader.ReadString();
      var whatIf = reader.ReadBool();
      var force = reader.ReadBool();
      var removeDependencies = reader.ReadBool();
      return new UninstallPackageInputData(id, projectName, version, whatIf, force, removeDependencies);
    };
    
    //writer
    public static JetBrains.Rd.CtxWriteDelegate<UninstallPackageInputData> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, UninstallPackageInputData value) =>
    {
      // Mirrors Read: the strings first, then the flags in the same order.
      writer.Write(value.Id);
      writer.Write(value.ProjectName);
      writer.Write(value.Version);
      writer.Write(value.WhatIf);
      writer.Write(value.Force);
      writer.Write(value.RemoveDependencies);
    };
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Instances of a different runtime type are never equal, even when their fields match.
      if (obj.GetType() != GetType()) return false;
      return Equals((UninstallPackageInputData) obj);
    }
    public bool Equals(UninstallPackageInputData other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // All six fields must match. Differing only in a flag such as Force makes two inputs
      // unequal.
      return Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && WhatIf == other.WhatIf && Force == other.Force && RemoveDependencies == other.RemoveDependencies;
    }
    
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // The strings come first, then the flags. For example, with a running hash H after Version
        // and the flags true, false, true, the result is ((H*31+1)*31+0)*31+1.
        hash = hash * 31 + Id.GetHashCode();
        hash = hash * 31 + ProjectName.GetHashCode();
        hash = hash * 31 + Version.GetHashCode();
        hash = hash * 31 + WhatIf.GetHashCode();
        hash = hash * 31 + Force.GetHashCode();
        hash = hash * 31 + RemoveDependencies.GetHashCode();
        return hash;
      }
    }
    
    //IPrintable
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      // Prints the fields in declaration order, each on its own indented line.
      printer.Println("UninstallPackageInputData (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
        printer.Print("version = "); Version.PrintEx(printer); printer.Println();
        printer.Print("whatIf = "); WhatIf.PrintEx(printer); printer.Println();
        printer.Print("force = "); Force.PrintEx(printer); printer.Println();
        printer.Print("removeDependencies = "); RemoveDependencies.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    
    //toString
    public override string ToString()
    {
      // Reuses Print with a single-line printer, so ToString shows the same fields in one line.
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
 
#pragma warning restore
