// Stand-in for the vendor platform's ISimpleOccurrenceBrowserDescriptor: a browser's results with the
// data put on them and the lifetime they live in.
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Feature.Services.Occurrences
{
  public interface ISimpleOccurrenceBrowserDescriptor : IOccurrenceBrowserDescriptor
  {
    IUserDataHolder UserDataHolder { get; }
    LifetimeDefinition LifetimeDefinition { get; }
  }
}
