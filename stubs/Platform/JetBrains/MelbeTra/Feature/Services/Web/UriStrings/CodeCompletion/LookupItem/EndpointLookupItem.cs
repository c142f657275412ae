// Stand-in for the vendor platform's completion item of a URL: its parts' text, with its icon.
using System.Linq;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems.Impl;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.Web.UriStrings.CodeCompletion.LookupItem
{
  public class EndpointLookupItem : TextLookupItemBase
  {
    public EndpointLookupItem(EndpointLookupItemInfo info)
    {
      Info = info;
      Text = string.Concat(info.Parts.Select(part => part.UnescapedValue));
    }

    public EndpointLookupItemInfo Info { get; }
    public override IconId Image => Info.Icon;
  }
}
