/*
 * Carries the arguments of a package update: the shared package-action fields from
 * PackageActionInputData plus three update-specific flags (Safe, ToHighestMinor, Reinstall).
 * Equality and hashing cover all twelve fields. Print and ToString render them by name. Read and
 * Write define the wire format, which puts the nine base fields first and the three own flags
 * last, even though the constructor takes the own flags first. Any field added here must appear at
 * the same position in both delegates.
 */
#nullable enable
using System;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;


namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell {
  public sealed class UpdatePackageInputData : PackageActionInputData
  {
    /// <summary>
    /// The three flags are stored here. Every other argument passes unchanged to the base
    /// constructor in its declared order.
    /// </summary>
    public UpdatePackageInputData(bool safe, bool toHighestMinor, bool reinstall, [NotNull] String id, [NotNull] String projectName, [NotNull] String version, [NotNull] String source, Boolean whatIf, Boolean includePrerelease, Boolean ignoreDependencies, [CanBeNull] RdFileConflictAction? fileConflictAction, [CanBeNull] RdDependencyBehavior? dependencyVersion) : base(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion)
    {
      Safe = safe;
      ToHighestMinor = toHighestMinor;
      Reinstall = reinstall;
    }

    public Boolean Safe { get; private set; }

    public Boolean ToHighestMinor { get; private set; }

    public Boolean Reinstall { get; private set; }

    public override bool Equals(object? obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Exact type match, so an instance of another PackageActionInputData subtype never equals
      // this one even with identical shared fields.
      if (obj.GetType() != GetType()) return false;
      return Equals((UpdatePackageInputData) obj);
    }

    public bool Equals(UpdatePackageInputData? other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Strings compare by value with ==. The nullable enums go through static Equals, so two
      // nulls count as equal and null never equals a set value.
      return Safe == other.Safe && ToHighestMinor == other.ToHighestMinor && Reinstall == other.Reinstall && Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && Source == other.Source && WhatIf == other.WhatIf && IncludePrerelease == other.IncludePrerelease && IgnoreDependencies == other.IgnoreDependencies && Equals(FileConflictAction, other.FileConflictAction) && Equals(DependencyVersion, other.DependencyVersion);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        // Folds each field in with hash*31 + h, wrapping on overflow. With Safe=true,
        // ToHighestMinor=false, Reinstall=false (bool hashes 1 and 0), the first three steps give
        // 1, 31, 961.
        var hash = 0;
        hash = unchecked(hash * 31 + Safe.GetHashCode());
        hash = unchecked(hash * 31 + ToHighestMinor.GetHashCode());
        hash = unchecked(hash * 31 + Reinstall.GetHashCode());
        hash = unchecked(hash * 31 + Id.GetHashCode());
        hash = unchecked(hash * 31 + ProjectName.GetHashCode());
        hash = unchecked(hash * 31 + Version.GetHashCode());
        hash = unchecked(hash * 31 + Source.GetHashCode());
        hash = unchecked(hash * 31 + WhatIf.GetHashCode());
        hash = unchecked(hash * 31 + IncludePrerelease.GetHashCode());
        hash = unchecked(hash * 31 + IgnoreDependencies.GetHashCode());
        // An absent enum contributes 0, which keeps hashing consistent with Equals treating two
        // nulls as equal.
        hash = unchecked(hash * 31 + (FileConflictAction == null ? 0 : FileConflictAction.GetHashCode()));
        hash = unchecked(hash * 31 + (DependencyVersion == null ? 0 : DependencyVersion.GetHashCode()));
        return hash;
      }
    }

    public override void Print(PrettyPrinter printer)
    {
      // Fields print in constructor order, not in wire order.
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
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    /// <summary>
    /// Reads in strict wire order: four strings, three base flags, two nullable enums, then the
    /// three update flags. The values are then reordered into the constructor's argument order.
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
      // These helpers are static fields declared further down. The lambda looks them up only when
      // it runs, after static initialization, so their textual position does not matter.
      var fileConflictAction = ReadRdFileConflictActionNullable(ctx, reader);
      var dependencyVersion = ReadRdDependencyBehaviorNullable(ctx, reader);
      var safe = reader.ReadBool();
      var toHighestMinor = reader.ReadBool();
      var reinstall = reader.ReadBool();
      return new UpdatePackageInputData(safe, toHighestMinor, reinstall, id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion);
    };

    /// <summary>
    /// Wraps the plain enum reader so a missing value reads back as null.
    /// </summary>
    public static CtxReadDelegate<RdFileConflictAction?> ReadRdFileConflictActionNullable = SerializersEx.NullableStruct<RdFileConflictAction>(Serializers.ReadEnum<RdFileConflictAction>);

    public static CtxReadDelegate<RdDependencyBehavior?> ReadRdDependencyBehaviorNullable = SerializersEx.NullableStruct<RdDependencyBehavior>(Serializers.ReadEnum<RdDependencyBehavior>);

    public static CtxWriteDelegate<UpdatePackageInputData> Write = (ctx, writer, value) =>
    {
      // Must mirror Read field for field. Swapping any two writes would shift every later value on
      // the receiving side.
      writer.Write(value.Id);
      writer.Write(value.ProjectName);
      writer.Write(value.Version);
      writer.Write(value.Source);
      writer.Write(value.WhatIf);
      writer.Write(value.IncludePrerelease);
      writer.Write(value.IgnoreDependencies);
      // Nullable enums go through the wrappers so a null FileConflictAction or DependencyVersion
      // is encoded rather than rejected.
      WriteRdFileConflictActionNullable(ctx, writer, value.FileConflictAction);
      WriteRdDependencyBehaviorNullable(ctx, writer, value.DependencyVersion);
      // The update-specific flags go last, after all base fields, matching the order Read expects.
      writer.Write(value.Safe);
      writer.Write(value.ToHighestMinor);
      writer.Write(value.Reinstall);
    };

    public static CtxWriteDelegate<RdFileConflictAction?> WriteRdFileConflictActionNullable = SerializersEx.NullableStruct<RdFileConflictAction>(Serializers.WriteEnum);

    public static CtxWriteDelegate<RdDependencyBehavior?> WriteRdDependencyBehaviorNullable = SerializersEx.NullableStruct<RdDependencyBehavior>(Serializers.WriteEnum);
  }
}
