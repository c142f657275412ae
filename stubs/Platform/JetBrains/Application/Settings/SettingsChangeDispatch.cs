// Stand-in for the vendor platform's SettingsChangeDispatch: hands changes of the settings to their
// listeners; this host's store calls them as it changes, so nothing is ever pending.
using System.Threading.Tasks;
using JetBrains.Application.Parts;

namespace JetBrains.Application.Settings
{
  [ShellComponent]
  public class SettingsChangeDispatch
  {
    /// <summary>Completes when the changes made so far have been handed to their listeners.</summary>
    public Task CurrentActivity => Task.CompletedTask;
  }
}
