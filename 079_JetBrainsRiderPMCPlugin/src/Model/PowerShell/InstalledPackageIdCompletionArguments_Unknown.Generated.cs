/*
 * Serializer for InstalledPackageIdCompletionArguments_Unknown: it writes the nullable ProjectName
 * first and then Prefix, and Read takes them back in that order. This is the reverse of the parent
 * type's field order, so each type's reader must be paired with its own writer.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class InstalledPackageIdCompletionArguments_Unknown
  {
    public new static JetBrains.Rd.CtxReadDelegate<InstalledPackageIdCompletionArguments_Unknown> Read = (ctx, reader) =>
    {
      var projectName = ReadStringNullable(ctx, reader);
      var prefix = reader.ReadString();
      return new InstalledPackageIdCompletionArguments_Unknown(projectName, prefix);
    };
    
    /// <summary>
    /// A separate null-aware string reader; the new modifier hides the parent's field of the same
    /// name.
    /// </summary>
    public new static JetBrains.Rd.CtxReadDelegate<System.String> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.ReadString);
    
    public new static JetBrains.Rd.CtxWriteDelegate<InstalledPackageIdCompletionArguments_Unknown> Write = (ctx, writer, value) =>
    {
      WriteStringNullable(ctx, writer, value.ProjectName);
      writer.Write(value.Prefix);
    };
    
    public new static JetBrains.Rd.CtxWriteDelegate<System.String> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}
#pragma warning restore 1591
