/*
 * Yields the "Azure Service Fabric" technology label for projects that carry the Service Fabric
 * project flavour, and nothing for any other project.
 */
using System.Collections.Generic;
using JetBrains.IDE;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Flavours;
using UsageStatistics = JetBrains.IDE.UsageStatistics;

namespace JetBrains.Rider.Backend.Features.ProjectModel.ServiceFabric
{
    //projectType identifier fot capability "Azure Service Fabric"  
    public class ServiceFabricProjectTechnologyProviderBase
    {
        /// <summary>
        /// This is a lazy iterator, so the flavour check runs on each enumeration, not when the
        /// method is called.
        /// </summary>
        protected IEnumerable<string> GetProjectTechnologyInternal(IProject project)
        {
            if (project.HasFlavour<ServiceFabricProjectFlavor>())
            {
                yield return "Azure Service Fabric";
            }
        }
    }
}
