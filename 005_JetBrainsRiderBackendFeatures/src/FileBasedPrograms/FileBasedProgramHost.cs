/*
 * Keeps project file paths for file-based programs in sync with the protocol model. For each entry
 * in FileBasedProgramProjects, keyed by source file, it starts background work. That work gets the
 * lazily created FileBasedProgramTracker, asks it to find or generate a project for the file, and
 * writes the result into the entry's ProjectFilePath on the main thread. The per-entry lifetime of
 * the view bounds all of it.
 */
using System.IO;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Parts;
using JetBrains.Collections.Viewable;
using JetBrains.IDE;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.FileBasedPrograms;
using JetBrains.Rider.Model.Extensions;
using JetBrains.MelbeTra.Feature.Services.CSharp.FileBasedPrograms;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Application.Components;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Threading.Tasks;

namespace JetBrains.Rider.Backend.Features.FileBasedPrograms
{
  [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
  [ZoneMarker(typeof(ILanguageCSharpZone))]
  public class FileBasedProgramHost
  {
    public FileBasedProgramHost(Lifetime lifetime, ISolution solution,
      ILazy<FileBasedProgramTracker> fileBasedProgramTracker)
    {
      solution.GetProtocolSolution().GetFileBasedProgramModel().FileBasedProgramProjects.View(lifetime,
        (lt, keyValue) =>
        {
          var sourceFilePath = keyValue.Key.File;
          var projectData = keyValue.Value;

          ShellLifetimes.StartBackgroundAsync(lt, async () =>
          {
            var projectFilePath = await (await fileBasedProgramTracker.GetValueAsync(lt, TaskPriority.Default))
              .GetOrGenerateProject(lt, sourceFilePath.FromRd());
            
            // The first argument is true exactly when no project path came back, so a missing
            // project is reported as a flag and not just as an absent path.
            var projectFormsResult = new RdFileBasedProgramProjectFilePath(projectFilePath == null, projectFilePath?.ToRd());

            await ShellLifetimes.StartMainRead(lt, () => { projectData.ProjectFilePath.Set(projectFormsResult); });
          }).NoAwait();
        });
    }
  }
}
