/*
 * For SQL projects, offers BUILD, PRE_DEPLOY and POST_DEPLOY as the default build actions in place
 * of the general MSBuild set.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Parts;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild;
using JetBrains.ProjectModel.Properties;

namespace Rider.Sqlproj.Host;

[ShellComponent(Instantiation.DemandAnyThreadSafe)]
public class SqlprojBuildActionsProvider : MsBuildDefaultBuildActionsProvider
{
    public override bool IsApplicable(IProjectProperties projectProperties) => projectProperties.IsSqlProject();

    public override IEnumerable<BuildAction> DefaultBuildActions => new[]
    {
        BuildAction.BUILD,
        BuildAction.PRE_DEPLOY,
        BuildAction.POST_DEPLOY
    };
}
