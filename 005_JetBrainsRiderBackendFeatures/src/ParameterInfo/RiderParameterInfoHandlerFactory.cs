/*
 * Provides parameter-info handlers for Rider in place of the default ParameterInfoHandlerFactory.
 * Both methods read the solution and text control from the data context and quietly give up when
 * either is missing. DoWithCreateHandler waits until all documents are committed and then lets
 * EditorParameterInfoHandler create a handler and pass it to the callback. IsAvailableFast only
 * runs a quick check on the document.
 */
using System;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.ParameterInfo;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.TextControl.DataContext;

namespace JetBrains.Rider.Backend.Features.ParameterInfo
{
  [SolutionComponent]
  public class RiderParameterInfoHandlerFactory : IParameterInfoHandlerFactory,
    IHideImplementation<ParameterInfoHandlerFactory>
  {
    private readonly Lifetime myLifetime;
    private readonly SynchronizationPoints mySynchronizationPoints;

    public RiderParameterInfoHandlerFactory(Lifetime lifetime, SynchronizationPoints synchronizationPoints)
    {
      myLifetime = lifetime;
      mySynchronizationPoints = synchronizationPoints;
    }

    /// <summary>
    /// Returns without calling doWithHandler when there is no solution or text control. The
    /// callback may also run later, after the commit completes.
    /// </summary>
    public void DoWithCreateHandler(IDataContext context, Action<IParameterInfoProvider> doWithHandler)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution == null) return;
      var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL);
      if (textControl == null) return;

      solution.GetPsiServices().Files.ExecuteAfterCommitAllDocuments(() =>
      {
        // The handler is created with an invalid offset and a '\0' typed character, so no position
        // or trigger character is imposed. Its lifetime is the component's own.
        EditorParameterInfoHandler.DoWithHandler(myLifetime, solution, textControl, DocumentOffset.InvalidOffset, '\0',
          doWithHandler, mySynchronizationPoints, null);
      });
    }

    /// <summary>
    /// Gives the same null checks as DoWithCreateHandler, but returns false instead of doing
    /// nothing.
    /// </summary>
    public bool IsAvailableFast(IDataContext context)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution == null) return false;
      var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL);
      if (textControl == null) return false;
      return EditorParameterInfoHandler.CanCreateContextFast(solution, textControl.Document, LanguageManager.Instance);
    }
  }
}
