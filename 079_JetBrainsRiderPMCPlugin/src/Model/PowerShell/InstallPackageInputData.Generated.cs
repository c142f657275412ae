/*
 * Defines how InstallPackageInputData travels over the wire: nine fields in a fixed order, made up
 * of four strings, three booleans and two optional enums. Write and Read must list the fields in
 * the same sequence. Swapping any two would make the reader assign bytes to the wrong field. The
 * nullable enum helpers wrap the plain enum serializers, so an absent conflict action or
 * dependency behavior comes back as null after the round trip.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class InstallPackageInputData
  {
    /// <summary>
    /// The new modifier hides any inherited static Read, so code that names this type gets the
    /// nine-field layout.
    /// </summary>
    public new static JetBrains.Rd.CtxReadDelegate<InstallPackageInputData> Read = (ctx, reader) =>
    {
      var id = reader.ReadString();
      var projectName = reader.ReadString();
      var version = reader.ReadString();
      var source = reader.ReadString();
      var whatIf = reader.ReadBool();
      var includePrerelease = reader.ReadBool();
      var ignoreDependencies = reader.ReadBool();
      // Either value may be null. Read uses these helpers only when it is invoked, so it does not
      // matter that they are declared after it.
      var fileConflictAction = ReadRdFileConflictActionNullable(ctx, reader);
      var dependencyVersion = ReadRdDependencyBehaviorNullable(ctx, reader);
      return new InstallPackageInputData(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion);
    };
    
    /// <summary>
    /// Created once and reused by every Read; the writers below follow the same wrapping pattern.
    /// </summary>
    public new static JetBrains.Rd.CtxReadDelegate<System.Nullable<RdFileConflictAction>> ReadRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdFileConflictAction>(JetBrains.Rd.Impl.Serializers.ReadEnum<RdFileConflictAction>);
    
    public new static JetBrains.Rd.CtxReadDelegate<System.Nullable<RdDependencyBehavior>> ReadRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdDependencyBehavior>(JetBrains.Rd.Impl.Serializers.ReadEnum<RdDependencyBehavior>);
    
    public new static JetBrains.Rd.CtxWriteDelegate<InstallPackageInputData> Write = (ctx, writer, value) =>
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
    
    public new static JetBrains.Rd.CtxWriteDelegate<System.Nullable<RdFileConflictAction>> WriteRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdFileConflictAction>(JetBrains.Rd.Impl.Serializers.WriteEnum<RdFileConflictAction>);
    
    public new static JetBrains.Rd.CtxWriteDelegate<System.Nullable<RdDependencyBehavior>> WriteRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdDependencyBehavior>(JetBrains.Rd.Impl.Serializers.WriteEnum<RdDependencyBehavior>);
  }
}
#pragma warning restore 1591
