/*
 * Connects the C# Interactive front end to the backend by answering two remote requests and
 * mirroring four option values. A new session request resolves the tool path from settings or from
 * CSharpInteractiveDetector, then merges default and user arguments. A node request maps a
 * project-model view id to the output or hint paths of assemblies that the session can reference.
 * Registration happens only when a current solution model exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Interactive.Csi.Options;
using JetBrains.Util;
using JetBrains.Rider.Backend.Integration;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.References.Impl;
using JetBrains.RdBackend.Common.Features.Util.Tree;
using JetBrains.Rider.Model;
using JetBrains.Util.Interop;

namespace JetBrains.Rider.Backend.Features.Interactive.Csi
{
  [SolutionComponent]
  public class CSharpInteractiveHost
  {
    [NotNull] private readonly CSharpInteractiveDetector myCSharpInteractiveDetector;
    [NotNull] private readonly ProjectModelViewHost myProjectModelViewHost;
    /// <summary>
    /// Assigned after the early return in the constructor, so it stays null when no current
    /// solution model was available.
    /// </summary>
    private readonly ISolution mySolution;

    public CSharpInteractiveHost(
      [NotNull] Lifetime lifetime,
      [NotNull] SolutionModel solutionModel,
      [NotNull] ISolution solution,
      [NotNull] CSharpInteractiveDetector cSharpInteractiveDetector,
      [NotNull] ProjectModelViewHost projectModelViewHost)
    {
      myCSharpInteractiveDetector = cSharpInteractiveDetector;
      myProjectModelViewHost = projectModelViewHost;
      var solutionModelRd = solutionModel.TryGetCurrentSolution();
      // Without a solution model nothing is registered and the options are not mirrored.
      if (solutionModelRd == null) return;
      var rdCSharpInteractiveHost = solutionModelRd.GetRdCSharpInteractiveHost();
      rdCSharpInteractiveHost.RequestNewCsiSessionInfo.Set(GetNewCsiSessionInfo);
      rdCSharpInteractiveHost.RequestNodeAssemblyPaths.Set(GetNodeAssemblyPaths);

      mySolution = solution;
      // The binding is live for the component lifetime, so later settings changes reach the
      // properties read below.
      var contextBoundStore = mySolution.GetSettingsStore().SettingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);

      {
        var property = contextBoundStore.GetValueProperty(lifetime, (CSharpInteractiveOptions s) => s.FocusOnOpenToolWindow);
        // FlowInto pushes changes from settings to the model in one direction. The initial
        // assignment seeds the current value.
        rdCSharpInteractiveHost.FocusOnOpenToolWindow.Value = property.Value;
        property.FlowInto(lifetime, rdCSharpInteractiveHost.FocusOnOpenToolWindow);
      }
      
      {
        var property = contextBoundStore.GetValueProperty(lifetime, (CSharpInteractiveOptions s) => s.FocusOnSendLineText);
        rdCSharpInteractiveHost.FocusOnSendLineText.Value = property.Value;
        property.FlowInto(lifetime, rdCSharpInteractiveHost.FocusOnSendLineText);
      }
      
      {
        var property = contextBoundStore.GetValueProperty(lifetime, (CSharpInteractiveOptions s) => s.MoveCaretOnSendLineText);
        rdCSharpInteractiveHost.MoveCaretOnSendLineText.Value = property.Value;
        property.FlowInto(lifetime, rdCSharpInteractiveHost.MoveCaretOnSendLineText);
      }
      
      {
        var property = contextBoundStore.GetValueProperty(lifetime, (CSharpInteractiveOptions s) => s.BuildOnReferenceProject);
        rdCSharpInteractiveHost.BuildOnReferenceProject.Value = property.Value;
        property.FlowInto(lifetime, rdCSharpInteractiveHost.BuildOnReferenceProject);
      }
    }

    /// <summary>
    /// A configured path that is blank or missing on disk falls back to the first detected
    /// candidate. When nothing is detected, the empty path is used. In that case it gets no default
    /// arguments and its FullPath is sent as is. The returned task is already completed.
    /// </summary>
    private RdTask<RdCsiSessionInfo> GetNewCsiSessionInfo(Lifetime lifetime, Unit unit)
    {
      var store = mySolution.GetSettingsStore();

      var toolPath = FileSystemPath.TryParse(store.GetValue((CSharpInteractiveOptions s) => s.ToolPath));
      if (toolPath.IsEmpty || !toolPath.ExistsFile)
      {
        // FirstOrDefault stops the detector's lazy scan at the first existing file.
        toolPath = myCSharpInteractiveDetector
          .DetectInteractiveToolPath(store).FirstOrDefault(VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext)).ToNativeFileSystemPath();
      }

      // Do it here, so we can add to the user arguments
      var toolArgs = CSharpInteractiveDetector.GetDefaultArgumentsForTool(toolPath).ToList();

      // A null arguments setting is treated as an empty string, giving no user arguments.
      var userArgs = CommandLineUtil.Enumerate(store.GetValue((CSharpInteractiveOptions s) => s.ToolArguments) ?? string.Empty).ToArray();
      // Union removes exact duplicates, then Distinct removes case-insensitive ones and keeps the
      // first occurrence, so default arguments win. For example, a user "/U:system.linq" is
      // dropped next to the default "/u:System.Linq", while a new "/r:Foo.dll" is appended after
      // the defaults.
      var uniqueArgs = toolArgs.Union(userArgs).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
      
      var res = new RdTask<RdCsiSessionInfo>();
      res.Set(new RdCsiSessionInfo(toolPath.FullPath, uniqueArgs));
      return res;
    }

    /// <summary>
    /// Items are resolved in order under a read lock: a solution yields every project's output, a
    /// project yields its own output, and a project reference yields the referenced project's
    /// output. An assembly reference, or a dependency mark wrapping one, yields its hint location.
    /// Anything else, or a reference that cannot be resolved, yields an empty list.
    /// </summary>
    private List<string> GetNodeAssemblyPaths(int id)
    {
      using(ReadLockCookie.Create())
      {
        var solution = myProjectModelViewHost.GetItemById<ISolution>(id);
        if (solution != null)
        {
          var allProjects = solution.GetAllProjects();

          var dependencies = new List<string>();
          foreach (var project in allProjects)
          {
            // Each output path is computed for the project's current target framework, so
            // multi-targeted projects contribute one path each.
            dependencies.Add(project.GetOutputFilePath(project.GetCurrentTargetFrameworkId()).FullPath);
          }

          return dependencies;
        }
        else
        {
          var project = myProjectModelViewHost.GetItemById<IProject>(id);
          if (project != null)
          {
            return new List<string> { project.GetOutputFilePath(project.GetCurrentTargetFrameworkId()).FullPath };
          }

          var reference = myProjectModelViewHost.GetItemById<GuidProjectReference>(id);
          if (reference != null)
          {
            // The referenced project is found by GUID in the item with id 1 read as a solution. If
            // that lookup or the GUID match fails, the following checks run.
            var refProject = myProjectModelViewHost.GetItemById<ISolution>(1)
              ?.GetProjectsByGuid(reference.ReferencedProjectGuid).FirstOrDefault();
            if (refProject != null)
            {
              return new List<string>
              {
                refProject.GetOutputFilePath(refProject.GetCurrentTargetFrameworkId()).FullPath
              };
            }
          }

          var pr = myProjectModelViewHost.GetItemById<IProjectToAssemblyReference>(id);
          // References without a hint location contribute nothing.
          if (pr != null &&
              pr.ReferenceTarget.HintLocation != null)
          {
            return new List<string>
            {
              pr.ReferenceTarget.HintLocation.FullPath
            };
          }

          if (myProjectModelViewHost.GetItemById<ProjectDependencyReferenceMark>(id)?.Reference is
              IProjectToAssemblyReference dependencymark &&
              dependencymark.ReferenceTarget.HintLocation != null)
          {
            return new List<string>
            {
              dependencymark.ReferenceTarget.HintLocation.FullPath
            };
          }

          return new List<string>(0);
        }
      }
    }

  }
}
