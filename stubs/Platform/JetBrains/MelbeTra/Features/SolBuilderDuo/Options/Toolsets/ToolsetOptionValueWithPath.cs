// Stand-in for the vendor platform's ToolsetOptionValueWithPath: a toolset offered by the path of
// its executable; two with one path are one toolset.
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets
{
  public class ToolsetOptionValueWithPath : ToolsetOptionValue
  {
    private ToolsetOptionValueWithPath(RichText presentation, FileSystemPath path, string toolTip) : base(presentation)
    {
      Path = path ?? FileSystemPath.Empty;
      ToolTip = toolTip;
    }

    public FileSystemPath Path { get; }
    public string ToolTip { get; }

    public static ToolsetOptionValueWithPath Create(RichText presentation, FileSystemPath path, string toolTip = null) => new(presentation, path, toolTip);

    public override bool Equals(object obj) => obj is ToolsetOptionValueWithPath other && other.Path == Path;
    public override int GetHashCode() => Path.GetHashCode();
  }
}
