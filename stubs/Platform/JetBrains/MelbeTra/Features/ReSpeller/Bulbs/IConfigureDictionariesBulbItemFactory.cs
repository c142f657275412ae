// Stand-in for the vendor platform's IConfigureDictionariesBulbItemFactory: makes the item of the typo fixes that opens the
// dictionaries' settings.
using JetBrains.MelbeTra.Feature.Services.Bulbs;

namespace JetBrains.MelbeTra.Features.ReSpeller.Bulbs
{
  public interface IConfigureDictionariesBulbItemFactory
  {
    IReadOnlyBulbAction Create();
  }
}
