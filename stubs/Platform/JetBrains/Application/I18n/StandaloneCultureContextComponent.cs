// Stand-in for the vendor platform's culture context of a process that runs without the IDE's
// component container.
using JetBrains.Lifetimes;

namespace JetBrains.Application.I18n
{
  public class StandaloneCultureContextComponent : CultureContextComponent
  {
    public static void Ensure(Lifetime lifetime)
    {
      if (Instance.Value != null) return;
      var component = new StandaloneCultureContextComponent();
      lifetime.Bracket(() => Instance.Value = component, () => Instance.Value = null);
    }
  }
}
