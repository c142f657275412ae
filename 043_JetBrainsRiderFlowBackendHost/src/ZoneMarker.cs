/*
 * Components in this namespace are enabled only when both required zones are active.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.RiderFlow.Env;
using JetBrains.RiderFlow.Product;

// MelbeTra disable once CheckNamespace
namespace JetBrains.RiderFlow.BackendHost
{
    [ZoneMarker]
    public class ZoneMarker :
        IRequire<IRiderFlowFeatureZone>,
        IRequire<IRiderFlowProductEnvironmentZone>
    {
       
    }
}
