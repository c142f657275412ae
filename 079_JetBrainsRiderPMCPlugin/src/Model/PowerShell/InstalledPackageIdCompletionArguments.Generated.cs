/*
 * Wire format for InstalledPackageIdCompletionArguments: Write emits the non-null Prefix first and
 * then ProjectName through a null-aware string writer. Read takes them back in that order and
 * passes them to the constructor, which takes projectName first.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public partial class InstalledPackageIdCompletionArguments
  {
    public static JetBrains.Rd.CtxReadDelegate<InstalledPackageIdCompletionArguments> Read = (ctx, reader) =>
    {
      var prefix = reader.ReadString();
      var projectName = ReadStringNullable(ctx, reader);
      return new InstalledPackageIdCompletionArguments(projectName, prefix);
    };
    
    /// <summary>
    /// Wraps the plain string reader so that a null project name is read back as null.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.String> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.ReadString);
    
    public static JetBrains.Rd.CtxWriteDelegate<InstalledPackageIdCompletionArguments> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Prefix);
      WriteStringNullable(ctx, writer, value.ProjectName);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<System.String> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}
#pragma warning restore 1591
