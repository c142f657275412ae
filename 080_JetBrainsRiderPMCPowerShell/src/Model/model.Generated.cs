/*
 * Defines immutable value records for PowerShell packages, projects, script packages, script
 * package files and selectable table items. Each class has static Read and Write delegates built
 * on the JetBrains Rd serializers. These move the class's fields through an UnsafeReader or
 * UnsafeWriter in one fixed order, so the sending and receiving sides must agree on that order.
 * Equality compares every field by value and requires the exact same runtime type. GetHashCode
 * folds the same fields with a multiplier of 31, so equal objects hash alike. Print writes a
 * labelled, indented dump of the fields, and ToString reuses it through a single-line printer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
// MelbeTra disable RedundantUsingDirective
using JetBrains;
using JetBrains.Rd;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Serialization;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Base;
using JetBrains.Collections.Viewable;

// MelbeTra disable RedundantNameQualifier
// MelbeTra disable InconsistentNaming

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// A package that adds no fields of its own, so its wire form, equality and hash consist only of
  /// the four inherited values: Id, Versions, AllVersions and LicenseUrl.
  /// </summary>
  public sealed class RdPowerShellPackage_Unknown : RdPowerShellPackage
  {
    //constructor
    public RdPowerShellPackage_Unknown([NotNull] System.String id, [NotNull] List<System.String> versions, System.Boolean allVersions, [CanBeNull] System.String licenseUrl) : base(id, versions, allVersions, licenseUrl)
    {
    }

    //deconstruct

    //statics
    
    
    public static CtxReadDelegate<RdPowerShellPackage_Unknown> Read = ( SerializationCtx ctx,  UnsafeReader reader) =>
    {
      // Fields are read in the order id, versions, allVersions, licenseUrl, which is the order
      // Write emits them; reordering one lambda without the other would misread every field after
      // the change.
      var id =  reader.ReadString();
      var versions =  ReadStringList(ctx, reader);
      var allVersions =  reader.ReadBool();
      // LicenseUrl may be null, so it goes through the nullable wrapper; Id is non-null and uses
      // the plain string reader.
      var licenseUrl =  ReadStringNullable(ctx, reader);
      return new RdPowerShellPackage_Unknown(id, versions, allVersions, licenseUrl);
    };
    
    /// <summary>
    /// Mirrors Read field for field, so a value written here and read back yields an equal
    /// instance.
    /// </summary>
    public static CtxWriteDelegate<RdPowerShellPackage_Unknown> Write = ( SerializationCtx ctx,  UnsafeWriter writer, RdPowerShellPackage_Unknown value) =>
    {
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
    };
    
    /// <summary>
    /// Composes the per-element string serializer into a list serializer once, when the class is
    /// initialized; each package subclass in this file builds its own identical copies of these
    /// four delegates.
    /// </summary>
    public static CtxReadDelegate<List<System.String>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List<System.String>(JetBrains.Rd.Impl.Serializers.ReadString);
    public static CtxWriteDelegate<List<System.String>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List<System.String>(JetBrains.Rd.Impl.Serializers.WriteString);
    
    /// <summary>
    /// NullableClass wraps the plain string serializer so that a null LicenseUrl can be written and
    /// read back; Read and Write must both use the wrapped pair for this field.
    /// </summary>
    public static CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<System.String>(JetBrains.Rd.Impl.Serializers.ReadString);
    public static CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<System.String>(JetBrains.Rd.Impl.Serializers.WriteString);
    

    #region Equals

    /// <summary>
    /// The exact GetType check means an RdPowerShellRemotePackage never equals an
    /// RdPowerShellPackage_Unknown, even when all their shared fields match.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellPackage_Unknown) obj);
    }
    
    public bool Equals(RdPowerShellPackage_Unknown other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Versions are compared in order, so ["1.0", "2.0"] and ["2.0", "1.0"] are unequal. The
      // static Equals call treats two null LicenseUrl values as equal.
      return Id == other.Id && Versions.SequenceEqual(other.Versions) && AllVersions == other.AllVersions && Equals(LicenseUrl, other.LicenseUrl);
    }

    #endregion

    #region HashCode

    public override int GetHashCode()
    {
      // unchecked lets the repeated multiply-add wrap on overflow instead of throwing, even in a
      // build that turns on overflow checking.
      unchecked
      {
        var hash = 0;
        // Each step computes hash * 31 + next field, so with four fields Id's hash ends up
        // multiplied by 31^3 = 29791 before the wraparound.
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + Versions.ContentHashCode();
        hash = (hash * 31) + AllVersions.GetHashCode();
        // A null LicenseUrl contributes 0, which matches Equals treating two nulls as equal.
        hash = (hash * 31) + (LicenseUrl != null ? LicenseUrl.GetHashCode() : 0);
        return hash;
      }
    }
    #endregion

    #region Pretty printing

    /// <summary>
    /// Prints a header line, then one indented "name = value" line per field, then a closing
    /// parenthesis; disposing the IndentCookie at the end of the using block restores the outer
    /// indentation.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellPackage_Unknown (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("versions = "); Versions.PrintEx(printer); printer.Println();
        printer.Print("allVersions = "); AllVersions.PrintEx(printer); printer.Println();
        printer.Print("licenseUrl = "); LicenseUrl.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    #endregion

    #region ToString

    public override string ToString()
    {
      // Runs the same Print layout through a single-line printer, so the string lists fields in
      // the same order as Print.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    #endregion

  }
}
namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <p>Describes package installed from remote repository</p>
  /// </summary>
  public sealed class RdPowerShellRemotePackage : RdPowerShellPackage
  {
    //fields
    [NotNull] public System.String Description {get; private set;}
    //constructor
    public RdPowerShellRemotePackage(
      [NotNull] System.String description, 
      [NotNull] System.String id, 
      [NotNull] List<System.String> versions, 
      System.Boolean allVersions, 
      [CanBeNull] System.String licenseUrl
    ) : base(id, versions, allVersions, licenseUrl)
    {
      // C# runs the base constructor before this body, so the inherited fields are already set
      // when a null description is rejected.
      if (description == null) throw new System.ArgumentNullException("description");
      Description = description;
    }
    //deconstruct

    //statics
    
    
    public static CtxReadDelegate<RdPowerShellRemotePackage> Read = ( SerializationCtx ctx,  UnsafeReader reader) =>
    {
      var id =  reader.ReadString();
      var versions =  ReadStringList(ctx, reader);
      var allVersions =  reader.ReadBool();
      var licenseUrl =  ReadStringNullable(ctx, reader);
      // Description is read after the four inherited fields even though the constructor takes it
      // first; Write also sends it last, so the wire order and the parameter order differ on
      // purpose.
      var _description =  reader.ReadString();
      //external field _description
      return new RdPowerShellRemotePackage(_description, id, versions, allVersions, licenseUrl);
    };
    
    /// <summary>
    /// Writes the inherited fields first and its own field last, matching Read above.
    /// </summary>
    public static CtxWriteDelegate<RdPowerShellRemotePackage> Write = ( SerializationCtx ctx,  UnsafeWriter writer, RdPowerShellRemotePackage value) =>
    {
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
      writer.Write(value.Description);
    };
    
    public static CtxReadDelegate<List<System.String>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List<System.String>(JetBrains.Rd.Impl.Serializers.ReadString);
    public static CtxWriteDelegate<List<System.String>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List<System.String>(JetBrains.Rd.Impl.Serializers.WriteString);
    
    public static CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<System.String>(JetBrains.Rd.Impl.Serializers.ReadString);
    public static CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<System.String>(JetBrains.Rd.Impl.Serializers.WriteString);
    

    #region Equals

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellRemotePackage) obj);
    }
    
    public bool Equals(RdPowerShellRemotePackage other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Same inherited-field comparison as the other package classes, with Description checked
      // first.
      return Description == other.Description && Id == other.Id && Versions.SequenceEqual(other.Versions) && AllVersions == other.AllVersions && Equals(LicenseUrl, other.LicenseUrl);
    }

    #endregion

    #region HashCode

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Description is folded in first, so the inherited fields land one multiplication later
        // than in RdPowerShellPackage_Unknown's hash.
        hash = (hash * 31) + Description.GetHashCode();
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + Versions.ContentHashCode();
        hash = (hash * 31) + AllVersions.GetHashCode();
        hash = (hash * 31) + (LicenseUrl != null ? LicenseUrl.GetHashCode() : 0);
        return hash;
      }
    }
    #endregion

    #region Pretty printing

    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellRemotePackage (");
      using (printer.IndentCookie())
      {
        printer.Print("description = "); Description.PrintEx(printer); printer.Println();
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("versions = "); Versions.PrintEx(printer); printer.Println();
        printer.Print("allVersions = "); AllVersions.PrintEx(printer); printer.Println();
        printer.Print("licenseUrl = "); LicenseUrl.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    #endregion

    #region ToString

    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    #endregion

  }
}
namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <p>Describes package update</p>
  /// </summary>
  public sealed class RdPowerShellUpdatePackage : RdPowerShellPackage
  {
    //fields
    [NotNull] public System.String Description {get; private set;}
    /// <summary>
    /// A second required field beside Description; both are checked for null in the constructor.
    /// </summary>
    [NotNull] public System.String ProjectName {get; private set;}
    //constructor
    public RdPowerShellUpdatePackage(
      [NotNull] System.String description, 
      [NotNull] System.String projectName, 
      [NotNull] System.String id, 
      [NotNull] List<System.String> versions, 
      System.Boolean allVersions, 
      [CanBeNull] System.String licenseUrl
    ) : base(id, versions, allVersions, licenseUrl)
    {
      // Both own fields are required; a null in either throws ArgumentNullException with the
      // parameter's name.
      if (description == null) throw new System.ArgumentNullException("description");
      if (projectName == null) throw new System.ArgumentNullException("projectName");
      Description = description;
      ProjectName = projectName;
    }
    //deconstruct

    //statics
    
    
    public static CtxReadDelegate<RdPowerShellUpdatePackage> Read = ( SerializationCtx ctx,  UnsafeReader reader) =>
    {
      var id =  reader.ReadString();
      var versions =  ReadStringList(ctx, reader);
      var allVersions =  reader.ReadBool();
      var licenseUrl =  ReadStringNullable(ctx, reader);
      // The wire order is the four inherited fields, then description, then projectName, while the
      // constructor takes description and projectName first; Write at 299–300 keeps the same tail
      // order.
      var _description =  reader.ReadString();
      var _projectName =  reader.ReadString();
      //external field _description
      //external field _projectName
      return new RdPowerShellUpdatePackage(_description, _projectName, id, versions, allVersions, licenseUrl);
    };
    
    /// <summary>
    /// Must stay in step with Read: inherited fields first, then Description, then ProjectName.
    /// </summary>
    public static CtxWriteDelegate<RdPowerShellUpdatePackage> Write = ( SerializationCtx ctx,  UnsafeWriter writer, RdPowerShellUpdatePackage value) =>
    {
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
      writer.Write(value.Description);
      writer.Write(value.ProjectName);
    };
    
    public static CtxReadDelegate<List<System.String>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List<System.String>(JetBrains.Rd.Impl.Serializers.ReadString);
    public static CtxWriteDelegate<List<System.String>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List<System.String>(JetBrains.Rd.Impl.Serializers.WriteString);
    
    public static CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<System.String>(JetBrains.Rd.Impl.Serializers.ReadString);
    public static CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<System.String>(JetBrains.Rd.Impl.Serializers.WriteString);
    

    #region Equals

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellUpdatePackage) obj);
    }
    
    public bool Equals(RdPowerShellUpdatePackage other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Every field must match, with Versions compared in order and LicenseUrl compared
      // null-aware.
      return Description == other.Description && ProjectName == other.ProjectName && Id == other.Id && Versions.SequenceEqual(other.Versions) && AllVersions == other.AllVersions && Equals(LicenseUrl, other.LicenseUrl);
    }

    #endregion

    #region HashCode

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + Description.GetHashCode();
        // ProjectName comes second, so swapping the Description and ProjectName values between two
        // packages usually changes the hash.
        hash = (hash * 31) + ProjectName.GetHashCode();
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + Versions.ContentHashCode();
        hash = (hash * 31) + AllVersions.GetHashCode();
        hash = (hash * 31) + (LicenseUrl != null ? LicenseUrl.GetHashCode() : 0);
        return hash;
      }
    }
    #endregion

    #region Pretty printing

    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellUpdatePackage (");
      using (printer.IndentCookie())
      {
        printer.Print("description = "); Description.PrintEx(printer); printer.Println();
        printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("versions = "); Versions.PrintEx(printer); printer.Println();
        printer.Print("allVersions = "); AllVersions.PrintEx(printer); printer.Println();
        printer.Print("licenseUrl = "); LicenseUrl.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    #endregion

    #region ToString

    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    #endregion

  }
}
namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <p>Placeholder for the project as target of the PowerShell command</p>
  /// </summary>
  public sealed class RdProject : RdPowerShellOutputType
  {
    //fields
    public System.Int32 Id {get; private set;}
    //constructor
    public RdProject(System.Int32 id)
    {
      // No validation is done, so any Int32, including zero or a negative value, is accepted.
      Id = id;
    }
    //deconstruct

    //statics
    
    
    public static CtxReadDelegate<RdProject> Read = ( SerializationCtx ctx,  UnsafeReader reader) =>
    {
      // The whole wire form is one int, read with ReadInt to match the Int32 written at 407.
      var _id =  reader.ReadInt();
      //external field _id
      return new RdProject(_id);
    };
    
    public static CtxWriteDelegate<RdProject> Write = ( SerializationCtx ctx,  UnsafeWriter writer, RdProject value) =>
    {
      writer.Write(value.Id);
    };
    
    

    #region Equals

    /// <summary>
    /// The type-exact check matches the package classes, so equality holds only between two
    /// RdProject instances.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdProject) obj);
    }
    
    public bool Equals(RdProject other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Two projects are equal exactly when their Id values are equal.
      return Id == other.Id;
    }

    #endregion

    #region HashCode

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Int32.GetHashCode returns the value itself, so Id 5 hashes to 0 * 31 + 5 = 5.
        hash = (hash * 31) + Id.GetHashCode();
        return hash;
      }
    }
    #endregion

    #region Pretty printing

    /// <summary>
    /// Declared without override, unlike the package classes, but it uses the same header, indented
    /// field lines and closing parenthesis layout.
    /// </summary>
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdProject (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    #endregion

    #region ToString

    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    #endregion

  }
}
namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <p>Describes PowerShell script package and its properties</p>
  /// </summary>
  public sealed class RdScriptPackage : IPrintable, IEquatable<RdScriptPackage>
  {
    //fields
    [NotNull] public System.String Id {get; private set;}
    /// <summary>
    /// Version is stored as a string, so equality and hashing compare its text and never parse it
    /// as a number.
    /// </summary>
    [NotNull] public System.String Version {get; private set;}
    [NotNull] public System.String InstallPath {get; private set;}
    //initializer
    //primary constructor
    public RdScriptPackage(
      [NotNull] System.String id, 
      [NotNull] System.String version, 
      [NotNull] System.String installPath
    )
    {
      // All three fields are required; the checks run before any property is assigned, so a failed
      // construction leaves no partly filled instance.
      if (id == null) throw new System.ArgumentNullException("id");
      if (version == null) throw new System.ArgumentNullException("version");
      if (installPath == null) throw new System.ArgumentNullException("installPath");
      Id = id;
      Version = version;
      InstallPath = installPath;
    }
    //deconstruct
    
    public void Deconstruct(
      [NotNull] out System.String id, 
      [NotNull] out System.String version, 
      [NotNull] out System.String installPath
    )
    {
      // Supports tuple syntax such as var (id, version, installPath) = package, with outputs in
      // constructor order.
      id = Id;
      version = Version;
      installPath = InstallPath;
    }
    
    //statics
    
    
    /// <summary>
    /// <p>Unmarshaller for <see cref="RdScriptPackage"/></p>
    /// </summary>
    public static CtxReadDelegate<RdScriptPackage> Read = ( SerializationCtx ctx,  UnsafeReader reader) =>
    {
      // Three plain strings in constructor order; there is no nullable wrapper because every field
      // is non-null.
      var id =  reader.ReadString();
      var version =  reader.ReadString();
      var installPath =  reader.ReadString();
      return new RdScriptPackage(id, version, installPath);
    };
    
    /// <summary>
    /// <p>Marshaller for <see cref="RdScriptPackage"/></p>
    /// </summary>
    public static CtxWriteDelegate<RdScriptPackage> Write = ( SerializationCtx ctx,  UnsafeWriter writer, RdScriptPackage value) =>
    {
      // Writes in the same order Read consumes, Id then Version then InstallPath.
      writer.Write(value.Id);
      writer.Write(value.Version);
      writer.Write(value.InstallPath);
    };
    
    
    
    #region Equals

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdScriptPackage) obj);
    }
    
    public bool Equals(RdScriptPackage other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // String == is an ordinal comparison, so paths or versions that differ only in letter case
      // make packages unequal.
      return Id == other.Id && Version == other.Version && InstallPath == other.InstallPath;
    }

    #endregion

    #region HashCode

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Hash is (Id * 31 + Version) * 31 + InstallPath, using each string's hash and wrapping on
        // overflow.
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + Version.GetHashCode();
        hash = (hash * 31) + InstallPath.GetHashCode();
        return hash;
      }
    }
    #endregion

    #region Pretty printing

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdScriptPackage (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("version = "); Version.PrintEx(printer); printer.Println();
        printer.Print("installPath = "); InstallPath.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    #endregion

    #region ToString

    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    #endregion

  }
}
namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <p>Describes PowerShell script package file</p>
  /// </summary>
  public sealed class RdScriptPackageFile : IPrintable, IEquatable<RdScriptPackageFile>
  {
    //fields
    [NotNull] public System.String Path {get; private set;}
    /// <summary>
    /// Together with Path, this is the file's identity; both are required and both take part in
    /// equality and hashing.
    /// </summary>
    [NotNull] public System.String TargetFramework {get; private set;}
    //initializer
    //primary constructor
    public RdScriptPackageFile(
      [NotNull] System.String path, 
      [NotNull] System.String targetFramework
    )
    {
      // Either argument being null throws ArgumentNullException before either property is set.
      if (path == null) throw new System.ArgumentNullException("path");
      if (targetFramework == null) throw new System.ArgumentNullException("targetFramework");
      Path = path;
      TargetFramework = targetFramework;
    }
    //deconstruct
    
    public void Deconstruct(
      [NotNull] out System.String path, 
      [NotNull] out System.String targetFramework
    )
    {
      path = Path;
      targetFramework = TargetFramework;
    }
    
    //statics
    
    
    /// <summary>
    /// <p>Unmarshaller for <see cref="RdScriptPackageFile"/></p>
    /// </summary>
    public static CtxReadDelegate<RdScriptPackageFile> Read = ( SerializationCtx ctx,  UnsafeReader reader) =>
    {
      // Path then TargetFramework, which is both the constructor order and the order Write uses at
      // 650–651.
      var path =  reader.ReadString();
      var targetFramework =  reader.ReadString();
      return new RdScriptPackageFile(path, targetFramework);
    };
    
    /// <summary>
    /// <p>Marshaller for <see cref="RdScriptPackageFile"/></p>
    /// </summary>
    public static CtxWriteDelegate<RdScriptPackageFile> Write = ( SerializationCtx ctx,  UnsafeWriter writer, RdScriptPackageFile value) =>
    {
      writer.Write(value.Path);
      writer.Write(value.TargetFramework);
    };
    
    
    
    #region Equals

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdScriptPackageFile) obj);
    }
    
    public bool Equals(RdScriptPackageFile other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Ordinal string comparison on both fields; the same path with a different TargetFramework
      // is a different value.
      return Path == other.Path && TargetFramework == other.TargetFramework;
    }

    #endregion

    #region HashCode

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // With Path hashing to p and TargetFramework to t, the result is p * 31 + t, wrapped to 32
        // bits.
        hash = (hash * 31) + Path.GetHashCode();
        hash = (hash * 31) + TargetFramework.GetHashCode();
        return hash;
      }
    }
    #endregion

    #region Pretty printing

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdScriptPackageFile (");
      using (printer.IndentCookie())
      {
        printer.Print("path = "); Path.PrintEx(printer); printer.Println();
        printer.Print("targetFramework = "); TargetFramework.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    #endregion

    #region ToString

    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    #endregion

  }
}
namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <p>Information about items in table</p>
  /// </summary>
  public sealed class RdSelectableItem : IPrintable, IEquatable<RdSelectableItem>
  {
    //fields
    [NotNull] public System.String Id {get; private set;}
    /// <summary>
    /// Name is compared and hashed along with Id, so two items with the same Id but different Name
    /// are unequal.
    /// </summary>
    [NotNull] public System.String Name {get; private set;}
    //initializer
    //primary constructor
    public RdSelectableItem(
      [NotNull] System.String id, 
      [NotNull] System.String name
    )
    {
      // Both values are required; passing null for either throws ArgumentNullException naming that
      // parameter.
      if (id == null) throw new System.ArgumentNullException("id");
      if (name == null) throw new System.ArgumentNullException("name");
      Id = id;
      Name = name;
    }
    //deconstruct
    
    public void Deconstruct(
      [NotNull] out System.String id, 
      [NotNull] out System.String name
    )
    {
      id = Id;
      name = Name;
    }
    
    //statics
    
    
    public static CtxReadDelegate<RdSelectableItem> Read = ( SerializationCtx ctx,  UnsafeReader reader) =>
    {
      // Id then Name, matching both the constructor and Write; this class has no nullable fields,
      // so no wrapper delegates are declared.
      var id =  reader.ReadString();
      var name =  reader.ReadString();
      return new RdSelectableItem(id, name);
    };
    
    public static CtxWriteDelegate<RdSelectableItem> Write = ( SerializationCtx ctx,  UnsafeWriter writer, RdSelectableItem value) =>
    {
      writer.Write(value.Id);
      writer.Write(value.Name);
    };
    
    
    
    #region Equals

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdSelectableItem) obj);
    }
    
    public bool Equals(RdSelectableItem other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Both strings must match ordinally for two items to be equal.
      return Id == other.Id && Name == other.Name;
    }

    #endregion

    #region HashCode

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // If Id hashes to a and Name to b, the result is a * 31 + b, so swapping Id and Name
        // usually gives a different hash.
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + Name.GetHashCode();
        return hash;
      }
    }
    #endregion

    #region Pretty printing

    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdSelectableItem (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }

    #endregion

    #region ToString

    public override string ToString()
    {
      // Renders the same layout as Print on one line, for example for logging a selected item.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    #endregion

  }
}
