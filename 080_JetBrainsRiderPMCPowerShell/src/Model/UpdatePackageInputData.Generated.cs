/*
 * Model class for an update request that adds the Safe, ToHighestMinor and Reinstall flags to the
 * fields of PackageActionInputData. It supplies value equality, a hash code, pretty printing and
 * the static Read and Write delegates that carry it over the wire. Write sends the base strings
 * and bools, then the two nullable enums, then the three flags, and Read takes them back in
 * exactly that order before calling the constructor, whose parameter order differs. Changing one
 * delegate without the other shifts every later field.
 */
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rider.PMC.PowerShell.Model;
using JetBrains.Serialization;
using JetBrains.Annotations;

// MelbeTra disable RedundantEmptyObjectOrCollectionInitializer
#pragma warning disable 0169
// MelbeTra disable ConvertToAutoPropertyWhenPossible
// MelbeTra disable ConvertToAutoProperty
// MelbeTra disable ConvertIfStatementToConditionalTernaryExpression
// MelbeTra disable ConvertIfToOrExpression
// MelbeTra disable InvertIf
// MelbeTra disable MergeCastWithTypeCheck
// MelbeTra disable MergeConditionalExpression
// MelbeTra disable PartialMethodWithSinglePart
// MelbeTra disable PartialTypeWithSinglePart
// MelbeTra disable RedundantNameQualifier
// MelbeTra disable RedundantOverridenMember
// MelbeTra disable SuggestVarOrType_BuiltInTypes
// MelbeTra disable SuggestVarOrType_Elsewhere
// MelbeTra disable SuggestVarOrType_SimpleTypes
// MelbeTra disable SuggestVarOrType_StringTypes

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  /// <summary>
  /// <p>A data structure containing parameters for updating package(s).</p>
  /// <p>Members:</p>
  /// <ul>
  /// <li>Safe: Safe update will only look for newer versions within the current major and minor version numbers.</li>
  /// <li>ToHighestMinor: Update to highest minor version, staying within the current major. This is the logic the VS UI uses.</li>
  /// <li>Reinstall: Reinstalls the currently installed version of the package.</li>
  /// </ul>
  /// </summary>
  public sealed class UpdatePackageInputData : PackageActionInputData
  {
    /// <summary>
    /// Private setters mean the constructor is the only place in this class that sets the flags.
    /// </summary>
    public bool Safe
    {
      get;
      private set;
    }
    
    public bool ToHighestMinor
    {
      get;
      private set;
    }
    
    public bool Reinstall
    {
      get;
      private set;
    }
    
    
    /// <summary>
    /// The three flags come first here but last on the wire; the remaining arguments go unchanged
    /// to the base constructor.
    /// </summary>
    public UpdatePackageInputData(bool safe, bool toHighestMinor, bool reinstall, [NotNull] System.String id, [NotNull] System.String projectName, [NotNull] System.String version, [NotNull] System.String source, System.Boolean whatIf, System.Boolean includePrerelease, System.Boolean ignoreDependencies, [CanBeNull] RdFileConflictAction? fileConflictAction, [CanBeNull] RdDependencyBehavior? dependencyVersion) : base(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion)
    {
      Safe = safe;
      ToHighestMinor = toHighestMinor;
      Reinstall = reinstall;
    }
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Requires the exact runtime type, so a plain PackageActionInputData with matching fields is
      // never equal.
      if (obj.GetType() != GetType()) return false;
      return Equals((UpdatePackageInputData)obj);
    }
    
    public bool Equals(UpdatePackageInputData other)
    {
      // No == overload is declared, so this is a reference null check.
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // All twelve fields take part. Strings compare ordinally with ==, and the nullable enums
      // compare through Equals, so two nulls are equal and a null never equals a value.
      return Safe == other.Safe && ToHighestMinor == other.ToHighestMinor && Reinstall == other.Reinstall && Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && Source == other.Source && WhatIf == other.WhatIf && IncludePrerelease == other.IncludePrerelease && IgnoreDependencies == other.IgnoreDependencies && Equals(FileConflictAction, other.FileConflictAction) && Equals(DependencyVersion, other.DependencyVersion);
    }
    public override int GetHashCode()
    {
      // unchecked lets the repeated multiply-by-31 wrap on overflow instead of throwing.
      unchecked
      {
        var hash = 0;
        // A bool hashes to 1 for true and 0 for false. So Safe true, ToHighestMinor false and
        // Reinstall true give 1, then 31, then 962 before the strings are mixed in.
        hash = (hash * 31) + Safe.GetHashCode();
        hash = (hash * 31) + ToHighestMinor.GetHashCode();
        hash = (hash * 31) + Reinstall.GetHashCode();
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + ProjectName.GetHashCode();
        hash = (hash * 31) + Version.GetHashCode();
        hash = (hash * 31) + Source.GetHashCode();
        hash = (hash * 31) + WhatIf.GetHashCode();
        hash = (hash * 31) + IncludePrerelease.GetHashCode();
        hash = (hash * 31) + IgnoreDependencies.GetHashCode();
        // A missing enum adds 0, the same as an enum whose hash is 0. That only makes collisions
        // likelier, since Equals still tells the two apart.
        hash = (hash * 31) + (FileConflictAction.HasValue ? FileConflictAction.Value.GetHashCode() : 0);
        hash = (hash * 31) + (DependencyVersion.HasValue ? DependencyVersion.Value.GetHashCode() : 0);
        return hash;
      }
    }
    /// <summary>
    /// Prints one labelled field per line inside an indent block, flags first, which is not the
    /// wire order.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("UpdatePackageInputData (");
      using (printer.IndentCookie())
      {
        printer.Print("safe = "); Safe.PrintEx(printer); printer.Println();
        printer.Print("toHighestMinor = "); ToHighestMinor.PrintEx(printer); printer.Println();
        printer.Print("reinstall = "); Reinstall.PrintEx(printer); printer.Println();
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
      // Reuses Print with a single-line printer, so ToString and Print list the same fields.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// Only the nullable enum readers receive ctx; every other field is read straight from reader.
    /// </summary>
    public static CtxReadDelegate<UpdatePackageInputData> Read = (ctx, reader) =>
    {
      var id = reader.ReadString();
      var projectName = reader.ReadString();
      var version = reader.ReadString();
      var source = reader.ReadString();
      var whatIf = reader.ReadBool();
      var includePrerelease = reader.ReadBool();
      var ignoreDependencies = reader.ReadBool();
      // These helpers are declared below Read, but the lambda reads the static fields only when
      // called, by which time static initialization has set them.
      var fileConflictAction = ReadRdFileConflictActionNullable(ctx, reader);
      var dependencyVersion = ReadRdDependencyBehaviorNullable(ctx, reader);
      var safe = reader.ReadBool();
      var toHighestMinor = reader.ReadBool();
      var reinstall = reader.ReadBool();
      return new UpdatePackageInputData(safe, toHighestMinor, reinstall, id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion);
    };
    
    /// <summary>
    /// Wraps the plain enum reader so that an absent value comes back as null; it must stay paired
    /// with WriteRdFileConflictActionNullable.
    /// </summary>
    public static CtxReadDelegate<RdFileConflictAction?> ReadRdFileConflictActionNullable = SerializersEx.NullableStruct<RdFileConflictAction>(Serializers.ReadEnum<RdFileConflictAction>);
    
    public static CtxReadDelegate<RdDependencyBehavior?> ReadRdDependencyBehaviorNullable = SerializersEx.NullableStruct<RdDependencyBehavior>(Serializers.ReadEnum<RdDependencyBehavior>);
    
    
    
    /// <summary>
    /// No field names are written, only values in sequence, so any reordering here must be mirrored
    /// in Read.
    /// </summary>
    public static CtxWriteDelegate<UpdatePackageInputData> Write = (ctx, writer, value) =>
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
      // The flags go last, after the base fields and enums, which is where Read expects them.
      writer.Write(value.Safe);
      writer.Write(value.ToHighestMinor);
      writer.Write(value.Reinstall);
    };
    
    public static CtxWriteDelegate<RdFileConflictAction?> WriteRdFileConflictActionNullable = SerializersEx.NullableStruct<RdFileConflictAction>(Serializers.WriteEnum<RdFileConflictAction>);
    
    public static CtxWriteDelegate<RdDependencyBehavior?> WriteRdDependencyBehaviorNullable = SerializersEx.NullableStruct<RdDependencyBehavior>(Serializers.WriteEnum<RdDependencyBehavior>);
  }
}
