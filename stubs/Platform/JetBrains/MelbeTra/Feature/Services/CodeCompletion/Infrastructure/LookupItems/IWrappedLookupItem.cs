// Stand-in for the vendor platform's IWrappedLookupItem: a completion item around another one.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Infrastructure.LookupItems
{
  public interface IWrappedLookupItem : ILookupItem
  {
    ILookupItem Item { get; }
  }
}
