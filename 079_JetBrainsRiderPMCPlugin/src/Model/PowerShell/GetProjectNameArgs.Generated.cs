/*
 * Pairs the wire reader and writer for GetProjectNameArgs: Write emits Name then FullName as
 * strings, and Read takes them back in that same order to rebuild the object.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed partial class GetProjectNameArgs
  {
    public static JetBrains.Rd.CtxReadDelegate<GetProjectNameArgs> Read = (ctx, reader) =>
    {
      var name = reader.ReadString();
      var fullName = reader.ReadString();
      return new GetProjectNameArgs(name, fullName);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<GetProjectNameArgs> Write = (ctx, writer, value) =>
    {
      writer.Write(value.Name);
      writer.Write(value.FullName);
    };
  }
}
#pragma warning restore 1591
