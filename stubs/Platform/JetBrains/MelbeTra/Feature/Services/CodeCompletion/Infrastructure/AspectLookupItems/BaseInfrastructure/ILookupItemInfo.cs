// Stand-in for the vendor platform's ILookupItemInfo: the information that a completion list item shows and inserts.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.AspectLookupItems.BaseInfrastructure
{
  public interface ILookupItemInfo
  {
  }
}
