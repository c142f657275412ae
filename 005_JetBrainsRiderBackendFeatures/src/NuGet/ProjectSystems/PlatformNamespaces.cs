// Platform namespaces that files of NuGet/ import and whose types the stand-ins hold elsewhere or not
// at all: the namespace beside the component container, which `RiderNuGetMsBuildProjectProvider.cs`
// and `RiderNuGetMsBuildProjectDataCache.cs` import (the stand-in's container is a type of that name:
// declared here, the compiler takes the namespace, warning CS0435), and the platform's NuGet project
// systems, which the operations import (the NuGet project of packages.config, which both they and the
// provider name, stands in the namespace that they share).
namespace JetBrains.Application.Components.ComponentContainer
{
}

namespace JetBrains.ProjectModel.NuGet.ProjectSystems
{
}
