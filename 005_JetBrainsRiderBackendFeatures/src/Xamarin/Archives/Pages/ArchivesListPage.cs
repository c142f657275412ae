/*
 * Shows the project archives built for the current solution, shows details of the selected one,
 * and lets the user go on to a publisher-specific signing page. CreateFor collects archives from
 * every loader, keeps those whose solution path matches this solution, and sorts them newest
 * first. Initialize loads them into an observable list and a selection property. GetPageContents
 * builds the grid, the detail panel and an optional notice, and enables Continue only while
 * GetPublisher finds a publisher for the selection. Context-menu actions reach the page through a
 * data constant registered on the grid, and ProcessPageFlowAsync navigates to the chosen
 * publisher's page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Actions;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Features.Xamarin.Android.Archives;
using JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Archives.Pages
{
    /// <summary>
    /// Dialog page whose selection state is shared by the grid, the detail panel, the nested
    /// context actions and the page flow.
    /// </summary>
    public sealed class ArchivesListPage : XamarinDialogPage
    {
        [NotNull] private readonly ISolution mySolution;
        /// <summary>
        /// Copy of the loaded archives that outlives a single Initialize; deletions are removed
        /// here so a re-initialized page does not show them again.
        /// </summary>
        [NotNull] private readonly List<IProjectArchive> myOriginArchives;
        /// <summary>
        /// When non-null, the page was opened right after an archive was made, and a coloured
        /// notice about it is added above the list.
        /// </summary>
        [CanBeNull] private readonly ProjectArchiveInfo myJustArchivedProjectOrNull;
        /// <summary>
        /// Publishers are resolved once in the constructor and matched against each selected
        /// archive by GetPublisher.
        /// </summary>
        [NotNull] private readonly List<IProjectArchivePublisher> myPublishers;

        /// <summary>
        /// Created only on the first Initialize and kept afterwards, so the keystore read is
        /// started once and later handed to an Android signing page.
        /// </summary>
        private AsyncKeystore myAndroidKeystoreLoader;

        /// <summary>
        /// Holds MissingProjectArchive.Instance rather than null when nothing is selected; every
        /// consumer tests for that sentinel.
        /// </summary>
        private IProperty<IProjectArchive> mySelectedArchive;
        /// <summary>
        /// The rows shown by the grid; rebuilt from myOriginArchives on each Initialize.
        /// </summary>
        private ListEvents<IProjectArchive> myVisibleArchives;

        /// <summary>
        /// Key under which the page itself is placed into action data contexts, so the static
        /// action classes can reach its private state.
        /// </summary>
        private static readonly DataConstant<ArchivesListPage> ourArchivesPageDataConstant = 
            new DataConstant<ArchivesListPage>("ArchivesPageContext");

        /// <summary>
        /// Action group used as the grid's context menu; its constructor parameters name the reveal
        /// and remove actions it holds.
        /// </summary>
        [ActionGroup]
        public class ArchivesGroupActions : IAction
        {
            public ArchivesGroupActions(RevealArchiveContextAction revealArchiveAction, RemoveArchiveContextAction removeArchiveAction)
            {
            }
        }

        [Action(
            typeof(Strings),
            "RevealArchiveActionText")]
        public class RevealArchiveContextAction : IExecutableAction
        {
            /// <summary>
            /// Enabled only when the context carries this page and the selection is a real archive;
            /// a missing page yields null, which the pattern also rejects.
            /// </summary>
            public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
            {
                var parameter = context.GetData(ourArchivesPageDataConstant);
                return parameter?.mySelectedArchive.Value is not (null or MissingProjectArchive);
            }

            public void Execute(IDataContext context, DelegateExecute nextExecute)
            {
                var archivesPageViewModel = context.GetData(ourArchivesPageDataConstant);
                var archive = archivesPageViewModel?.mySelectedArchive.Value;
                if (archive is null or MissingProjectArchive)
                    return;

                // Opens the file location of the selected archive's root.
                Shell.Instance.GetComponent<ICommonLocateFile>().LocateFile(archive.Root);
            }
        }

        [Action(
            typeof(Strings),
            "RemoveArchiveActionText",
            Icon = typeof(CommonThemedIcons.Remove))]
        public class RemoveArchiveContextAction : IExecutableAction
        {
            public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
            {
                var parameter = context.GetData(ourArchivesPageDataConstant);
                return parameter?.mySelectedArchive.Value is not (null or MissingProjectArchive);
            }

            public void Execute(IDataContext context, DelegateExecute nextExecute)
            {
                var archivesPageViewModel = context.GetData(ourArchivesPageDataConstant);
                var selectedArchive = archivesPageViewModel?.mySelectedArchive.Value;
                if (selectedArchive is null or MissingProjectArchive)
                    return;

                // Asks for confirmation, naming the archive and its creation date, before anything
                // is deleted.
                var continue_ = MessageBox.ShowOKCancel(
                    Strings.Remove__FromDisk_Text.Format(
                        selectedArchive.Name.NON_LOCALIZABLE(), 
                        selectedArchive.CreationDate.ToString().NON_LOCALIZABLE()),
                    Strings.Remove_Caption);
                if (!continue_)
                    return;
            
                // Deletes the archive from disk first, then drops it from both lists so the UI
                // matches the disk.
                selectedArchive.Root.Delete();
            
                archivesPageViewModel.myOriginArchives.Remove(selectedArchive);

                var itemIndex = archivesPageViewModel.myVisibleArchives.IndexOf(selectedArchive);
                // If the archive was not among the visible rows there is no selection to move, so
                // the method stops here.
                if (itemIndex == -1)
                    return;
            
                archivesPageViewModel.myVisibleArchives.Remove(selectedArchive);
                // Selection moves to the row above the removed one. Removing index 2 from [a, b,
                // c, d] selects b at index 1. Removing index 0 gives -1, so the new first row is
                // chosen. If the list is now empty, the sentinel is selected.
                var nextItemIndex = itemIndex - 1;
                var nextItem = (nextItemIndex >= 0 && nextItemIndex < archivesPageViewModel.myVisibleArchives.Count) 
                    ? archivesPageViewModel.myVisibleArchives[nextItemIndex] 
                    : archivesPageViewModel.myVisibleArchives.FirstOrDefault() ?? MissingProjectArchive.Instance;
                archivesPageViewModel.mySelectedArchive.Value = nextItem;
            }
        }
    
        /// <summary>
        /// Supplies the page under ourArchivesPageDataConstant to the grid's data context, which is
        /// how the reveal and remove actions find it.
        /// </summary>
        private sealed class ArchiveListDataRuleProvider : BeTreeGridDataRuleProvider<IProjectArchive>
        {
            [NotNull] private readonly ArchivesListPage myViewModel;

            public ArchiveListDataRuleProvider([NotNull] ArchivesListPage viewModel)
            {
                myViewModel = viewModel;
            }

            protected override IEnumerable<IDataRule> GetTreeDataRules()
            {
                yield return new DataRule<ArchivesListPage>(
                    ourArchivesPageDataConstant.Id,
                    ourArchivesPageDataConstant,
                    _ => myViewModel);
            }
        }

        /// <summary>
        /// Private; pages are built through CreateFor. The archive list is copied so removals do
        /// not touch the caller's list.
        /// </summary>
        private ArchivesListPage(
            [NotNull] ISolution solution, 
            [NotNull] IReadOnlyList<IProjectArchive> archives, 
            ProjectArchiveInfo justArchivedProjectOrNull = null) : base(solution.Locks)
        {
            mySolution = solution;
            myOriginArchives = archives.ToList();
            myPublishers = solution.GetComponents<IProjectArchivePublisher>().ToList();
            myJustArchivedProjectOrNull = justArchivedProjectOrNull;
        }

        public static ArchivesListPage CreateFor(ISolution solution, ProjectArchiveInfo justArchivedPackageInfo = null)
        {
            // Collects archives from every registered loader, keeps those whose SolutionPath
            // equals this solution's native file path, and orders them newest first.
            var rawArchives = solution.GetComponents<IProjectArchiveLoader>().SelectMany(loader => loader.LoadArchives());
            var filteredArchives = rawArchives.Where(x => x.SolutionPath.Equals(solution.SolutionFilePath.ToNativeFileSystemPath()));
            var accessibleArchives = filteredArchives.OrderByDescending(arch => arch.CreationDate).ToList();
            return new ArchivesListPage(solution, accessibleArchives, justArchivedPackageInfo);
        }

        public override void Initialize(
            Lifetime pageLifetime,
            Lifetime dialogLifetime,
            [NotNull] DialogWindowAsyncEvents dialog,
            bool hasPreviousPages)
        {
            base.Initialize(pageLifetime, dialogLifetime, dialog, hasPreviousPages);
            // Both reactive objects live for the page lifetime, so each Initialize rebuilds them
            // from myOriginArchives. The first row, the newest archive, becomes the initial
            // selection.
            myVisibleArchives = new ListEvents<IProjectArchive>(pageLifetime, "Archives");
            mySelectedArchive = new Property<IProjectArchive>(pageLifetime, "SelectedArchive", MissingProjectArchive.Instance);
            myVisibleArchives.AddRange(myOriginArchives);
            mySelectedArchive.Value = myVisibleArchives.FirstOrDefault() ?? MissingProjectArchive.Instance;
            CancelButtonText.SetValue(Strings.Close_Text);
            // Cancel is hidden and Continue stays disabled until the selection handler in
            // GetPageContents finds a publisher.
            CancelButtonVisibility.SetValue(false);
            ContinueButtonText.SetValue(Strings.SignAndPublish_Text);
            ContinueButtonEnabled.SetValue(false);
            if (myAndroidKeystoreLoader == null)
            {
                // Bound to the dialog lifetime, not the page lifetime, so the keystore read
                // survives moving to the signing page.
                myAndroidKeystoreLoader = AndroidPackingTools.StartReadKeystore(DialogLifetime, Locks);
            }
        }

        public override BeControl GetPageContents()
        {
            var iconHost = Shell.Instance.GetComponent<IconHost>();
            var archivesTree = CreateArchivesListView();
            var archiveInfoUI = CreateSelectedArchiveInfo();
            var iconContainer = BeControls.GetGrid(GridOrientation.Vertical);
            var iconAndInfo = BeControls.GetGrid(GridOrientation.Horizontal)
                    .AddElement(BeControls.GetGrid(GridOrientation.Vertical).AddElement(iconContainer, BeSizingType.Fill), BeSizingType.Fill)
                    .AddElement(archiveInfoUI, BeSizingType.Fill);
        
            // On each selection change, the sentinel collapses the detail panel and disables
            // Continue. A real archive shows the panel and its large icon, and Continue is enabled
            // only if GetPublisher returns a publisher.
            mySelectedArchive.Change.Advise_HasNew(PageLifetime, args =>
            {
                if (mySelectedArchive.Value is MissingProjectArchive)
                {
                    iconAndInfo.Visible.Value = ControlVisibility.Collapsed;
                    ContinueButtonEnabled.SetValue(false);
                }
                else
                {
                    iconAndInfo.Visible.Value = ControlVisibility.Visible;
                    var readyForPublishing = GetPublisher(args.New) != null;
                    ContinueButtonEnabled.SetValue(readyForPublishing);
                    iconContainer.SetElement(
                        mySelectedArchive.Value.LargePackageIcon?.GetBeIcon(iconHost));
                }
            });
            var listAndInfoGrid = BeControls.GetEmptyGrid(GridOrientation.Vertical);

            // The notice row is inserted before the grid only when the page follows a fresh
            // archiving run.
            if (myJustArchivedProjectOrNull != null)
            {
                var noticeGrid = CreateColoredNotification(iconHost);
                listAndInfoGrid.AddElement(noticeGrid.WithMargin(BeMargins.Create(BeMarginType.None, 0, 0, 0, 0), default), BeSizingType.Fill);
            }
            
            return listAndInfoGrid.AddElements(
                (archivesTree.WithMargin(BeMargins.Create(BeMarginType.All, 0, 0, 0, 1), default), BeSizingType.Auto),
                (iconAndInfo.WithMargin(BeMargins.Create(BeMarginType.All, 0, 1, 0, 1), default), BeSizingType.Fill)
            );
        }
    
        private BeControl CreateColoredNotification(IconHost iconHost)
        {
            // Fixed colour pair used as the notice background.
            var dual = new DualColor(
                new RgbaColor(187, 187, 187, 255), 
                new RgbaColor(28, 57, 86, 255));
            return BeControls.GetGrid(GridOrientation.Horizontal)
                .AddElement(BeControls.GetBeLabel(
                        Strings.ArchivesListPage_Notification.Format(
                            myJustArchivedProjectOrNull?.ArchiveTypeName,  
                            myJustArchivedProjectOrNull?.ProjectName),
                        iconHost.Transform(myJustArchivedProjectOrNull?.SmallIconId)).WithMargin(BeMargins.Create(7, 7, 2, 7), default),
                    BeSizingType.Fill)
                .WithColor(dual, PageLifetime);
        }

        public override async Task<PageResult> ProcessPageFlowAsync()
        {
            // Waits until the user acts on the page. Then a signing page is requested from the
            // publisher matching the current selection.
            await base.WaitForUserActionAsync();
            
            var selectedArchive = mySelectedArchive.Value;
            var signingPage = selectedArchive != null ? GetPublisher(selectedArchive)?.CreatePublishPage(selectedArchive, mySolution) : null;

            // An Android signing page receives the keystore loader started in Initialize, so the
            // keystore is not read a second time.
            if (signingPage is AndroidSignForPublishSettingsPage androidSignPage)
            {
                androidSignPage.KeystoreEntriesLoader = myAndroidKeystoreLoader;
            }
            
            // Without an applicable publisher or page, the dialog stays on this page instead of
            // navigating.
            return signingPage != null ? PageResult.NavigateTo(signingPage) : PageResult.RepeatThisPage;
        }

        [CanBeNull]
        private IProjectArchivePublisher GetPublisher([CanBeNull] IProjectArchive archive)
        {
            // The sentinel and null have no publisher. Otherwise SingleItem picks from the
            // publishers whose IsApplicable accepts the archive.
            return (archive is null or MissingProjectArchive)
                ? null
                : myPublishers.Where(x => x.IsApplicable(archive)).SingleItem();
        }

        private static string ShortenPath(IProjectArchive p)
        {
            // A trailing separator is appended when missing, so the root reads as a folder, before
            // the path is shortened to a 70-character limit with "...".
            if (p == null) return null;
            var fullPath = p.Root.FullPath;
            if (!fullPath.EndsWith(FileSystemDefinition.DirectorySeparatorString) && !fullPath.EndsWith(FileSystemDefinition.AltDirectorySeparatorString))
                fullPath += FileSystemDefinition.GetPathSeparator(InteractionContext.SolutionContext);
            return XamarinFilePathTools.ShortenPath(fullPath, 70, "...");
        }

        private BeSpanGrid CreateSelectedArchiveInfo()
        {
            // Link text follows the selection through Select, showing an empty string when
            // ShortenPath gives null. Clicking reveals the selected root in the system file
            // browser.
            var platform = BeControls.GetLinkButton(
                mySelectedArchive.Select(PageLifetime, "BeLinkButton.Select", v => ShortenPath(v).NON_LOCALIZABLE() ?? "".NON_LOCALIZABLE()),
                PageLifetime, () =>
                {
                    ProjectArchiveTools.TryRevealPathInFinderOrExplorer(mySelectedArchive.Value.Root);
                });
            // The tooltip keeps the full, unshortened root path for the current selection.
            mySelectedArchive.FlowIntoRd(PageLifetime, platform.Tooltip, s => s.Root.FullPath.NON_LOCALIZABLE());

            // Four labelled rows bound to the selection: identifier, creation date, version and
            // location, laid out as an auto-width label column and a filling value column.
            return BeControls.GetGrid(GridOrientation.Vertical).AddElements(
                ArchivesBeControlsFactory.GetRichText<IProjectArchive>(mySelectedArchive, PageLifetime, p => p?.ProjectId.NON_LOCALIZABLE(), style: new TextStyle(
                        JetFontStyles.Bold))
                    .WithDescription(Strings.Identifier_Text, PageLifetime),
                ArchivesBeControlsFactory.GetRichText<IProjectArchive>(mySelectedArchive, PageLifetime, ProjectArchiveTools.GetPresentableCreationDate, style: new TextStyle(JetFontStyles.Bold))
                    .WithDescription(Strings.CreationDate_Text, PageLifetime),
                ArchivesBeControlsFactory.GetRichText<IProjectArchive>(mySelectedArchive, PageLifetime, p => p?.Version.NON_LOCALIZABLE(), style: new TextStyle(
                        JetFontStyles.Bold))
                    .WithDescription(Strings.Version_Text, PageLifetime),
                platform.WithDescription(Strings.Location_Text, PageLifetime)
            ).WithColumnsFeelingLucky("auto, *");
        }

        private BeTreeGrid CreateArchivesListView()
        {
            var archivesGroupActionId = Shell.Instance.GetComponent<ActionDefs>().GetActionId<ArchivesGroupActions>();
            // Each column spec is "title,width". The Id column takes the remaining width with "*",
            // and the rest size to content.
            var archivesTreeConfig = new TreeConfiguration(new[]
                {
                    Strings.ArchivesListPage_Platform_Title + ",auto",
                    Strings.ArchivesListPage_Name_Title + ",auto",
                    Strings.ArchivesListPage_Id_Title + ",*",
                    Strings.ArchivesListPage_Version_Title + ",auto", 
                    Strings.ArchivesListPage_Date_Title + ",auto"
                })
                .WithContextMenu(Shell.Instance.GetComponent<ActionGroupHost>(), archivesGroupActionId);
            // Single-selection grid bound to mySelectedArchive and myVisibleArchives. Each row
            // builds five cells in the same order as the column titles, and
            // MissingProjectArchive.Instance stands for no selection.
            var archivesTree = mySelectedArchive.GetSingleSelectionBeList(myVisibleArchives, PageLifetime, (_, e, _) =>
            {
                var icon = e.SmallPackageIcon?.GetIcon(Shell.Instance.GetComponent<IconHost>());
                return new List<BeControl>()
                {
                    e.Platform.NON_LOCALIZABLE().GetBeLabel(icon).WithMargin(BeMargins.Create(BeMarginType.All, 1, 0, 2, 0)),
                    e.Name.NON_LOCALIZABLE().GetBeLabel().WithMargin(BeMargins.Create(BeMarginType.All, 0, 0, 2, 0)),
                    e.ProjectId.NON_LOCALIZABLE().GetBeLabel().WithMargin(BeMargins.Create(BeMarginType.All, 0, 0, 1, 0)),
                    e.Version.NON_LOCALIZABLE().GetBeLabel().WithMargin(BeMargins.Create(BeMarginType.All, 0, 0, 2, 0)),
                    ProjectArchiveTools.GetPresentableCreationDate(e).GetBeLabel().WithMargin(BeMargins.Create(BeMarginType.All, 0, 0, 3, 0)),
                };
            }, archivesTreeConfig, "", MissingProjectArchive.Instance);
            // Registers the data rule provider on the grid so context-menu actions opened on it
            // can resolve this page.
            archivesTree.RegisterDataRulesProvider(PageLifetime, Shell.Instance.GetComponent<BeControlsDataRuleProvider>(),
                new ArchiveListDataRuleProvider(this));

            return archivesTree;
        }
    }
}
