/*
 * Adjusts the default MSBuild load strategy for SQL projects only. The
 * ResolveDacpacPackageReferences target is appended to the target list, and properties are left
 * unchanged.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.ProjectModel.ProjectsHost.Impl;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Strategies;

namespace Rider.Sqlproj.Host;

[SolutionInstanceComponent(Instantiation.DemandAnyThreadSafe)]
public class ResolveDacpacsModificator : MsBuildDefaultLoadStrategy.IModificator
{
    public bool IsApplicable(IProjectMark projectMark)
    {
        return projectMark.IsSqlProject();
    }

    private static readonly string[] Targets = { "ResolveDacpacPackageReferences" };
    
    public void ModifyTargets(List<string> targets)
    {
        // Appends rather than replaces, so targets already in the list stay.
        targets.AddRange(Targets);
    }

    public void ModifyProperties(IDictionary<string, string> properties)
    {
    }
}
