// Stand-in for the vendor platform's INamingPageBase: an options page of naming rules.
using System.Collections.Generic;
using JetBrains.Application.UI.Options;

namespace JetBrains.MelbeTra.Feature.Services.Naming.UI
{
  public interface INamingPageBase : IOptionsPage
  {
    IEnumerable<NamingRuleItem> Items { get; }
  }
}
