// Stand-in for the vendor platform's IAutoNamingDetection: the code model's detection of the naming
// rules that a solution's code follows, which signals when it has found rules to tell the user of.
using JetBrains.Collections.Viewable;

namespace JetBrains.MelbeTra.Feature.Services.Naming.AutoNaming
{
  public interface IAutoNamingDetection
  {
    ISignal<AutoNamingResult> OnShowNotification { get; }

    /// <summary>Tells no more of the rules found.</summary>
    void DisableNotification();
  }
}
