// Stand-in for the vendor platform's IAspectLookupItem: a completion item made of aspects around its information.
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.BaseInfrastructure
{
  public interface IAspectLookupItem<out TInfo> : ILookupItem
  {
    TInfo Info { get; }
  }
}
