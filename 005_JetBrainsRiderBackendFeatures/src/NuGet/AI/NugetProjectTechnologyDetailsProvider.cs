/*
 * Tags a project with the "ML.NET" technology only when it has a package reference to
 * Microsoft.ML.
 */
using System.Collections.Generic;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Assemblies.Interfaces;
using JetBrains.MelbeTra.Feature.Services.ChatContexts.Common;

namespace JetBrains.Rider.Backend.Features.NuGet.AI;

[SolutionComponent(InstantiationEx.LegacyDefault)]
public class NugetProjectTechnologyDetailsProvider : IProjectTechnologyDetailsProvider
{
    public IEnumerable<TechnologyDetails> GetProjectTechnologyDetails(IProject project)
    {
        // A null result means there is no such reference, and then the sequence stays empty.
        var package = project.GetPackagesReference(new NugetId("Microsoft.ML"));
        if (package != null)
        {
            yield return new TechnologyDetails( "ML.NET" );
        }
    }
}
