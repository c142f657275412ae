/*
 * Input for a package sync action. It carries the same nine fields as PackageActionInputData and
 * passes all of them to that base type. Read and Write encode four strings, three flags, and two
 * optional enums, in constructor order. The enums use nullable-struct wrappers so an absent option
 * survives the round trip. Equals, GetHashCode and Print cover all nine fields, and Equals
 * additionally requires the exact runtime type.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  public sealed class SyncPackageInputData : PackageActionInputData
  {
    //constructor
    public SyncPackageInputData([JetBrains.Annotations.NotNull]string id, [JetBrains.Annotations.NotNull]string projectName, [JetBrains.Annotations.NotNull]string version, [JetBrains.Annotations.NotNull]string source, bool whatIf, bool includePrerelease, bool ignoreDependencies, [JetBrains.Annotations.CanBeNull]RdFileConflictAction? fileConflictAction, [JetBrains.Annotations.CanBeNull]RdDependencyBehavior? dependencyVersion) : base(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion)
    {
    }
    
    //reader
    public static JetBrains.Rd.CtxReadDelegate<SyncPackageInputData> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // The read order is id, projectName, version, source, whatIf, includePrerelease,
      // ignoreDependencies, fileConflictAction, dependencyVersion. It must match Write exactly,
      // because the fields carry no names on the wire.
      var id = reader.ReadString();
      var projectName = reader.ReadString();
      var version = reader.ReadString();
      var source = reader.ReadString();
      var whatIf = reader.ReadBool();
      var includePrerelease = reader.ReadBool();
      var ignoreDependencies = reader.ReadBool();
      // The optional enums are read through nullable wrappers, so an absent value comes back as
      // null rather than as a default enum member.
      var fileConflictAction = ReadRdFileConflictActionNullable(ctx, reader);
      var dependencyVersion = ReadRdDependencyBehaviorNullable(ctx, reader);
      return new SyncPackageInputData(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion);
    };
    /// <summary>
    /// Adds a presence marker around the plain enum reader, which lets a null RdFileConflictAction
    /// be represented. It is paired with WriteRdFileConflictActionNullable.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdFileConflictAction?> ReadRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct(new JetBrains.Rd.CtxReadDelegate<RdFileConflictAction>(JetBrains.Rd.Impl.Serializers.ReadEnum<RdFileConflictAction>));
    
    /// <summary>
    /// The same wrapping for RdDependencyBehavior, paired with WriteRdDependencyBehaviorNullable.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdDependencyBehavior?> ReadRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct(new JetBrains.Rd.CtxReadDelegate<RdDependencyBehavior>(JetBrains.Rd.Impl.Serializers.ReadEnum<RdDependencyBehavior>));
    
    //writer
    public static JetBrains.Rd.CtxWriteDelegate<SyncPackageInputData> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, SyncPackageInputData value) =>
    {
      // Same field order as Read, with the two optional enums written last.
      writer.Write(value.Id);
      writer.Write(value.ProjectName);
      writer.Write(value.Version);
      writer.Write(value.Source);
      writer.Write(value.WhatIf);
      writer.Write(value.IncludePrerelease);
      writer.Write(value.IgnoreDependencies);
      // The nullable writers emit the presence marker before any enum value, which is what the
      // paired readers expect.
      WriteRdFileConflictActionNullable(ctx, writer, value.FileConflictAction);
      WriteRdDependencyBehaviorNullable(ctx, writer, value.DependencyVersion);
    };
    /// <summary>
    /// Wraps WriteEnum so a null RdFileConflictAction can be written.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdFileConflictAction?> WriteRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct(new JetBrains.Rd.CtxWriteDelegate<RdFileConflictAction>(JetBrains.Rd.Impl.Serializers.WriteEnum<RdFileConflictAction>));
    
    /// <summary>
    /// Wraps WriteEnum so a null RdDependencyBehavior can be written.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdDependencyBehavior?> WriteRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct(new JetBrains.Rd.CtxWriteDelegate<RdDependencyBehavior>(JetBrains.Rd.Impl.Serializers.WriteEnum<RdDependencyBehavior>));
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact runtime type, so an instance of another PackageActionInputData subclass
      // with identical fields is never equal.
      if (obj.GetType() != GetType()) return false;
      return Equals((SyncPackageInputData) obj);
    }
    public bool Equals(SyncPackageInputData other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // The strings are compared by value. The nullable enums go through object.Equals, so null
      // equals null but not any value.
      return Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && Source == other.Source && WhatIf == other.WhatIf && IncludePrerelease == other.IncludePrerelease && IgnoreDependencies == other.IgnoreDependencies && object.Equals(FileConflictAction, other.FileConflictAction) && object.Equals(DependencyVersion, other.DependencyVersion);
    }
    
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Each field is folded in as hash = hash*31 + h(field), in declaration order. As a result,
        // swapping two string values between fields usually changes the result.
        hash = hash * 31 + Id.GetHashCode();
        hash = hash * 31 + ProjectName.GetHashCode();
        hash = hash * 31 + Version.GetHashCode();
        hash = hash * 31 + Source.GetHashCode();
        hash = hash * 31 + WhatIf.GetHashCode();
        hash = hash * 31 + IncludePrerelease.GetHashCode();
        hash = hash * 31 + IgnoreDependencies.GetHashCode();
        // A missing enum contributes 0, the same as an enum member whose numeric value is 0. Such
        // values can share a hash, but Equals still tells them apart.
        hash = hash * 31 + (FileConflictAction.HasValue ? (int) FileConflictAction.Value : 0);
        hash = hash * 31 + (DependencyVersion.HasValue ? (int) DependencyVersion.Value : 0);
        return hash;
      }
    }
    
    //IPrintable
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      // Prints every field on its own indented line; the nullable enums are printed even when they
      // are null.
      printer.Println("SyncPackageInputData (");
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
    
    
    //toString
    public override string ToString()
    {
      // Collapses the same multi-line rendering onto a single line for logs or debugging.
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
 
#pragma warning restore
