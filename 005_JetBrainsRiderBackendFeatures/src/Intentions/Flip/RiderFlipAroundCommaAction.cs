/*
 * Swaps the two syntax neighbours around a comma in a C# file, such as two arguments or two
 * parameters. Execute reads a context holding the solution, document and comma offset from the
 * data context. It finds the comma node at that offset in the document's primary C# PSI file and
 * passes it to Flip. Flip copies the previous and next meaningful siblings, then replaces each
 * with the other's copy inside one PSI transaction under a write lock. Every failure path logs and
 * returns instead of throwing.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.PopupMenu;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Intentions.Flip;

[Action(typeof(JetBrains.Rider.Backend.Resources.Strings), "FlipAroundCommaActionText")]
public class RiderFlipAroundCommaAction : IExecutableAction
{
  /// <summary>
  /// Always reports the action as available. Missing or incomplete context is dealt with in
  /// Execute, which logs a warning and does nothing.
  /// </summary>
  public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
  {
    return true;
  }

  public void Execute(IDataContext context, DelegateExecute nextExecute)
  {
    var flipAroundCommaContext = context.GetData(RiderFlipAroundCommaDataConstants.RIDER_FLIP_AROUND_COMMA_CONTEXT);
    // Both document and solution must be present; a context with either one null stops here.
    if (flipAroundCommaContext?.Document is not { } document || flipAroundCommaContext.Solution is not { } solution)
    {
      ourLogger.Warn($"Failed to get {nameof(RiderFlipAroundCommaDataConstants.RIDER_FLIP_AROUND_COMMA_CONTEXT)} in {nameof(RiderFlipAroundCommaAction)}");
      return;
    }

    // Only C# files are handled. A document with no source file, or a primary PSI file of another
    // language, falls through to the warning below.
    if (document.GetPsiSourceFile(solution)
          ?.GetPrimaryPsiFile() is ICSharpFile file)
    {
      // Several nodes can sit at one offset, such as a token and the nodes that contain it. The
      // first one that passes the finder predicate is taken as the comma.
      var commaNode = file.FindNodesAt(new TreeOffset(flipAroundCommaContext.CommaNodeOffset))
        .Cast<ITreeNode>()
        .FirstOrDefault(ourCommaNodeFinder);

      if (commaNode is not null)
      {
        Flip(solution, document, commaNode);
        return;
      }
    }

    ourLogger.Warn($"Failed to find comma node for document {document.Moniker} at offset {flipAroundCommaContext.CommaNodeOffset}");
  }

  [NotNull]
  private static readonly ILogger ourLogger = Logger.GetLogger<RiderFlipAroundCommaAction>();

  /// <summary>
  /// Identifies the comma purely by a fixed node-type index, not by token type or text.
  /// </summary>
  [NotNull]
  private static readonly Func<ITreeNode, bool> ourCommaNodeFinder = node => node.NodeType.Index == 1118;

  private static void Flip(ISolution solution, [NotNull] IDocument document, [NotNull] ITreeNode commaNode)
  {
    try
    {
      // The project is needed for the resolve context used while copying. If the document belongs
      // to no project, nothing is flipped and nothing is logged.
      var project = solution.GetComponent<DocumentManagers.DocumentManager>().GetProjectFile(document)
        .GetProject();
      var psiServices = solution.GetComponent<IPsiServices>();

      if (project != null)
      {
        // A comma with no meaningful neighbour on either side, for example at the very start or
        // end of a list, leaves the tree unchanged with no message.
        var previousMeaningfulSibling = commaNode.GetPreviousMeaningfulSibling();
        if (previousMeaningfulSibling != null)
        {
          var nextMeaningfulSibling = commaNode.GetNextMeaningfulSibling();
          if (nextMeaningfulSibling != null)
          {
            // The copies are made inside this cookie, so they are built against the project's
            // resolve context.
            using (CompilationContextCookie.GetOrCreate(project.GetResolveContext()))
            {
              // Both copies are taken before any change. After the first replacement, the tree no
              // longer has the original order, yet the second replacement still needs the original
              // previous sibling's content.
              var prevClone = previousMeaningfulSibling.CopyWithResolve<ITreeNode>();
              var nextClone = nextMeaningfulSibling.CopyWithResolve<ITreeNode>();

              var result = psiServices.Transactions.Execute("Flipping", () =>
              {
                using (WriteLockCookie.Create())
                {
                  // Order matters only for which original is removed first. Each original node is
                  // replaced by the copy of its opposite, which gives the swap.
                  ModificationUtil.ReplaceChild(previousMeaningfulSibling, nextClone);
                  ModificationUtil.ReplaceChild(nextMeaningfulSibling, prevClone);
                }
              });

              // A failed transaction is logged as an error and the document keeps its original
              // text.
              if (!result.Succeded)
              {
                ourLogger.Error($"Transaction failed for flipping around comma with result {result.Result.ToString()} " +
                                $"and message {result.FailureDescription}");
              }
            }
          }
        }
      }
    }
    catch (Exception e)
    {
      // Any exception from lookup, copying or modification is logged and swallowed, so the action
      // never propagates a failure to its caller.
      ourLogger.LogException(e);
    }
  }
}
