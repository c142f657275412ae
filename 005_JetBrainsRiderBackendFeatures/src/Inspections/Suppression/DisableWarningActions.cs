/*
 * Runs warning-suppression actions from the editor by asking language-specific providers for
 * disable-warning intentions. GetDisableWarningActions first finds a document range and a severity
 * id. It takes them straight from inspection data in the data context, or runs per-language
 * detectors over the selected tree nodes. It then queries every provider registered for each
 * source file of the document. The generic subclass executes the first offered action of its type
 * parameter, and the two concrete actions differ in that type. Update enables the actions only
 * when the context has a solution, a text control and some suppression input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.DataContext;
using JetBrains.Application.Parts;
using JetBrains.Application.Shortcuts;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.DataContext;
using JetBrains.Application.UI.PopupLayout;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.DataContext;
using JetBrains.MelbeTra.Feature.Services.Bulbs;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Intentions;
using JetBrains.MelbeTra.Features.ReSpeller.Resources;
using JetBrains.MelbeTra.Intentions.DisableWarning;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.Rider.Model.Inspections;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Inspections.Suppression
{
  [ActionAttribute(typeof(Strings), "DisableOnceWithComment",
      ShortcutScope = ShortcutManager.ShortcutScope.TextEditor)]
  public class DisableOnceWithComment : DisableWarningActionBase<IDisableOnceWarningByCommentAction>
  {
  }

  [ActionAttribute(typeof(Strings), "DisableOnceWithComment",
    ShortcutScope = ShortcutManager.ShortcutScope.TextEditor)]
  public class DisableAndRestoreWithComments : DisableWarningActionBase<IDisableAndRestoreWarningWithCommentsAction>
  {
  }

  public class DisableWarningActionBase<TBulbAction> : DisableWarningActionBase
  {
    /// <summary>
    /// ToArray builds every offered action before any is run. The first action whose bulb action is
    /// a TBulbAction is executed, and Execute stops there. If none matches, nothing runs and only a
    /// warning listing the other candidates is logged.
    /// </summary>
    public override void Execute(IDataContext context, DelegateExecute nextExecute)
    {
      var logger = Logger.GetLogger(GetType());
      // NotNull throws when the solution or text control is missing; Update returns false in
      // exactly those cases.
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION).NotNull("context.GetData(ProjectModelDataConstants.SOLUTION)");
      var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL).NotNull("context.GetData(TextControlDataConstants.TEXT_CONTROL)");

      var candidates = new List<IBulbAction>();
      var intentionActions = GetDisableWarningActions(context).ToArray();
      foreach (var action in intentionActions)
      {
        if (action.BulbAction is TBulbAction)
        {
          action.BulbAction.Execute(solution, textControl);
          return;
        }
        candidates.Add(action.BulbAction);
      }

      logger.Warn($"Failed to execute {GetType().Name}, no {typeof(TBulbAction).Name} actions found. Candidates: {candidates.QuoteListIfNeeded()}");
    }
  }

  [NonHighlightingSourceAttribute]
  public abstract class DisableWarningActionBase : IExecutableAction
  {
    public abstract void Execute(IDataContext context, DelegateExecute nextExecute);

    /// <summary>
    /// Returns true only when a solution and a text control are present and at least one of
    /// selected tree nodes or suppression data exists. The presentation is never touched.
    /// </summary>
    public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION);
      if (solution == null)
        return false;

      var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL);
      if (textControl == null)
        return false;

      if (context.GetData(PsiDataConstants.SELECTED_TREE_NODES) == null &&
          context.GetData(DisableWarningDataConstants.DISABLE_INSPECTION_DATA) == null)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// The explicit data wins when it carries a severity id: its range is mapped onto the editor's
    /// document. Otherwise each selected node is offered, in order, to every detector for its
    /// language, together with the tool id from that data. The first detector that returns a value
    /// decides. The method throws when the data is absent or no detector matches, and the message
    /// reports how many nodes were tried.
    /// </summary>
    private static (DocumentRange suppressionRange, string severityId) GetSuppressionData(ISolution solution,
      ITextControl textControl, IDataContext context)
    {
      var backendSuppressionDataConstant = context.GetData(DisableWarningDataConstants.DISABLE_INSPECTION_DATA);
      if (backendSuppressionDataConstant == null)
        throw new Exception("Failed to detect disable warning context.");

      // The property pattern matches only when the severity id is non-null.
      if (backendSuppressionDataConstant is {MelbetraSeverityId: { }})
      {
        return (new DocumentRange(textControl.Document, backendSuppressionDataConstant.Range.ToTextRange()), backendSuppressionDataConstant.MelbetraSeverityId);
      }

      // This is reached only without a severity id; NotNull throws if no tree nodes are selected.
      var nodes = context.GetData(PsiDataConstants.SELECTED_TREE_NODES).NotNull(
          "context.GetData(PsiDataConstants.SELECTED_TREE_NODES)").ToArray();
      foreach (var node in nodes)
      {
        var lang = node.Language;
        var detectors = solution.GetComponent<ILanguageManager>().GetServices<IDisableIdeaInspectionContextDetector>(lang);
        foreach (var detector in detectors)
        {
          var result = detector.TryDetect(node, backendSuppressionDataConstant.IdeaToolId);
          if (result.HasValue)
            return result.Value;
          
        }
      }

      throw new Exception($"Failed to detect disable warning context. Nodes count {nodes.Length}");
    }

    /// <summary>
    /// The sequence is lazy, so an exception from GetSuppressionData surfaces on the first
    /// enumeration step. A document can map to several source files, each choosing providers by its
    /// language type. The result joins their actions in that order.
    /// </summary>
    protected IEnumerable<IIntentionAction> GetDisableWarningActions(IDataContext context)
    {
      var solution = context.GetData(ProjectModelDataConstants.SOLUTION).NotNull("context.GetData(ProjectModelDataConstants.SOLUTION)");
      var textControl = context.GetData(TextControlDataConstants.TEXT_CONTROL).NotNull("context.GetData(TextControlDataConstants.TEXT_CONTROL)");
      var (documentRange, severityId) = GetSuppressionData(solution, textControl, context);
      var sourceFiles = textControl.Document.GetPsiSourceFiles(solution);

      var fileTypeServices = solution.GetPsiServices().ProjectFileTypeServices;
      foreach (var sourceFile in sourceFiles)
      {
        var disableWarningActionProviders = fileTypeServices
          .GetServices<IDisableWarningActionProvider>(sourceFile.LanguageType);

        foreach (var actionProvider in disableWarningActionProviders)
        {
          // Escape the PsiFile, which can lead to deadlock.
          var actions =
            actionProvider.GetActions(new MyFakeHighlighting(severityId), documentRange, sourceFile,
              new InvisibleAnchor(RootAnchor.Instance));

          foreach (var action in actions)
          {
            yield return action;
          }
        }
      }
    }

    /// <summary>
    /// This highlighting exists only to pass a severity id to providers. It reports itself invalid,
    /// has an invalid range and has empty tooltips.
    /// </summary>
    [ConfigurableSeverityHighlighting("", "")]
    protected class MyFakeHighlighting : ICustomConfigurableSeverityIdHighlighting
    {
      public MyFakeHighlighting(string severityId)
      {
        ConfigurableSeverityId = severityId;
      }

      public string ToolTip => string.Empty;
      public string ErrorStripeToolTip => string.Empty;

      public bool IsValid()
      {
        return false;
      }

      public DocumentRange CalculateRange()
      {
        return DocumentRange.InvalidRange;
      }

      public string ConfigurableSeverityId { get; }
    }
  }
}
