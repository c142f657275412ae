/*
 * Adds tracking actions to the bulb menu when the caret is on the identifier of a declaration. The
 * actions are type hierarchy for types, incoming and outgoing calls for methods, and reaching
 * definitions for parameters. CollectActions builds a data context tied to a short-lived lifetime
 * and keeps exactly one selected identifier token. It then walks up the tree from that token and
 * gives up if an expression comes before the first declaration. The injected kind checkers pick
 * one action list; each action ID is looked up and evaluated, and the available ones become menu
 * items under one shared anchor. Executing an item builds a new data context and evaluates the
 * action again.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionsRevised.Handlers;
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.Application.UI.Controls.BulbMenu.Anchors;
using JetBrains.Application.UI.Controls.BulbMenu.Items;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Intentions.Bulbs;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Resources.Icons;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.TextControl;
using JetBrains.TextControl.DataContext;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Inspections
{
  [SolutionComponent]
  public class RiderTrackingBulbItemProvider : IBulbItemsProvider
  {
    private readonly DataContexts myDataContexts;
    private readonly ActionManager myActionManager;
    /// <summary>
    /// A kind matches if any checker in this collection accepts it.
    /// </summary>
    private readonly IEnumerable<IRiderTrackingBulbItemKindChecker> myKindCheckers;

    private static readonly List<string> ourTypeActions = new List<string>()
    {
      "Rider.TypeHierarchy.Browse"
    };

    private static readonly List<string> ourMethodActions = new List<string>()
    {
      "CallHierarchy.ShowIncomingCalls",
      "CallHierarchy.ShowOutgoingCalls"
    };

    private static readonly List<string> ourParameterActions = new List<string>()
    {
      "Dfa.ReachingDefinitionsDown",
      "Dfa.ReachingDefinitionsUp",
    };

    /// <summary>
    /// Created once, so every tracking item from every call shares the same anchor in the menu.
    /// </summary>
    public static readonly InvisibleAnchor TrackingActionsAnchor = BulbMenuAnchors.PermanentBackgroundItems.CreateNext(true);

    public RiderTrackingBulbItemProvider(
      DataContexts dataContexts, 
      ActionManager actionManager, 
      IEnumerable<IRiderTrackingBulbItemKindChecker> kindCheckers)
    {
      myDataContexts = dataContexts;
      myActionManager = actionManager;
      myKindCheckers = kindCheckers;
    }

    public int Priority => 900;

    public object PreExecute(ITextControl textControl, Lifetime lifetime)
    {
      return null; // precalculated data
    }

    public void CollectActions(IntentionsBulbItems intentionsBulbItems, BulbItemsCache bulbItemsCache, ITextControl textControl, Lifetime caretPositionLifetime, IPsiSourceFile psiSourceFile,
      object precalculatedData)
    {
      // Failures other than cancellation are logged and swallowed, so an error only leaves these
      // items out of the menu.
      Logger.CatchIgnoreButOperationCanceledException(() =>
      {
        // The data context is tied to this lifetime and becomes unusable once the using block
        // ends.
        using (LifetimeDefinition ld = Lifetime.Define())
        {
          var dataContext = CreateDataContext(textControl, ld.Lifetime);

          // Only identifier tokens are kept; if the context has no selected nodes the result is
          // null.
          var selectedTreeNodes = dataContext
            .GetData(PsiDataConstants.SELECTED_TREE_NODES)
            ?.Where(it => it.NodeType is TokenNodeType t && t.IsIdentifier)
            .ToList();
          
          // A null result, no identifiers, or several, such as a selection covering two names, all
          // mean no items.
          if (selectedTreeNodes?.Count != 1)
            return;
          var node = selectedTreeNodes[0];
          // Stays empty when no checker recognises the element, so the loop below adds nothing.
          IList<string> typeActions = EmptyList<string>.InstanceList;

          foreach (ITreeNode pathToRoot in node.PathToRoot())
          {
            // walking up the tree until we find either a declaration or an expression
            if (pathToRoot is IExpression)
              return;

            if (!(pathToRoot is IDeclaration declaration))
              continue;
            IDeclaredElement declaredElement = declaration.DeclaredElement;
            // A declaration with no declared element ends the search with no items.
            if (declaredElement == null)
              return;

            var declaredElementType = declaredElement.GetElementType();
            
            // The checks run in order and a later match replaces an earlier one, so an element
            // accepted as both method and parameter gets the parameter actions.
            if (myKindCheckers.Any(t => t.IsType(declaredElementType)))
            {
              typeActions = ourTypeActions;
            }
            if (myKindCheckers.Any(t =>t.IsMethod(declaredElementType)))
            {
              typeActions = ourMethodActions;
            }
            if (myKindCheckers.Any(t =>t.IsParameter(declaredElementType)))
            {
              typeActions = ourParameterActions;
            }
            
            foreach (string action in typeActions)
            {
              // Throws when the operation is interrupted, stopping the loop before more actions
              // are evaluated.
              Interruption.Current.CheckAndThrow();
              IActionDefWithId actionDef = myActionManager.Defs.TryGetActionDefById(action);
              // Action IDs that are not registered are skipped.
              if (actionDef == null) continue;
              // An evaluation error gives null here and skips only this action, not the rest of
              // the list.
              EvaluatedAction evaluatedAction =
                Logger.CatchIgnoreButOperationCanceledException(()=> myActionManager.Handlers.Evaluate(actionDef, dataContext));
              if (evaluatedAction == null || !evaluatedAction.IsAvailable) continue;
              intentionsBulbItems.AddItem(CreateActionBulbMenuItem(actionDef, textControl, evaluatedAction));
            }
            // The first declaration ends the walk, whether or not any item was added.
            return;
          }
        }
      });
    }

    private IDataContext CreateDataContext(ITextControl textControl, Lifetime lifetime)
    {
      // The context is application-wide state plus one rule that supplies the text control.
      return myDataContexts.CreateOnApplicationWideState(lifetime,
        new[]
        {
          new DataRule<ITextControl>("TEXT_CONTROL",
            TextControlDataConstants.TEXT_CONTROL, textControl)
        });
    }

    private BulbMenuItem CreateActionBulbMenuItem(IActionDefWithId actionDef, ITextControl textControl,
      EvaluatedAction evaluatedAction)
    {
      // A null action text becomes an empty string before the mnemonic mark is removed.
      RichText text = MnemonicStore.RemoveMnemonicMark(evaluatedAction.Text ?? string.Empty.NON_LOCALIZABLE());
      return new BulbMenuItem(new ExecutableItem(
        () =>
          Lifetime.Using(
            lifetime =>
            {
              // A new context on a new lifetime is needed because the one from CollectActions was
              // disposed when that method finished.
              var dataContext = CreateDataContext(textControl, lifetime);
              // The action is evaluated again at click time through the shell's action manager,
              // and the result is executed directly.
              Shell.Instance.GetComponent<IActionManager>().Handlers.Evaluate(actionDef, dataContext).Execute();
            })),
        text, evaluatedAction.Icon ?? PsiFeaturesUnsortedThemedIcons.FuncZoneAnalyze.Id, TrackingActionsAnchor);
    }

    /// <summary>
    /// Contributes nothing synchronously; all items come from CollectActions.
    /// </summary>
    public void CollectSyncResults(object data, IntentionsBulbItems intentionsBulbItems, ITextControl textControl)
    {
    }
  }
}
