/*
 * Implements the binding-redirect cmdlet. After checking that the solution is open and loaded, it
 * picks the target projects: the currently selected project when no names are given, otherwise
 * every project the session matches against the given names. It then generates binding redirects
 * for each project and writes them to the session output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using System.Xml.Schema;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Util;
using JetBrains.Rider.PMC.Plugin.DefaultItemSelection;
using JetBrains.Rider.PMC.Plugin.Model.PowerShell;
using JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.ProcessingSession;
using JetBrains.Rider.PMC.Plugin.NuGet.Exceptions;
using JetBrains.Rider.PMC.Plugin.NuGet.Util;
using JetBrains.Rider.PMC.Plugin.Protocol;
using JetBrains.Rider.PMC.Plugin.Util.PowerShell;
using JetBrains.Rider.PMC.Plugin.Util.PowerShell.Cmdlets;
using NuGet.ProjectManagement;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.NuGet.Runtime;

namespace JetBrains.Rider.PMC.Plugin.NuGet.Cmdlets.Processors
{
  [SolutionComponent]
  public class AddBindingRedirectProcessor : RdCmdletProcessor<NuGetCmdletProcessingContext<AddBindingRedirectInputData>>
  {
    private readonly NuGetCmdletService _nuGetCmdletService;
    private readonly CmdletNuGetOperationService _cmdletNuGetOperationService;
    private readonly PMCNuGetSolutionManager _nuGetSolutionManager;

    public AddBindingRedirectProcessor(NuGetCmdletService nuGetCmdletService, CmdletNuGetOperationService nuGetOperationService,
      PMCNuGetSolutionManager nuGetSolutionManager)
    {
      _nuGetCmdletService = nuGetCmdletService;
      _cmdletNuGetOperationService = nuGetOperationService;
      _nuGetSolutionManager = nuGetSolutionManager;
    }

    protected override async Task ProcessRecordCoreAsync()
    {
      _nuGetCmdletService.CheckSolutionState();

      var projects = new List<NuGetProject>();
      if (global::NuGet.EnumerableExtensions.IsEmpty(Context.InputData.ProjectName))
      {
        // Passing string.Empty forces GetSelectedProjectAsync down its selection path. The
        // resolved project is also stored on Context.Project.
        Context.Project = await _nuGetCmdletService.GetSelectedProjectAsync(string.Empty, Context.Operations,
          Context.SelectedItemProvider, Context.Lifetime);

        projects.Add(Context.Project);
      }
      else
      {
        // The candidate list holds both unique names and safe names, so a given name can match
        // either form.
        var allValidProjectNames = await _nuGetCmdletService.GetAllValidProjectNamesAsync();

        var matchedProjects = await Session.MatchProjectNamesAsync(Lifetime, Context.InputData.ProjectName, allValidProjectNames, _nuGetSolutionManager);
        projects.AddRange(matchedProjects);
      }

      // Projects are handled one at a time, and each project's redirects are written before the
      // next starts. If a later project fails, the output for earlier ones has already been
      // written.
      foreach (var project in projects)
      {
        var assemblyBindings = await _cmdletNuGetOperationService.GenerateBindingRedirectsAsync(project);
        Session.WriteObject(assemblyBindings.Select(r => r.ToRd()));
      }
    }
  }
}
