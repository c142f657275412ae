// Stand-in for the vendor platform's owner of the compiled icons' images. The compiled images are
// not in the host: it has none.
using JetBrains.UI.Icons;
using JetBrains.Util;

namespace JetBrains.Application.Icons.CompiledIconsCs
{
  [ShellComponent]
  public class CompiledIconCsIdOwner : IIconIdOwner2
  {
    public string TryGetImage2(IconId iconId, IconTheme theme, object context, OnError onError) => null;
  }
}
