/*
 * Runs the dialog page that signs and publishes an Android archive. The constructor marks the
 * archive as signed when it has a last used keystore. Initialize picks a free export folder and
 * starts loading keystore entries if no loader was supplied. GetPageContents shows either a signed
 * notice or a keystore list that fills in once loading ends. ProcessPageFlowAsync waits for the
 * user until a publish executor exists, asking for a password when unsigned, then moves to
 * XamarinPublishArchivePage. The list's context menu action finds this page through a data rule
 * keyed by ourPageDataConstant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.Application.UI.ActionsRevised.Menu;
using JetBrains.Application.UI.ActionSystem.ActionsRevised.Menu;
using JetBrains.Application.UI.Actions;
using JetBrains.Application.UI.Actions.ActionManager;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Actions;
using JetBrains.Rider.Backend.Features.Xamarin.Archives.Pages;
using JetBrains.Rider.Backend.Features.Xamarin.XamarinDialogUi;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.Media;

namespace JetBrains.Rider.Backend.Features.Xamarin.Android.Archives
{
  internal class AndroidSignForPublishSettingsPage : XamarinDialogPage
  {
    [NotNull] private readonly AndroidProjectArchive myArchive;
    /// <summary>
    /// True when LastUsedKeystore is non-empty. It picks the notice or the keystore list in
    /// GetPageContents, and whether publishing asks for a keystore entry and password.
    /// </summary>
    private readonly bool myArchiveSigned;
    [NotNull] private readonly string myArchiveTypeShortName;
    [NotNull] private readonly IDialogHost myDialogHost;
    [NotNull] private readonly IconHostBase myIconHost;
    [NotNull] private readonly ISolution mySolution;

    private Property<string> myExportPath;
    private Property<AndroidKeystoreEntry> mySelectedKeystoreEntry;
    /// <summary>
    /// Created only in the unsigned branch of GetPageContents. DrawKeystoreEntries and
    /// ShowNewKeyDialog use it, and both are reached only from that branch.
    /// </summary>
    private ListEvents<AndroidKeystoreEntry> myShowedEntries;

    public AndroidSignForPublishSettingsPage([NotNull] AndroidProjectArchive archive, [NotNull] ISolution solution,
      [NotNull] IconHostBase iconHost, [NotNull] IDialogHost dialogHost) : base(solution.Locks)
    {
      myArchive = archive;
      mySolution = solution;
      myArchiveTypeShortName = archive.AndroidArchiveType.ToExtension().ToUpper();
      myIconHost = iconHost;
      myDialogHost = dialogHost;
      myArchiveSigned = archive.LastUsedKeystore.IsNotEmpty();
    }

    /// <summary>
    /// Can be set before Initialize. Otherwise Initialize starts a read bound to the dialog
    /// lifetime, and the ??= keeps an existing loader when the page is initialized again.
    /// </summary>
    [CanBeNull]
    public AsyncKeystore KeystoreEntriesLoader { get; set; }

    public override void Initialize(Lifetime pageLifetime, Lifetime dialogLifetime, [NotNull] DialogWindowAsyncEvents dialog,
      bool hasPreviousPages)
    {
      base.Initialize(pageLifetime, dialogLifetime, dialog, hasPreviousPages);
      KeystoreEntriesLoader ??= AndroidPackingTools.StartReadKeystore(dialogLifetime, Locks);

      // MelbeTra disable once PossibleNullReferenceException
      var parentDir = myArchive.Root.Parent;
      // The default target is a sibling of the archive root named after the archive. While that
      // folder exists a counter is appended: with Name "App", if "App" and "App1" exist, the
      // result is "App2".
      var exportPath = parentDir / myArchive.Name;
      var attempt = 1;
      while (exportPath.ExistsDirectory)
        exportPath = parentDir / (myArchive.Name + attempt++);

      myExportPath = new Property<string>(PageLifetime, "ExportPath", exportPath.FullPath);
      mySelectedKeystoreEntry = new Property<AndroidKeystoreEntry>(pageLifetime, "KeystoreEntry");

      ContinueButtonText.SetValue(Strings.Publish__Text.Format(myArchiveTypeShortName.NON_LOCALIZABLE()));
      // Back is shown only when earlier pages exist to return to.
      if (hasPreviousPages)
      {
        BackButtonText.SetValue(Strings.Back_Text);
        BackButtonVisibility.SetValue(true);
      }
    }

    public override BeControl GetPageContents()
    {
      var beGrid = ArchivesBeControlsFactory.CreateArchiveControls(PageLifetime, myArchive)
        .AddElement(BeControls.GetHeader(Strings.Signing_Text));

      if (myArchiveSigned)
      {
        var successIcon = myIconHost.Transform(CommonThemedIcons.Success.Id);
        beGrid.AddElement(BeCreationExtensions.GetBeLabel(Strings._AlreadySignedWith_Keystore_Text
          .Format(myArchiveTypeShortName.NON_LOCALIZABLE(), myArchive.LastUsedKeystore.NON_LOCALIZABLE()), successIcon));
      }
      else
      {
        myShowedEntries = new ListEvents<AndroidKeystoreEntry>(PageLifetime, "KeystoreEntries");
        // Continue stays disabled until a keystore entry is selected. Only non-null selections are
        // handled below, so once enabled it is not disabled again here.
        ContinueButtonEnabled.SetValue(false);

        // Holds a loading label until DrawKeystoreEntries swaps in the list.
        var signGrid = CreateSignGrid();
        beGrid.AddElement(signGrid, BeSizingType.Fill);

        var signList = CreateSignList();

        // The gray hint is shown while keys load. It is cleared on the first non-null selection,
        // or replaced by a red error when no entries exist.
        var signError = new Property<RichText>(PageLifetime, "SignError", new RichText(Strings.ProcessKeys_Text, TextStyle.FromForeColor(JetRgbaColors.Gray)));

        mySelectedKeystoreEntry.Change.Advise(PageLifetime, v =>
        {
          if (v.HasNew && v.New != null)
          {
            signError.Value = string.Empty.NON_LOCALIZABLE();
            ContinueButtonEnabled.SetValue(true);
          }
        });
        beGrid.AddElement(signError.GetBeRichText(PageLifetime));

        // If loading already finished, entries are drawn at once. Otherwise GetEntries runs on a
        // background task and drawing is queued back through Locks; both are bound to
        // PageLifetime, so nothing runs once the page is gone.
        if (KeystoreEntriesLoader.IsKeystoreLoadCompleted)
        {
          var list = KeystoreEntriesLoader.GetEntries();
          DrawKeystoreEntries(list, signGrid, signList, signError);
        }
        else
        {
          Locks.Tasks.Queue(PageLifetime, () =>
          {
            var list = KeystoreEntriesLoader.GetEntries();
            Locks.Queue(PageLifetime, "Process keys", () =>
            {
              DrawKeystoreEntries(list, signGrid, signList, signError);
            });
          });
        }
      }

      // The export path control is added in both branches, so the path can be edited whether or
      // not the archive is signed.
      beGrid.AddElements(
        BeControls.GetHeader(Strings.PublishOptions_Text),
        ArchivesBeControlsFactory.CreateExportPathControl(PageLifetime, myExportPath)
      );

      return beGrid;
    }


    public override async Task<PageResult> ProcessPageFlowAsync()
    {
      AndroidPublishArchiveExecutor publishArchiveExecutor = null;
      // GetPublisherOrNull returns null when the password dialog is closed without OK. The loop
      // then waits for another Continue or Back click instead of leaving the page.
      while (publishArchiveExecutor == null)
      {
        if (await WaitForUserActionAsync() == DialogEventType.BackButtonClicked)
          return PageResult.NavigateBack;

        // Parses the path as the user left it in the export path control.
        var exportPath = FileSystemPath.TryParse(myExportPath.Value);
        publishArchiveExecutor = await GetPublisherOrNull(exportPath);
      }

      return PageResult.NavigateTo(new XamarinPublishArchivePage(mySolution, publishArchiveExecutor));
    }


    /// <summary>
    /// Adds the loaded entries, replaces the loading placeholder with the list and selects the
    /// first entry. With no entries the selection is null, a red error is shown and the new-key
    /// dialog opens.
    /// </summary>
    private void DrawKeystoreEntries(IReadOnlyCollection<AndroidKeystoreEntry> entries, BeGrid signGrid, BeToolbar signList, Property<RichText> signError)
    {
      myShowedEntries.AddRange(entries);
      signGrid.SetElement(signList, BeSizingType.Fill);
      mySelectedKeystoreEntry.Value = entries.FirstOrDefault();
      if (entries.IsEmpty())
      {
        signError.Value = new RichText(Strings.ThereIsNoKeyToSignSelected_Text, TextStyle.FromForeColor(JetRgbaColors.Red));
        ShowNewKeyDialog();
      }
    }


    [NotNull, ItemCanBeNull]
    private async Task<AndroidPublishArchiveExecutor> GetPublisherOrNull(FileSystemPath exportPath)
    {
      // A signed archive is published without a keystore entry or password.
      if (myArchiveSigned)
      {
        return new AndroidPublishArchiveExecutor(myArchive, exportPath, myArchive.AndroidArchiveType);
      }

      var password = new Property<string>(PageLifetime, "Sign Password", string.Empty);
      // Only the OK callback sets this flag, so closing the dialog any other way returns null.
      var passwordOkButtonWasPressed = false;
      await myDialogHost.ShowAsync(lifetime => BeControls.GetBePasswordTextBox(lifetime, password)
        .WithDescription(Strings._Password_Text, lifetime)
        .InDialog(Strings.EnterSignPassword_Caption, "SignPasswordDialog", DialogModality.ApplicationModal, BeControlSizes.GetSize(BeControlSizeType.NORMAL, BeControlSizeType.AUTO), persistenceMode: DialogLayoutPersistenceMode.PositionAndSize)
        .WithOkButton(lifetime, () => passwordOkButtonWasPressed = true));
      if (!passwordOkButtonWasPressed)
      {
        return null;
      }

      // Uses the entry selected at the moment of publishing together with the typed password.
      return new AndroidPublishArchiveExecutor(myArchive, exportPath, myArchive.AndroidArchiveType,
        mySelectedKeystoreEntry.Value, password.Value);
    }

    /// <summary>
    /// The dialog callback gets a keystore path on success; that keystore's entries are read and
    /// appended to the list without changing the selection. A null path means failure, and the tool
    /// output is shown as an error.
    /// </summary>
    private void ShowNewKeyDialog()
    {
      myDialogHost.Show(lifetime => NewSignKeyDialog.CreateNewKeyDialog(lifetime, Locks, (keystorePath, output) =>
      {
        if (keystorePath != null)
        {
          myShowedEntries.AddRange(AndroidPackingTools.ReadKeystore(keystorePath));
        }
        else
        {
          MessageBox.ShowError(output.NON_LOCALIZABLE(), Strings.UnableToCreateCertificate_Caption);
        }
      }));
    }

    /// <summary>
    /// Builds a single-selection grid bound to mySelectedKeystoreEntry and myShowedEntries. Name
    /// and Alias columns take star width and Expiration sizes to content. The grid gets a
    /// KeystoreGroupActions context menu and a toolbar with a create-key button.
    /// </summary>
    private BeToolbar CreateSignList()
    {
      var menu = Shell.Instance.GetComponent<ActionDefs>().GetActionId<KeystoreGroupActions>();
      var configuration = new TreeConfiguration(new[]
      {
        Strings.AndroidSignForPublishSettingsPage_Name_Title + ",*",
        Strings.AndroidSignForPublishSettingsPage_Alias_Title + ",*",
        Strings.AndroidSignForPublishSettingsPage_Expiration_Title + ",Auto"
      }).WithContextMenu(Shell.Instance.GetComponent<ActionGroupHost>(), menu);

      var beTreeGrid = mySelectedKeystoreEntry.GetSingleSelectionBeList(myShowedEntries, PageLifetime, (_, e, _) => new List<BeControl>
        {
          BeCreationExtensions.GetBeLabel(e.Keystore.NameWithoutExtension.NON_LOCALIZABLE())
            .WithMargin(BeMargins.Create(BeMarginType.Custom, 1, 0, 0, 0)),
          BeCreationExtensions.GetBeLabel(e.Alias.NON_LOCALIZABLE()),
          BeCreationExtensions.GetBeLabel(e.Expiration.NON_LOCALIZABLE())
            .WithMargin(BeMargins.Create(BeMarginType.Custom, 0, 0, 1, 0))
        }, configuration);
      // Lets context menu actions such as RevealKeystoreContextAction get this page from the data
      // context through ourPageDataConstant.
      beTreeGrid.RegisterDataRulesProvider(PageLifetime,
        Shell.Instance.GetComponent<BeControlsDataRuleProvider>(),
        new KeystoreListDataRuleProvider(this));

      var actionData = new TreeGridActionData<AndroidKeystoreEntry>(mySelectedKeystoreEntry, myShowedEntries, PageLifetime, myIconHost, beTreeGrid);

      var toolbar = beTreeGrid.InToolbar();
      // The toolbar follows the grid's enabled state.
      toolbar.Enabled.BindRd(PageLifetime, beTreeGrid.Enabled);
      toolbar.Extend(actionData);

      toolbar.AddButton(myIconHost.Transform(CommonThemedIcons.Create.Id),
        Strings.CreateANewKey_Button_ToolTip, ShowNewKeyDialog, PageLifetime);

      return toolbar;
    }

    [NotNull]
    private static BeGrid CreateSignGrid()
    {
      var label = BeCreationExtensions.GetBeLabel(Strings.LoadingSigningKeys_Text);
      label.Enabled.SetValue(false);
      var content = BeControls.GetGrid(GridOrientation.Horizontal).AddElements(
        (BeControls.GetSpacer(), BeSizingType.Fill),
        (label, BeSizingType.Fit),
        (BeControls.GetSpacer(), BeSizingType.Fill));
      return BeControls.GetGrid(GridOrientation.Vertical).AddElement(content, BeSizingType.Fill);
    }

    [ActionGroup(ActionGroupInsertStyles.Standard)]
    public class KeystoreGroupActions : IAction
    {
      public KeystoreGroupActions(RevealKeystoreContextAction revealKeystoreAction)
      {
      }
    }

    [Action(typeof(Strings), nameof(Strings.RevealKeystoreActionText))]
    public class RevealKeystoreContextAction : IExecutableAction
    {
      /// <summary>
      /// Enabled only when the page is reachable from the context and a keystore entry is selected.
      /// </summary>
      public bool Update(IDataContext context, ActionPresentation presentation, DelegateUpdate nextUpdate)
      {
        var model = context.GetData(ourPageDataConstant);
        return model?.mySelectedKeystoreEntry.Value != null;
      }

      /// <summary>
      /// Rechecks the selection, since it can change after Update, and locates the selected entry's
      /// keystore file.
      /// </summary>
      public void Execute(IDataContext context, DelegateExecute nextExecute)
      {
        var model = context.GetData(ourPageDataConstant);
        var selected = model?.mySelectedKeystoreEntry.Value;
        if (selected == null) return;
        Shell.Instance.GetComponent<ICommonLocateFile>().LocateFile(selected.Keystore);
      }
    }

    private sealed class KeystoreListDataRuleProvider : BeTreeGridDataRuleProvider<AndroidKeystoreEntry>
    {
      [NotNull] private readonly AndroidSignForPublishSettingsPage myViewModel;

      public KeystoreListDataRuleProvider([NotNull] AndroidSignForPublishSettingsPage viewModel)
      {
        myViewModel = viewModel;
      }

      protected override IEnumerable<IDataRule> GetTreeDataRules()
      {
        // Returns the page this provider was built with for the ourPageDataConstant key.
        yield return new DataRule<AndroidSignForPublishSettingsPage>(ourPageDataConstant.Id, ourPageDataConstant, _ => myViewModel);
      }
    }

    /// <summary>
    /// Key shared by the data rule and the action, so the action reads the same page the rule
    /// supplies.
    /// </summary>
    private static readonly DataConstant<AndroidSignForPublishSettingsPage> ourPageDataConstant = new("AndroidSignPageContext");
  }
}
