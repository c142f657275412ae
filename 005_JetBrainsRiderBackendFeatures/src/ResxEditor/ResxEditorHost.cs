/*
 * Hosts the solution's RESX editor and connects it to the frontend through the solution's
 * ResxEditorHost protocol model. Frontend signals open the editor, force it to initialize, or open
 * it with one file selected, and backend calls fire the open or activate signals back. The editor
 * view model is created once, on demand. Each time its Model value changes, the previous content's
 * lifetime ends and new content is built: a waiting label while caches load, or the full editor
 * for a ResxEditorModel. Selecting a file is queued under shell locks, resolved to a key under a
 * read lock, and applied through the deferred actions dispatcher once the editor context is ready.
 */
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ToolWindowManagement;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.I18n.Services.ResxEditor;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.ResxEditor;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.ResxEditor
{
    [PsiComponent]
    public class ResxEditorHost : ResxEditorWindowHost
    {
        [NotNull] private readonly RiderResxEditorDataRuleProvider myDataRuleProvider;
        private readonly Lifetime myLifetime;
        [NotNull] private readonly ILogger myLogger;
        [NotNull] private readonly ResxEditorFactory myResxEditorFactory;
        [NotNull] private readonly IIconHost myIconHost;
        [NotNull] private readonly IDialogHost myDialogHost;
        [NotNull] private readonly ResxEditorFileChanger myResxEditorFileChanger;
        [NotNull] private readonly IShellLocks myShellLocks;
        [NotNull] private readonly IActionDefs myActionDefs;
        [NotNull] private readonly ActionGroupHost myActionGroupHost;
        [NotNull] private readonly ResxEditorDeferredActionsDispatcher myDeferredActionsDispatcher;
        /// <summary>
        /// Hands out one lifetime per built content. Calling Next ends the previous lifetime, which
        /// releases the subscriptions and the data-rule registration of the content being replaced.
        /// </summary>
        private readonly SequentialLifetimes myLifetimes;
        private readonly ResxEditorHostModel myResxEditorHostModel;

        /// <summary>
        /// Stays null until the first GetEditorContent call. Its null check is what limits view
        /// model creation to a single time.
        /// </summary>
        private WrappedViewModel myWrappedModel;
        private BeControl myEditorContent;

        public ResxEditorHost(Lifetime lifetime, [NotNull] ISolution solution, [NotNull] ILogger logger,
            [NotNull] SolutionModel solutionModel,
            [NotNull] ResxEditorFactory resxEditorFactory, [NotNull] IIconHost iconHost,
            [NotNull] IDialogHost dialogHost,
            [NotNull] ResxEditorFileChanger resxEditorFileChanger, [NotNull] IShellLocks shellLocks,
            [NotNull] IActionDefs actionDefs, [NotNull] ActionGroupHost actionGroupHost,
            [NotNull] RiderResxEditorDataRuleProvider dataRuleProvider,
            [NotNull] ResxEditorDeferredActionsDispatcher deferredActionsDispatcher)
            : base(solution)
        {
            myLifetime = lifetime;
            myLogger = logger;
            myResxEditorFactory = resxEditorFactory;
            myIconHost = iconHost;
            myDialogHost = dialogHost;
            myResxEditorFileChanger = resxEditorFileChanger;
            myShellLocks = shellLocks;
            myActionDefs = actionDefs;
            myActionGroupHost = actionGroupHost;
            myDataRuleProvider = dataRuleProvider;
            myDeferredActionsDispatcher = deferredActionsDispatcher;

            myLifetimes = new SequentialLifetimes(myLifetime);
            myResxEditorHostModel = solutionModel.GetCurrentSolution().GetResxEditorHost();

            // All frontend subscriptions live as long as the component lifetime. The argument of
            // the select-group signal is the file path passed to ShowFileInResxEditor.
            myResxEditorHostModel.OpenEditorFromFrontend.Advise(myLifetime, arg => ActivateResxEditor());
            myResxEditorHostModel.ForceEditorInitialization.Advise(myLifetime, arg => InitializeEditor());
            myResxEditorHostModel.OpenEditorFromFrontendAndSelectGroup.Advise(myLifetime, arg =>
            {
                ShowFileInResxEditor(arg, myLifetime);
            });
        }

        /// <summary>
        /// Differs from ActivateResxEditor only in which backend-to-frontend signal fires after
        /// initialization.
        /// </summary>
        public override void ShowResxEditor(bool preselectGroups = true)
        {
            InitializeEditor(preselectGroups);
            myResxEditorHostModel.OpenEditorFromBackend.Fire(Unit.Instance);
        }

        public void ActivateResxEditor(bool preselectGroups = true)
        {
            InitializeEditor(preselectGroups);
            myResxEditorHostModel.ActivateEditorFromBackend.Fire(Unit.Instance);
        }

        /// <summary>
        /// Only the call made while myWrappedModel is null creates the view model and subscribes
        /// the returned grid to its Model changes. Every later model value then replaces the
        /// element in that grid.
        /// </summary>
        public BeControl GetEditorContent(bool preselectGroups)
        {
            var grid = BeControls.GetEmptyGrid(GridOrientation.Vertical, BeMarginType.SHELL);
            if (myWrappedModel is null)
            {
                // The preselection flag is set on the factory before Create is called.
                myResxEditorFactory.PreselectGroups.SetValue(preselectGroups);
                myWrappedModel = myResxEditorFactory.Create(myLifetime, null, myResxEditorHostModel, true);
                myWrappedModel.Model.ForEachValue(myLifetime, (modelLt, automation) =>
                {
                    // Taking the next lifetime ends the previous content's lifetime before the new
                    // content is built into the grid.
                    var lt = myLifetimes.Next();
                    var content = CreateContent(lt, myWrappedModel.Model.Value);
                    grid.SetElement(content);
                });
            }

            return grid;
        }

        [NotNull]
        private BeControl CreateContent(Lifetime lifetime, [NotNull] IAutomation automation)
        {
            switch (automation)
            {
                case LoadingViewModel loadingViewModel:
                    return BeCreationExtensions.GetBeLabel(Strings.WaitingForCaches_Text);
                case ResxEditorModel model:
                    LogModel(model, myLogger);

                    // The data rule context is registered only for this content's lifetime, so it
                    // is dropped when the content is rebuilt.
                    myDataRuleProvider.RegisterContext(lifetime, model.Context);

                    return ResxEditorBuilder.Build(lifetime, model, myIconHost, myDialogHost, myResxEditorFileChanger,
                        myShellLocks, myActionDefs, myActionGroupHost);
                default:
                    // Any other automation type shows a label naming that type, without throwing.
                    return BeCreationExtensions.GetBeLabel(Strings.UnknownModel__Text.Format(automation.GetType()));
            }
        }

        /// <summary>
        /// Queues the whole selection under shell locks. If the path does not resolve to a source
        /// file, the queued action returns early and the editor is not activated.
        /// </summary>
        public void ShowFileInResxEditor(string filename, Lifetime lifetime)
        {
            myShellLocks.Queue(lifetime, "ShowResourceItemInResxEditor.Execute", () =>
            {
                ResxEditorResourceAggregatedResourceFileKey targetKey;
                // The project model and PSI lookups run under a read lock. Only the resulting key
                // leaves the lock, and the selection itself is deferred.
                using (ReadLockCookie.Create())
                {
                    // Parses the path as a local virtual path and picks the best project file
                    // among the items at that location. It then takes that file's primary PSI
                    // source file, and a null at any step leaves targetFile null.
                    var targetFile =
                        ourSolution.FindProjectItemsByLocation(filename.ParseVirtualPathSafe(InteractionContext.Local))
                            .OfType<IProjectFile>().SelectBestProjectFile()
                            ?.GetPrimaryPsiFile()?.GetSourceFile();
                    if (targetFile is null)
                        return;

                    targetKey = new ResxEditorResourceAggregatedResourceFileKey(targetFile);
                }
                myDeferredActionsDispatcher.WhenReady(context =>
                {
                    // A key that is not in the context's files leaves the selection unchanged.
                    if (context.Files.TryGetValue(targetKey, out var file))
                    {
                        // Either branch ends with only the target selected. For example, if A and
                        // B are selected and A is the target, B is cleared and A stays selected;
                        // if neither is selected, Clear fires and then A is selected.
                        if (!file.IsSelected.Value)
                        {
                            context.Clear.Fire();
                            file.IsSelected.SetValue(true);
                        }
                        else
                        {
                            foreach (var (key, value) in context.Files)
                            {
                                value.IsSelected.SetValue(Equals(key, targetKey));
                            }
                        }
                    }
                });
                // Activates the editor with group preselection off, after the selection has been
                // handed to the dispatcher.
                ActivateResxEditor(false);
            });
        }

        /// <summary>
        /// Returns early unless trace logging is enabled, so the tree walk in DumpModel is skipped
        /// otherwise.
        /// </summary>
        private static void LogModel([NotNull] ResxEditorModel model, [NotNull] ILogger logger)
        {
            if (!logger.IsTraceEnabled())
                return;
            logger.Trace($"LogModel {DumpModel(model)}");
        }

        /// <summary>
        /// Walks only the files tree recursively, writing one line per node and indenting by depth
        /// with spaces. A root gets one space and its child gets two; a node with a null DataValue
        /// prints "null".
        /// </summary>
        private static string DumpModel([NotNull] ResxEditorModel model)
        {
            var sb = new StringBuilder();

            void DumpNode(JetBrains.Application.UI.TreeModels.New.ITreeModelNode node, int indent)
            {
                sb.AppendLine($"{new string(' ', indent)}{node.DataValue?.ToString() ?? "null"}");
                foreach (var child in node.Children)
                {
                    DumpNode(child, indent + 1);
                }
            }

            sb.AppendLine("Files begin");
            foreach (var root in model.Files.Roots)
            {
                DumpNode(root, 1);
            }

            sb.AppendLine("Files end");

            return sb.ToString();
        }

        /// <summary>
        /// Clears the protocol model's Content by setting it to null.
        /// </summary>
        private void ResetContent()
        {
            myResxEditorHostModel.Content.Value = null;
        }
    }
}
