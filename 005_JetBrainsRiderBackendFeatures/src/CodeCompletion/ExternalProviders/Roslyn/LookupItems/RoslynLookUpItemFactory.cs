/*
 * Static factory that builds the completion item from text, ranges, icon and an optional suffix,
 * and returns it through the general lookup item interface; a null suffix is passed on.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure;
using JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.CodeCompletion.ExternalProviders.Roslyn.LookupItems {
  public static class RoslynLookUpItemFactory {
    public static ILookupItem CreatRoslynLookUpItem(string text, TextLookupRanges ranges, IconId iconId, [CanBeNull]string suffix=null)
    {
      return new RoslynLookUpItem(text, ranges, iconId, suffix);
    }
  }
}
