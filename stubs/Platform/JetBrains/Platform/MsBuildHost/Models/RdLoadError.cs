// Stand-in for the vendor platform's RdLoadError of its MSBuild host: an error or warning that
// MSBuild gave loading a project (the target and task that gave it are not kept), its place and its code.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdLoadError
  {
    public RdLoadError(RdMsBuildUserMessage message, string targetName, string taskName, string file, int line, int column, string code)
    {
      Message = message;
      File = file;
      Line = line;
      Column = column;
      Code = code;
    }

    public RdMsBuildUserMessage Message { get; }
    public string File { get; }
    public int Line { get; }
    public int Column { get; }
    public string Code { get; }

    /// <summary>As MSBuild writes it: "file(line,column): code: message".</summary>
    public override string ToString() => $"{File}({Line},{Column}): {Code}: {Message.Message}";
  }
}
