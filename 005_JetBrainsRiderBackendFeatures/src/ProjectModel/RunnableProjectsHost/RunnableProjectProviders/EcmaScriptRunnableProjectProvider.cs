/*
 * Turns an ECMAScript project into a runnable entry when its StartupCommand property contains
 * "npm", keeping the command from that "npm" onward as the start script. Each check that fails
 * logs a trace with the project name and returns null, so no runnable project is offered for it.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.ProjectModel.Properties.Common;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Features.Running;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders
{
  [SolutionComponent]
  [ZoneMarker(typeof(IWebPsiLanguageZone))]
  public class EcmaScriptRunnableProjectProvider : IRunnableProjectProvider
  {
    private readonly ILogger myLogger;

    public EcmaScriptRunnableProjectProvider(ILogger logger)
    {
      myLogger = logger;
    }

    public RunnableProject? CreateRunnableProject([NotNull] IProject project, string name, string fullName,
      IconModel? icon)
    {
      if (!project.IsEcmaScriptProject())
      {
        myLogger.Trace($"{name}: Project is not an ECMA Script Project.");
        return null;
      }

      var startupCommand = project.GetUniqueRequestedProjectProperty("StartupCommand");
      if (string.IsNullOrEmpty(startupCommand))
      {
        myLogger.Trace($"{name}: Project doesn't have `StartupCommand` property.");
        return null;
      }

      // The search is ordinal and finds the first "npm". For example, "cd app && npm run start"
      // gives index 10, so the script kept is "npm run start".
      var indexOfNpmRun = startupCommand.IndexOf("npm", StringComparison.Ordinal);
      if (indexOfNpmRun == -1)
      {
        myLogger.Trace($"{name}: Project doesn't have npm command.");
        return null;
      }

      var finalScriptCommand = startupCommand.Substring(indexOfNpmRun);

      // The entry points at the project file with normalized separators and has no outputs or
      // environment variables. The script travels only as the StartScript custom attribute.
      return new RunnableProject(name, fullName, FileSystemPathEx.NormalizeSeparators(project.ProjectFileLocation),
        CommonRunnableProjectKinds.EcmaScript, new List<ProjectOutput>(),
        new List<EnvironmentVariable>(), null, new List<CustomAttribute>()
        {
          new(Key.StartScript, finalScriptCommand)
        });
    }

    /// <summary>
    /// This provider hides no other runnable project kinds.
    /// </summary>
    public IEnumerable<RunnableProjectKind> HiddenRunnableProjectKinds => EmptyList<RunnableProjectKind>.Instance;
  }
}
