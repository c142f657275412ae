/*
 * Input for a package sync action, carrying the nine fields of its PackageActionInputData base and
 * adding no state of its own. The constructor forwards every argument to the base unchanged. Read
 * and Write define the wire order: id, project name, version and source as strings, then the
 * whatIf, includePrerelease and ignoreDependencies flags, then the optional file-conflict action
 * and dependency behavior as nullable enums. Equals and GetHashCode cover all nine fields and
 * require the exact runtime type. Because of that, a sync input never equals an instance of
 * another PackageActionInputData subtype, even when every value matches.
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
  public sealed class SyncPackageInputData : PackageActionInputData
  {
    /// <summary>
    /// There are no checks here; every argument goes to the base constructor as received.
    /// </summary>
    public SyncPackageInputData ([NotNull] string id, [NotNull] string projectName, [NotNull] string version, [NotNull] string source, bool whatIf, bool includePrerelease, bool ignoreDependencies, [CanBeNull] RdFileConflictAction? fileConflictAction, [CanBeNull] RdDependencyBehavior? dependencyVersion) : base(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion)
    {
    }
    
    /// <summary>
    /// Nullable-struct wrappers around the enum serializers, so each optional enum field can travel
    /// either as absent or as a present value.
    /// </summary>
    public new static CtxReadDelegate<RdFileConflictAction?> ReadRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdFileConflictAction>(JetBrains.Rd.Impl.Serializers.ReadEnum<RdFileConflictAction>);
    public new static CtxWriteDelegate<RdFileConflictAction?> WriteRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdFileConflictAction>(JetBrains.Rd.Impl.Serializers.WriteEnum<RdFileConflictAction>);
    public new static CtxReadDelegate<RdDependencyBehavior?> ReadRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdDependencyBehavior>(JetBrains.Rd.Impl.Serializers.ReadEnum<RdDependencyBehavior>);
    public new static CtxWriteDelegate<RdDependencyBehavior?> WriteRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdDependencyBehavior>(JetBrains.Rd.Impl.Serializers.WriteEnum<RdDependencyBehavior>);
    
    /// <summary>
    /// Must read the fields in exactly the order Write emits them. Swapping two fields of the same
    /// type, such as version and source, would not fail; it would silently exchange their values.
    /// </summary>
    public new static CtxReadDelegate<SyncPackageInputData> Read = (ctx, reader) =>
    {
      var id = reader.ReadString();
      var projectName = reader.ReadString();
      var version = reader.ReadString();
      var source = reader.ReadString();
      var whatIf = reader.ReadBool();
      var includePrerelease = reader.ReadBool();
      var ignoreDependencies = reader.ReadBool();
      var fileConflictAction = ReadRdFileConflictActionNullable(ctx, reader);
      var dependencyVersion = ReadRdDependencyBehaviorNullable(ctx, reader);
      var res =new SyncPackageInputData(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion);
      return res;
    };
    
    public new static CtxWriteDelegate<SyncPackageInputData> Write = (ctx, writer, value) =>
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
    
    //equals trait
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((SyncPackageInputData) obj);
    }
    
    public bool Equals(SyncPackageInputData other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Static Equals on the boxed nullable enums treats two missing values as equal and a missing
      // value as unequal to any set one.
      return Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && Source == other.Source && WhatIf == other.WhatIf && IncludePrerelease == other.IncludePrerelease && IgnoreDependencies == other.IgnoreDependencies && Equals(FileConflictAction, other.FileConflictAction) && Equals(DependencyVersion, other.DependencyVersion);
    }
    
    //hash code trait
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = (hash * 31) + Id.GetHashCode();
        hash = (hash * 31) + ProjectName.GetHashCode();
        hash = (hash * 31) + Version.GetHashCode();
        hash = (hash * 31) + Source.GetHashCode();
        // A bool hashes to 1 when true and 0 when false, so each flag moves the running hash by at
        // most one before the next multiply by 31.
        hash = (hash * 31) + WhatIf.GetHashCode();
        hash = (hash * 31) + IncludePrerelease.GetHashCode();
        hash = (hash * 31) + IgnoreDependencies.GetHashCode();
        // A missing enum contributes 0, the same as an enum whose integer value is 0. Equals still
        // tells these apart, so such instances only share a hash.
        hash = (hash * 31) + (FileConflictAction.HasValue ? (int) FileConflictAction.Value : 0);
        hash = (hash * 31) + (DependencyVersion.HasValue ? (int) DependencyVersion.Value : 0);
        return hash;
      }
    }
    
    //additionalMembers
    public override void Print(PrettyPrinter printer)
    {
      // Prints all nine fields in the same order as the wire format, each on its own indented
      // line.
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
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
