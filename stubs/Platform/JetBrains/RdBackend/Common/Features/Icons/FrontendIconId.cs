// Stand-in for the vendor platform's FrontendIconId: an icon of the IDE, by its path.
using JetBrains.UI.Icons;

namespace JetBrains.RdBackend.Common.Features.Icons
{
  public sealed class FrontendIconId : IconId
  {
    public FrontendIconId(string path) { Path = path; }
    public string Path { get; }
  }
}
