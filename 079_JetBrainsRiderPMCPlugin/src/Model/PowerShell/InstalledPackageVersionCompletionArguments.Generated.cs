/*
 * Serializer for InstalledPackageVersionCompletionArguments: fields go out as nullable
 * ProjectName, then Prefix, then Id, and Read takes them in that order. Read then reorders them
 * for the constructor, whose parameters are id, projectName, prefix. The argument order at the
 * call therefore differs from the stream order.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class InstalledPackageVersionCompletionArguments
  {
    public new static JetBrains.Rd.CtxReadDelegate<InstalledPackageVersionCompletionArguments> Read = (ctx, reader) =>
    {
      var projectName = ReadStringNullable(ctx, reader);
      var prefix = reader.ReadString();
      var id = reader.ReadString();
      return new InstalledPackageVersionCompletionArguments(id, projectName, prefix);
    };
    
    /// <summary>
    /// Hides the parent's helper of the same name with an equivalent null-aware reader.
    /// </summary>
    public new static JetBrains.Rd.CtxReadDelegate<System.String> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.ReadString);
    
    public new static JetBrains.Rd.CtxWriteDelegate<InstalledPackageVersionCompletionArguments> Write = (ctx, writer, value) =>
    {
      WriteStringNullable(ctx, writer, value.ProjectName);
      writer.Write(value.Prefix);
      writer.Write(value.Id);
    };
    
    public new static JetBrains.Rd.CtxWriteDelegate<System.String> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}
#pragma warning restore 1591
