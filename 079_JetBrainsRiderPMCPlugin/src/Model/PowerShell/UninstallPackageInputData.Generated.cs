/*
 * Input for uninstalling a package from a project, made of three required strings (id, project
 * name, version) and three flags (whatIf, force, removeDependencies). Unlike the sync input, this
 * class stores its own state instead of passing it to a base constructor. Read and Write move the
 * strings and then the flags in declaration order, and the two must stay aligned. Equality and
 * hashing use all six fields and the exact runtime type, and Print and ToString render every
 * field.
 */
#pragma warning disable 108
#pragma warning disable 162
#pragma warning disable 109
#pragma warning disable 1591
#nullable disable

using System;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;
using JetBrains.Core;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed class UninstallPackageInputData : PowerShellInputData
  {
    public UninstallPackageInputData ([NotNull] string id, [NotNull] string projectName, [NotNull] string version, bool whatIf, bool force, bool removeDependencies)
    {
      // Each of the three strings is rejected when null, which lets GetHashCode and Print
      // dereference them without further checks.
      if (id == null) throw new ArgumentNullException("id");
      if (projectName == null) throw new ArgumentNullException("projectName");
      if (version == null) throw new ArgumentNullException("version");
      Id = id;
      ProjectName = projectName;
      Version = version;
      WhatIf = whatIf;
      Force = force;
      RemoveDependencies = removeDependencies;
    }
    
    public static CtxReadDelegate<UninstallPackageInputData> Read = (ctx, reader) =>
    {
      // The order mirrors Write: three strings, then three bools.
      var id = reader.ReadString();
      var projectName = reader.ReadString();
      var version = reader.ReadString();
      var whatIf = reader.ReadBool();
      var force = reader.ReadBool();
      var removeDependencies = reader.ReadBool();
      var res =new UninstallPackageInputData(id, projectName, version, whatIf, force, removeDependencies);
      return res;
    };
    
    public static CtxWriteDelegate<UninstallPackageInputData> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Id);
      writer.Write(value.ProjectName);
      writer.Write(value.Version);
      writer.Write(value.WhatIf);
      writer.Write(value.Force);
      writer.Write(value.RemoveDependencies);
    };
    
    //external entities
    [NotNull] public string Id {get; private set;}
    /// <summary>
    /// Like Id, these properties are set once in the constructor, and no member here assigns them
    /// afterwards, so instances behave as immutable values.
    /// </summary>
    [NotNull] public string ProjectName {get; private set;}
    [NotNull] public string Version {get; private set;}
    public bool WhatIf {get; private set;}
    public bool Force {get; private set;}
    public bool RemoveDependencies {get; private set;}
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((UninstallPackageInputData) obj);
    }
    
    public bool Equals(UninstallPackageInputData other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Strings compare by value, and all six fields must match.
      return Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && WhatIf == other.WhatIf && Force == other.Force && RemoveDependencies == other.RemoveDependencies;
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Example: with all flags false and strings hashing to i, p and v, the result is
        // ((i*31+p)*31+v)*31^3, since each false flag adds 0 before its multiply.
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + ProjectName.GetHashCode();
        hash = (hash * 31) + Version.GetHashCode();
        hash = (hash * 31) + WhatIf.GetHashCode();
        hash = (hash * 31) + Force.GetHashCode();
        hash = (hash * 31) + RemoveDependencies.GetHashCode();
        return hash;
      }
    }
    
    //additionalMembers
    public void Print(PrettyPrinter printer)
    {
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
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
