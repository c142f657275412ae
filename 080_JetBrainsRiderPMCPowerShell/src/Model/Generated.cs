/*
 * Defines immutable messages for an Rd protocol model: arguments for looking up a project name or
 * a project property, the inputs of a package install, and arguments for completing installed
 * package ids and versions. Each type has a static Read delegate and a Write delegate that move
 * its fields in one fixed order, so the two must always change together. Equality compares every
 * field, and hashing combines the same fields with a multiplier of 31. Print writes a labelled,
 * indented dump that ToString reuses on a single line. The three completion classes form a
 * hierarchy in which each subclass hides the base serializers with its own `new` statics.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

// MelbeTra disable RedundantNameQualifier
// MelbeTra disable InconsistentNaming

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// Holds two non-null strings, a name and a full name. On the wire they are two strings in the
  /// order name, then fullName.
  /// </summary>
  public sealed class GetProjectNameArgs : IPrintable, IEquatable<GetProjectNameArgs>
  {
    
    /// <summary>
    /// The setters are private and only the constructor assigns them, so an instance keeps its
    /// values once built.
    /// </summary>
    [NotNull] public string Name { get; private set; }
    [NotNull] public string FullName { get; private set; }
    
    public GetProjectNameArgs([NotNull] string name, [NotNull] string fullName)
    {
      // The check happens before any assignment, so no instance ever holds a null Name or
      // FullName. Read also builds through this constructor, so the same checks apply to data that
      // comes off the wire.
      if (name == null) throw new System.ArgumentNullException("name");
      if (fullName == null) throw new System.ArgumentNullException("fullName");
      Name = name;
      FullName = fullName;
    }

    /// <summary>
    /// Allows positional unpacking, as in `var (name, fullName) = args;`, in the same order as the
    /// constructor parameters.
    /// </summary>
    public void Deconstruct([NotNull] out string name, [NotNull] out string fullName)
    {
      name = Name;
      fullName = FullName;
    }
    
    /// <summary>
    /// Reads the fields in exactly the order Write emits them. If the order changes on only one
    /// side, the name and fullName strings swap when they are read back.
    /// </summary>
    public static CtxReadDelegate<GetProjectNameArgs> Read = (ctx, reader) =>
    {
      var name = reader.ReadString();
      var fullName = reader.ReadString();
      return new GetProjectNameArgs(name, fullName);
    };
    
    public static CtxWriteDelegate<GetProjectNameArgs> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Name);
      writer.Write(value.FullName);
    };
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // The check compares exact runtime types, so an instance is never equal to an object of any
      // other type, even one with matching fields.
      if (obj.GetType() != this.GetType()) return false;
      return Equals((GetProjectNameArgs) obj);
    }

    public bool Equals(GetProjectNameArgs other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Uses string `==`, which compares ordinal content, so two separately built instances with
      // the same text are equal.
      return Name == other.Name && FullName == other.FullName;
    }

    public override int GetHashCode()
    {
      // Unchecked arithmetic lets the running hash wrap around on overflow instead of throwing.
      // For example, with a Name hash of 2 and a FullName hash of 5, the result is (0*31+2)*31+5 =
      // 67.
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + (Name != null ? Name.GetHashCode() : 0);
        hash = hash * 31 + (FullName != null ? FullName.GetHashCode() : 0);
        return hash;
      }
    }
    
    public override string ToString()
    {
      // ToString runs the same Print logic through a single-line printer, so both outputs show the
      // same fields and labels.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// Prints the type name, then one indented `label = value` line per field. The indent lasts
    /// until the IndentCookie is disposed, and then the closing parenthesis is printed.
    /// </summary>
    public void Print(PrettyPrinter printer)
    {
      printer.Println("GetProjectNameArgs (");
      using (printer.IndentCookie())
      {
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("fullName = "); FullName.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
  }
  
  
  /// <summary>
  /// Pairs an RdProject with the name of a property to look up on it. On the wire the project comes
  /// first, then the property name.
  /// </summary>
  public sealed class GetProjectPropertyArgs : IPrintable, IEquatable<GetProjectPropertyArgs>
  {
    
    [NotNull] public RdProject Project { get; private set; }
    [NotNull] public string PropertyName { get; private set; }
    
    public GetProjectPropertyArgs([NotNull] RdProject project, [NotNull] string propertyName)
    {
      if (project == null) throw new System.ArgumentNullException("project");
      if (propertyName == null) throw new System.ArgumentNullException("propertyName");
      Project = project;
      PropertyName = propertyName;
    }

    public void Deconstruct([NotNull] out RdProject project, [NotNull] out string propertyName)
    {
      project = Project;
      propertyName = PropertyName;
    }
    
    public static CtxReadDelegate<GetProjectPropertyArgs> Read = (ctx, reader) =>
    {
      // The nested RdProject is read by its own Read delegate before the property name string,
      // which mirrors the order in Write.
      var project = RdProject.Read(ctx, reader);
      var propertyName = reader.ReadString();
      return new GetProjectPropertyArgs(project, propertyName);
    };
    
    public static CtxWriteDelegate<GetProjectPropertyArgs> Write = (ctx, writer, value) =>
    {
      RdProject.Write(ctx, writer, value.Project);
      writer.Write(value.PropertyName);
    };
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((GetProjectPropertyArgs) obj);
    }

    public bool Equals(GetProjectPropertyArgs other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The static object.Equals hands the comparison to RdProject's own equality, so two projects
      // match by whatever rule that type defines.
      return Equals(Project, other.Project) && PropertyName == other.PropertyName;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // The project contributes its own hash code, so equal arguments hash alike only as long as
        // RdProject's Equals and GetHashCode agree.
        hash = hash * 31 + (Project != null ? Project.GetHashCode() : 0);
        hash = hash * 31 + (PropertyName != null ? PropertyName.GetHashCode() : 0);
        return hash;
      }
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("GetProjectPropertyArgs (");
      using (printer.IndentCookie())
      {
        printer.Print("project = "); Project.PrintEx(printer); printer.Println();
        printer.Print("propertyName = "); PropertyName.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
  }
  
  
  /// <summary>
  /// Its fields are stored by the base PackageActionInputData. This class fixes the wire format of
  /// nine fields and defines value equality over all of them.
  /// </summary>
  public sealed class InstallPackageInputData : PackageActionInputData
  {
    
    public InstallPackageInputData([NotNull] string id, [NotNull] string projectName, [NotNull] string version, [NotNull] string source, bool whatIf, bool includePrerelease, bool ignoreDependencies, [CanBeNull] RdFileConflictAction? fileConflictAction, [CanBeNull] RdDependencyBehavior? dependencyVersion) : base(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion)
    {
    }
    
    /// <summary>
    /// Wire order: four strings (id, projectName, version, source), three bools (whatIf,
    /// includePrerelease, ignoreDependencies), then two optional enums. Write uses the same order.
    /// </summary>
    public static CtxReadDelegate<InstallPackageInputData> Read = (ctx, reader) =>
    {
      var id = reader.ReadString();
      var projectName = reader.ReadString();
      var version = reader.ReadString();
      var source = reader.ReadString();
      var whatIf = reader.ReadBool();
      var includePrerelease = reader.ReadBool();
      var ignoreDependencies = reader.ReadBool();
      // The two trailing enums are optional. They go through the nullable-struct serializers
      // below, so a missing value comes back as null rather than as a default enum member.
      var fileConflictAction = ReadRdFileConflictActionNullable(ctx, reader);
      var dependencyVersion = ReadRdDependencyBehaviorNullable(ctx, reader);
      return new InstallPackageInputData(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion);
    };
    
    /// <summary>
    /// This initializer comes after Read in the source, and that is acceptable because Read only
    /// touches it inside the lambda body, which runs after all static initializers have finished.
    /// An initializer that called it directly would see null.
    /// </summary>
    public static CtxReadDelegate<RdFileConflictAction?> ReadRdFileConflictActionNullable = SerializersEx.NullableStruct(Serializers.ReadEnum<RdFileConflictAction>);
    
    public static CtxReadDelegate<RdDependencyBehavior?> ReadRdDependencyBehaviorNullable = SerializersEx.NullableStruct(Serializers.ReadEnum<RdDependencyBehavior>);
    
    public static CtxWriteDelegate<InstallPackageInputData> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Id);
      writer.Write(value.ProjectName);
      writer.Write(value.Version);
      writer.Write(value.Source);
      writer.Write(value.WhatIf);
      writer.Write(value.IncludePrerelease);
      writer.Write(value.IgnoreDependencies);
      WriteRdFileConflictActionNullable(ctx, writer, value.FileConflictAction);
      WriteRdDependencyBehaviorNullable(ctx, writer, value.DependencyVersion);
    };
    
    public static CtxWriteDelegate<RdFileConflictAction?> WriteRdFileConflictActionNullable = SerializersEx.NullableStruct<RdFileConflictAction>(Serializers.WriteEnum<RdFileConflictAction>);
    
    public static CtxWriteDelegate<RdDependencyBehavior?> WriteRdDependencyBehaviorNullable = SerializersEx.NullableStruct<RdDependencyBehavior>(Serializers.WriteEnum<RdDependencyBehavior>);
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((InstallPackageInputData) obj);
    }

    public bool Equals(InstallPackageInputData other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Comparing the nullable enums with `==` is lifted: two nulls are equal, and a null never
      // equals a value.
      return Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && Source == other.Source && WhatIf == other.WhatIf && IncludePrerelease == other.IncludePrerelease && IgnoreDependencies == other.IgnoreDependencies && FileConflictAction == other.FileConflictAction && DependencyVersion == other.DependencyVersion;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + Id.GetHashCode();
        hash = hash * 31 + ProjectName.GetHashCode();
        hash = hash * 31 + Version.GetHashCode();
        hash = hash * 31 + Source.GetHashCode();
        hash = hash * 31 + WhatIf.GetHashCode();
        hash = hash * 31 + IncludePrerelease.GetHashCode();
        hash = hash * 31 + IgnoreDependencies.GetHashCode();
        // A missing enum contributes 0, so that step reduces to hash*31. The same applies to
        // DependencyVersion in the next step.
        hash = hash * 31 + (FileConflictAction.HasValue ? FileConflictAction.Value.GetHashCode() : 0);
        hash = hash * 31 + (DependencyVersion.HasValue ? DependencyVersion.Value.GetHashCode() : 0);
        return hash;
      }
    }
    
    /// <summary>
    /// Overrides the base Print so that the dump uses this type's name and lists all nine fields in
    /// wire order.
    /// </summary>
    public override void Print(PrettyPrinter printer)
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
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
  
  
  /// <summary>
  /// This class is not sealed. It adds an optional project name to the completion prefix that
  /// CompletionArguments holds.
  /// </summary>
  public class InstalledPackageIdCompletionArguments : CompletionArguments
  {
    
    [CanBeNull] public string ProjectName { get; private set; }
    
    /// <summary>
    /// Only the prefix goes to the base. projectName is stored without a null check because null is
    /// a valid value here.
    /// </summary>
    public InstalledPackageIdCompletionArguments([CanBeNull] string projectName, [NotNull] string prefix) : base(prefix)
    {
      ProjectName = projectName;
    }
    
    /// <summary>
    /// This class puts prefix first and projectName second on the wire. Both subclasses put
    /// projectName first, so data must be read with the Read of the same class that wrote it.
    /// </summary>
    public static CtxReadDelegate<InstalledPackageIdCompletionArguments> Read = (ctx, reader) =>
    {
      var prefix = reader.ReadString();
      var projectName = ReadStringNullable(ctx, reader);
      return new InstalledPackageIdCompletionArguments(projectName, prefix);
    };
    
    /// <summary>
    /// Wraps the plain string reader so that a null ProjectName survives the round trip.
    /// WriteStringNullable below is its matching writer.
    /// </summary>
    public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
    
    public static CtxWriteDelegate<InstalledPackageIdCompletionArguments> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Prefix);
      WriteStringNullable(ctx, writer, value.ProjectName);
    };
    
    public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Because of the exact-type check, an instance of this class never equals an _Unknown or
      // version instance, even when ProjectName and Prefix match.
      if (obj.GetType() != this.GetType()) return false;
      return Equals((InstalledPackageIdCompletionArguments) obj);
    }

    public bool Equals(InstalledPackageIdCompletionArguments other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The typed overload does no type check of its own. The static Equals allows either
      // ProjectName to be null, and Prefix is compared with `==`.
      return Equals(ProjectName, other.ProjectName) && Prefix == other.Prefix;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // A null ProjectName hashes as 0. With a ProjectName hash of 3 and a Prefix hash of 4, the
        // result is 3*31+4 = 97.
        hash = hash * 31 + (ProjectName != null ? ProjectName.GetHashCode() : 0);
        hash = hash * 31 + Prefix.GetHashCode();
        return hash;
      }
    }
    
    public override void Print(PrettyPrinter printer)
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
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
  
  
  /// <summary>
  /// Carries the same two fields as its base. Its serializers put projectName first and prefix
  /// second, which is the reverse of the base order.
  /// </summary>
  public sealed class InstalledPackageIdCompletionArguments_Unknown : InstalledPackageIdCompletionArguments
  {
    
    public InstalledPackageIdCompletionArguments_Unknown([CanBeNull] string projectName, [NotNull] string prefix) : base(projectName, prefix)
    {
    }
    
    /// <summary>
    /// `new` hides the base static of the same name, so
    /// `InstalledPackageIdCompletionArguments_Unknown.Read` selects this order, while a call
    /// through the base class name still gets the base order.
    /// </summary>
    public static new CtxReadDelegate<InstalledPackageIdCompletionArguments_Unknown> Read = (ctx, reader) =>
    {
      var projectName = ReadStringNullable(ctx, reader);
      var prefix = reader.ReadString();
      return new InstalledPackageIdCompletionArguments_Unknown(projectName, prefix);
    };
    
    /// <summary>
    /// Hides the base member with an identical serializer, so that calls made from this class
    /// resolve to its own static.
    /// </summary>
    public static new CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
    
    public static new CtxWriteDelegate<InstalledPackageIdCompletionArguments_Unknown> Write = (ctx, writer, value) =>
    {
      WriteStringNullable(ctx, writer, value.ProjectName);
      writer.Write(value.Prefix);
    };
    
    public static new CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((InstalledPackageIdCompletionArguments_Unknown) obj);
    }

    public bool Equals(InstalledPackageIdCompletionArguments_Unknown other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Two instances of this class are equal when ProjectName (null allowed) and Prefix match.
      // Equality with the base class is ruled out by the GetType check above.
      return Equals(ProjectName, other.ProjectName) && Prefix == other.Prefix;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + (ProjectName != null ? ProjectName.GetHashCode() : 0);
        hash = hash * 31 + Prefix.GetHashCode();
        return hash;
      }
    }
    
    public override void Print(PrettyPrinter printer)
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
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
  
  
  /// <summary>
  /// Extends the completion arguments with a required package Id, so that versions can be completed
  /// for one package, optionally within one project.
  /// </summary>
  public sealed class InstalledPackageVersionCompletionArguments : InstalledPackageIdCompletionArguments
  {
    
    [NotNull] public string Id { get; private set; }
    
    /// <summary>
    /// projectName and prefix pass through to the base unchecked, while id must be non-null and is
    /// rejected here before anything is stored.
    /// </summary>
    public InstalledPackageVersionCompletionArguments([NotNull] string id, [CanBeNull] string projectName, [NotNull] string prefix) : base(projectName, prefix)
    {
      if (id == null) throw new System.ArgumentNullException("id");
      Id = id;
    }
    
    /// <summary>
    /// Wire order is projectName, prefix and then id: the inherited fields come first and Id is
    /// appended last. Write matches this order.
    /// </summary>
    public static new CtxReadDelegate<InstalledPackageVersionCompletionArguments> Read = (ctx, reader) =>
    {
      var projectName = ReadStringNullable(ctx, reader);
      var prefix = reader.ReadString();
      var id = reader.ReadString();
      return new InstalledPackageVersionCompletionArguments(id, projectName, prefix);
    };
    
    public static new CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass(Serializers.ReadString);
    
    public static new CtxWriteDelegate<InstalledPackageVersionCompletionArguments> Write = (ctx, writer, value) =>
    {
      WriteStringNullable(ctx, writer, value.ProjectName);
      writer.Write(value.Prefix);
      writer.Write(value.Id);
    };
    
    public static new CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass(Serializers.WriteString);
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != this.GetType()) return false;
      return Equals((InstalledPackageVersionCompletionArguments) obj);
    }

    public bool Equals(InstalledPackageVersionCompletionArguments other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // All three fields must match, with Id compared first and ProjectName compared null-safely.
      return Id == other.Id && Equals(ProjectName, other.ProjectName) && Prefix == other.Prefix;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Three fields feed the hash. With an Id hash of 1, a null ProjectName and a Prefix hash
        // of 2: 1, then 1*31+0 = 31, then 31*31+2 = 963.
        hash = hash * 31 + Id.GetHashCode();
        hash = hash * 31 + (ProjectName != null ? ProjectName.GetHashCode() : 0);
        hash = hash * 31 + Prefix.GetHashCode();
        return hash;
      }
    }
    
    /// <summary>
    /// Prints Id first, ahead of the inherited fields. This is the constructor order, not the wire
    /// order.
    /// </summary>
    public override void Print(PrettyPrinter printer)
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
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
