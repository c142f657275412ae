// Stand-in for the vendor platform's LookupItemUtil: helpers of completion items.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems
{
  public static class LookupItemUtil
  {
    /// <summary>The text that the item shows in the list.</summary>
    public static string GetText(ILookupItem item) => item?.DisplayName.Text;
  }
}
