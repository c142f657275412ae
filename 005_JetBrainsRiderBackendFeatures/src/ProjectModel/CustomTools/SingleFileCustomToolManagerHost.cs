/*
 * Connects protocol requests and editor save notifications to SingleFileCustomToolManager. The
 * constructor subscribes to the after-save signal for the given lifetime and installs handlers for
 * the GetCustomTools and ExecuteCustomTool tasks. Both task handlers resolve the incoming item ids
 * to project files through ProjectModelViewHost, and all three handlers do their work under a read
 * lock.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Progress;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.IDE.UI;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.RdBackend.Common.Features.Util;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.CustomTools
{
  [SolutionComponent]
  public class SingleFileCustomToolManagerHost
  {
    private readonly ISolution mySolution;
    private readonly SingleFileCustomToolManager myCustomToolManager;
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private readonly IconHostBase myIconHost;
    private readonly Rider.Model.Solution myProtocolSolution;

    public SingleFileCustomToolManagerHost(Lifetime lifetime,
      ISolution solution,
      SingleFileCustomToolManager customToolManager,
      ProjectModelViewHost projectModelViewHost,
      IconHostBase iconHost)
    {
      mySolution = solution;
      myCustomToolManager = customToolManager;
      myProjectModelViewHost = projectModelViewHost;
      myIconHost = iconHost;
      myProtocolSolution = solution.GetProtocolSolution();

      myProtocolSolution
        .GetRiderProjectDocumentOperationModel().AfterDocumentInEditorSaved
        .Advise(lifetime, AfterDocumentInEditorSavedHandler);

      var task = myProtocolSolution
        .GetProjectModelTasks();

      task
        .GetCustomTools.Set(GetCustomToolsHandler);

      task
        .ExecuteCustomTool.Set(ExecuteCustomToolHandler);
    }

    private RdCustomToolListResult GetCustomToolsHandler(RdCustomToolCommand command)
    {
      using (ReadLockCookie.Create())
      {
        var customTools = new List<RdSingleFileCustomTool>();
        foreach (var id in command.ItemsId)
        {
          // An id that does not resolve to a project file throws, which fails the whole request
          // instead of skipping that item.
          var item = myProjectModelViewHost.GetItemOrThrow<IProjectFile>(id);
          var tools = myCustomToolManager.GetToolsFor(item);
          foreach (var customTool in tools)
          {
            var actionName = customTool.ActionName;
            // Tools with no action name are omitted from the list sent back.
            if (actionName == null)
              continue;

            // Tools are collected per item in request order, so a tool applying to several
            // selected files appears once per file.
            customTools.Add(new RdSingleFileCustomTool(customTool.Name, actionName, myIconHost.Transform(customTool.Icon)));
          }
        }
        
        return new RdCustomToolListResult(customTools);
      }
    }

    private Unit ExecuteCustomToolHandler(RdCustomToolCommand command, IProgressIndicator pi)
    {
      using (ReadLockCookie.Create())
      {
        foreach (var id in command.ItemsId)
        {
          var item = myProjectModelViewHost.GetItemOrThrow<IProjectFile>(id);
          // Runs synchronously with the flag set to true, whereas the save handler always passes
          // false.
          myCustomToolManager.ExecuteSync(item, true);
        }
      }
      return Unit.Instance;
    }

    private void AfterDocumentInEditorSavedHandler(string path)
    {
      var projectFilePath = path.ParseVirtualPathSafe(InteractionContext.SolutionContext);
      // Paths that fail to parse or are not absolute are ignored without touching the solution.
      if (projectFilePath.IsEmpty || !projectFilePath.IsAbsolute)
        return;

      using (ReadLockCookie.Create())
      {
        // Every project file at that location is processed, so one path may trigger several runs.
        foreach (var projectFile in mySolution.FindProjectItemsByLocation(projectFilePath).OfType<IProjectFile>())
        {
          // The protocol's SyncExecuteCustomTool value chooses a blocking run; if it is unset or
          // false, the tool is queued asynchronously.
          if (myProtocolSolution.GetProjectModelTasks().SyncExecuteCustomTool.HasTrueValue())
          {
            myCustomToolManager.ExecuteSync(projectFile, false);
          }
          else
          {
            myCustomToolManager.ExecuteAsync(projectFile);
          }
        }
      }
    }
  }
}
