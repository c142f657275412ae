/*
 * Declares the six zones this namespace's components depend on, from Rider features and the
 * project model to DPA monitoring, through IRequire interfaces on an empty marker class.
 */
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Common.Ide.Core.SolutionComponents;
using DPA.Monitoring;
using JetBrains.Rider.Backend.Env;
using JetBrains.Rider.Backend.Product;
using JetBrains.ProjectModel;
using DPA.Core;
using DPA.Core.Debugger.Launchers;

namespace JetBrains.DPA.Ide.Rider
{
	
	[ZoneMarker]
	public class ZoneMarker :
		IRequire<IRiderFeatureZone>,
		IRequire<IProjectModelZone>,
		IRequire<IDpaZone>,
		IRequire<IDotCommonIdeZone>,
		IRequire<IRiderProductEnvironmentZone>,
		IRequire<IDpaMonitoringZone>
	{
	}
}
