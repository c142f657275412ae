// Stand-in for the vendor platform's IDescriptionProvidingLookupItem: a completion item with a description.
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems
{
  public interface IDescriptionProvidingLookupItem
  {
    RichTextBlock GetDescription();
  }
}
