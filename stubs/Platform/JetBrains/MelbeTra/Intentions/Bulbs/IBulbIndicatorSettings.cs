// Stand-in for the vendor platform's IBulbIndicatorSettings: how the bulb is shown in the editor (the IDE draws it).
using JetBrains.Application;

namespace JetBrains.MelbeTra.Intentions.Bulbs
{
  public interface IBulbIndicatorSettings
  {
  }

  [ShellComponent]
  public class BulbIndicatorSettings : IBulbIndicatorSettings
  {
  }
}
