/*
 * Contract for starting Unity with coverage: Start takes a non-null request and returns a task of
 * bool, and IsBusy exposes the busy state.
 */
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin.Controllers;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.UnityPlugin
{
  public interface IUnityWithCoverageStarter
  {
    IProperty<bool> IsBusy { get; }
    Task<bool> Start([NotNull] StartUnityRequest request);
  }
}
