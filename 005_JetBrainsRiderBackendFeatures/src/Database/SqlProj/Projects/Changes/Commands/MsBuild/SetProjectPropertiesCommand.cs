/*
 * Writes a batch of project-level MSBuild properties for a SQL project in one call, as a single
 * SqlProjectUpdateCommand. The constructor keeps only the PropertiesChanges list from the
 * RdSqlProjectChanges. Execute maps each change to an RdSaveProperty and passes the whole list to
 * MsBuildProjectModelOperations.SaveProperties. A failure at any point, including during the
 * mapping, is logged and returned as a Failure status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.Results;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes.Commands.MsBuild;

internal class SetProjectPropertiesCommand : SqlProjectUpdateCommand
{
    private readonly List<RdSetSqlProjectProperty> myRdPropertiesChanges;
    private readonly IProjectMark myProjectMark;
    private readonly MsBuildProjectModelSession mySession;

    private readonly ILogger myLogger = Logger.GetLogger<SetProjectPropertiesCommand>();

    public SetProjectPropertiesCommand([NotNull] RdSqlProjectChanges rdProjectChanges,
        [NotNull] IProjectMark projectMark, [NotNull] MsBuildProjectModelSession session)
    {
        myRdPropertiesChanges = rdProjectChanges.PropertiesChanges;
        myProjectMark = projectMark;
        mySession = session;
    }

    public override SqlProjectUpdateCommandExecutionStatus Execute()
    {
        try
        {
            // Only each change's Property is read, and all entries are built before SaveProperties
            // is called, so a mapping error means SaveProperties is never reached.
            var rdPropertiesToSave = myRdPropertiesChanges
                .Select(change => CreateSaveProperty(change.Property))
                .ToList();

            MsBuildProjectModelOperations.SaveProperties(mySession, myProjectMark, rdPropertiesToSave);
        }
        catch (Exception e)
        {
            myLogger.Error(e, "Error occured during project properties update");
            return SqlProjectUpdateCommandExecutionStatus.Failure(Strings
                .SqlProj_ProjectUpdate_Cannot_Set_Project_Properties);
        }

        return SqlProjectUpdateCommandExecutionStatus.Success();
    }

    /// <summary>
    /// Builds the save entry from only the name and value, with configuration left null.
    /// </summary>
    private static RdSaveProperty CreateSaveProperty([NotNull] RdSqlProjectProperty property)
    {
        return MsBuildModelHelper.CreateSimpleSaveProperty(property.Name, property.Value, configuration: null);
    }
}
