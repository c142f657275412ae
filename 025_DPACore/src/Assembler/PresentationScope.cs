using BeatyBit.Armature.Core;
using JetBrains.Lifetimes;

namespace DPA.Core.Assembler
{
  /// <summary>The scope of what shows the issues of a solution scope in the IDE.</summary>
  public class PresentationScope : StandardScope
  {
    public PresentationScope(Lifetime lifetime, IDpaScopeConfigurator configurator, params Builder[] parentBuilders)
      : base(lifetime, parentBuilders)
    {
      configurator.SetupPresentationScope(this, lifetime);
    }
  }
}
