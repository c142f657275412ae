using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel;
using JetBrains.Application.Threading;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.RdBackend.Common.Features.ProjectModel.CustomTools;
using JetBrains.MelbeTra.Feature.Services.CustomTool;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.CustomTools
{
  /// <summary>
  /// Solution component that serves ICustomToolService in place of CustomToolServiceStub.
  /// </summary>
  [SolutionComponent]
  public class RiderCustomToolService : ICustomToolService, IHideImplementation<CustomToolServiceStub>
  {
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly SingleFileCustomToolManager myManager;
    [NotNull] private readonly IShellLocks myLocks;
    [NotNull] private readonly JetBrains.Platform.RdFramework.Impl.ShellRdDispatcher myShellRdDispatcher;
    [NotNull] private readonly RiderDocumentOperationsImplCore myRiderDocumentOperationsImpl;

    public RiderCustomToolService([NotNull] ILogger logger,
      [NotNull] SingleFileCustomToolManager manager,
      [NotNull] IShellLocks locks,
      [NotNull] JetBrains.Platform.RdFramework.Impl.ShellRdDispatcher shellRdDispatcher,
      [NotNull] RiderDocumentOperationsImplCore riderDocumentOperationsImpl)
    {
      myLogger = logger;
      myManager = manager;
      myLocks = locks;
      myShellRdDispatcher = shellRdDispatcher;
      myRiderDocumentOperationsImpl = riderDocumentOperationsImpl;
    }

    /// <summary>
    /// Returns false when the file belongs to no project or no tool applies to it. Otherwise it
    /// saves the document, runs the tools synchronously and returns true.
    /// </summary>
    public bool RunCustomTool(IPsiSourceFile psiSourceFile)
    {
      myLogger.Verbose("RunCustomTool for file {0}", psiSourceFile);
      var projectFile = psiSourceFile.ToProjectFile();
      if (projectFile == null)
      {
        myLogger.Verbose("RunCustomTool. Project file is null");
        return false;
      }

      var tools = myManager.GetToolsFor(projectFile);
      if (tools.IsEmpty())
      {
        myLogger.Verbose("RunCustomTool. Project file is not applicable");
        return false;
      }

      var solution = psiSourceFile.GetPsiServices();
      var psiCaches = solution.Caches;

      // Documents are committed and caches updated before the save, so the tool runs against the
      // current state.
      solution.Files.CommitAllDocuments();
      psiCaches.Update();

      // Caches are only waited for when the write lock is not held.
      if (!myLocks.IsWriteLockHeld())
        psiCaches.WaitForCaches("RiderCustomToolService_1".TODO());

      myRiderDocumentOperationsImpl.SaveDocument(psiSourceFile.Document);
      // Wait for document to be saved. It would save asynchronously, and then we might run the tool before the file
      // has been saved.
      myShellRdDispatcher.RunWhile(() => myRiderDocumentOperationsImpl.IsSavingDocuments.Value);

      // Add a little bit of wait time just in case the document needs some extra changes after being saved
      var interval = TimeSpan.FromMilliseconds(500);
      // RunWhile keeps the dispatcher pumping until 500 ms have passed since startedAt, rather
      // than blocking the thread.
      var startedAt = DateTime.UtcNow;
      myShellRdDispatcher.RunWhile(() => (DateTime.UtcNow - startedAt) < interval);

      // Just in case we should check is this run. E.g. when file has been saved by saveDocumentAsync, but in same moment file was saved by user push
      myManager.ExecuteSync(projectFile, false);

      myLogger.Verbose("RunCustomTool after ExecuteAll");

      // A second commit and cache update let the generated output be picked up before returning.
      solution.Files.CommitAllDocuments();
      psiCaches.Update();
      if (!myLocks.IsWriteLockHeld())
        psiCaches.WaitForCaches("RiderCustomToolService_2".TODO());

      myLogger.Verbose("RunCustomTool succeeded");
      return true;
    }

    public ICollection<string> GetToolsFor(IPsiSourceFile psiSourceFile)
    {
      var projectFile = psiSourceFile.ToProjectFile();
      if (projectFile == null)
        return EmptyArray<string>.Instance;

      // Flattens the tool names of every applicable tool, and duplicates are kept.
      return myManager.GetToolsFor(projectFile).SelectMany(x=>x.CustomTools).ToList();
    }
  }
}
