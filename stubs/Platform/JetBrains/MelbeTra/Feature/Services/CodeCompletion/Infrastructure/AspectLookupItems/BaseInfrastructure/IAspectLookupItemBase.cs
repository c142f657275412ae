// Stand-in for the vendor platform's IAspectLookupItemBase: a completion item made of aspects, its matcher among them.
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.BaseInfrastructure
{
  public interface IAspectLookupItemBase : ILookupItem
  {
    ILookupItemMatcher Matcher { get; }
  }
}
