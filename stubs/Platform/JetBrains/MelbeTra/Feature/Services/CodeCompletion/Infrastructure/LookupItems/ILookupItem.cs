// Stand-in for the vendor platform's ILookupItem: an item of a completion list.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems
{
  public interface ILookupItem
  {
  }
}
