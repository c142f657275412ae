/*
 * Serializes GetProjectPropertyArgs by handing Project to RdProject's own Write and then writing
 * PropertyName as a string. Read must take them in that order, so it reads the project first
 * through RdProject.Read.
 */
#pragma warning disable 1591

// MelbeTra disable InconsistentNaming
// MelbeTra disable RedundantNameQualifier
namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class GetProjectPropertyArgs
  {
    public static JetBrains.Rd.CtxReadDelegate<GetProjectPropertyArgs> Read = (ctx, reader) =>
    {
      var project = RdProject.Read(ctx, reader);
      var propertyName = reader.ReadString();
      return new GetProjectPropertyArgs(project, propertyName);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<GetProjectPropertyArgs> Write = (ctx, writer, value) =>
    {
      RdProject.Write(ctx, writer, value.Project);
      writer.Write(value.PropertyName);
    };
  }
}
#pragma warning restore 1591
