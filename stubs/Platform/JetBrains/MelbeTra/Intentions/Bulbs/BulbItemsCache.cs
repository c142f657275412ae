// Stand-in for the vendor platform's BulbItemsCache: what the providers of the bulb menu keep between two
// collections at one caret (a host's; the providers here keep nothing).
namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  public class BulbItemsCache
  {
  }
}
