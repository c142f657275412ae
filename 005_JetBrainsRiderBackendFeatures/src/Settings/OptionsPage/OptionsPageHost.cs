/*
 * Links the protocol settings model to options dialog automation. Once the shell container is
 * composed, it watches the options dialog and keyword dialog properties. For each dialog that
 * appears, it creates an automation wrapper under a fresh lifetime and sends the save layers to
 * the client. It routes save, save-to-layer and cancel signals to the wrapper's commands, and each
 * save raises OnSave. Page content is built lazily: page ids the client loads are queued and
 * selected one by one in the wrapper. When the wrapper reports a page in context, its converted
 * content and search keywords are written back to that page's body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.Environment;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.Settings;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Model;
using JetBrains.TextControl;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.TextControl.DataContext;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage
{
  [ShellComponent]
  internal class OptionsPageHost : ISettingsDialogEvents
  {
    [NotNull] private readonly OptionsDialogOwner myOptionsDialogOwner;
    [NotNull] private readonly SettingsViewModel mySettingsViewModel;
    [NotNull] private readonly PageConverter myPageConverter;
    [NotNull] private readonly IThreading myThreading;
    [NotNull] private readonly ILogger myLogger;
    [NotNull] private readonly RiderOptionsPageKeywordsCollector myKeywordsCollector;
    [NotNull] private readonly IReadOnlyList<IOptionPageHostCustomize> myOptionPageHostCustomization;

    [NotNull] private readonly JetBrains.Collections.Viewable.Signal<Unit> myOnSaveSignal;

    [NotNull] public ISource<Unit> OnSave => myOnSaveSignal;

    public OptionsPageHost(Lifetime lifetime,
      [NotNull] OptionsDialogOwner optionsDialogOwner, 
      [NotNull] SettingsViewModel settingsViewModel, 
      [NotNull] PageConverter pageConverter,
      [NotNull] IThreading threading,
      [NotNull] ILogger logger,
      [NotNull] RunningProducts runningProducts,
      [NotNull] RiderOptionsPageKeywordsCollector keywordsCollector,
      [NotNull] IReadOnlyList<IOptionPageHostCustomize> optionPageHostCustomization)
    {
      myPageConverter = pageConverter;
      myThreading = threading;
      myLogger = logger;
      myKeywordsCollector = keywordsCollector;
      myOptionPageHostCustomization = optionPageHostCustomization;
      myOptionsDialogOwner = optionsDialogOwner;
      mySettingsViewModel = settingsViewModel;
      myOnSaveSignal = new JetBrains.Collections.Viewable.Signal<Unit>();

      // Settings model subscriptions are set up only after the shell container is composed, under
      // the lifetime the callback supplies.
      runningProducts.ShellContainerComposed.WhenNotNull(lifetime, (lf, _) =>
      {
        logger.Info("Shell container has been composed. View settings model");
        ViewSettingsModel(lf);
      });
    }

    private void ViewSettingsModel(Lifetime lifetime)
    {
      // Each dialog kind has its own sequential lifetimes. Opening a new dialog ends the previous
      // dialog of the same kind and leaves the other kind untouched.
      var dialogLifetimes = new SequentialLifetimes(lifetime);
      var keywordDialogLifetimes = new SequentialLifetimes(lifetime);
      
      // Keyword dialogs are wired with onlyKeywords true, so PageConverter returns empty content
      // for converters that are not marked for keyword use.
      mySettingsViewModel.KeywordsDialog.Advise(lifetime, dialog =>
      {
        if (dialog is null)
        {
          Logger.LogError("keywordDialog == null");
          return;
        }

        SubscribeForDialog(dialog, keywordDialogLifetimes, onlyKeywords: true);
      });

      mySettingsViewModel.OptionsDialog.Advise(lifetime, dialog =>
      {
        if (dialog is null)
        {
          Logger.LogError("dialog == null");
          return;
        }

        SubscribeForDialog(dialog, dialogLifetimes, onlyKeywords: false);
      });
    }

    private void SubscribeForDialog(OptionsDialog dialog, SequentialLifetimes dialogLifetimes, bool onlyKeywords)
    {
      // Next terminates the previous dialog's lifetime, which drops its subscriptions before this
      // dialog is wired.
      var dialogLifetime = dialogLifetimes.Next();

      var layerDisplayName = dialog.Layer?.DisplayName;
      
      Func<Lifetime, DataContexts, IDataContext> getDataContextForOptionsDialog = null;
      
      // The dialog's data context comes from the current client's last focused text control when
      // there is one, and from application-wide state otherwise.
      var macCommandHandlingVm = Shell.Instance.GetComponent<ITextControlManager>().LastFocusedTextControlPerClient.ForCurrentClient();
      if (macCommandHandlingVm != null)
      {
        getDataContextForOptionsDialog = macCommandHandlingVm.ToDataContext();
      }
      else
      {
        getDataContextForOptionsDialog =
          (lifetime, contexts) => contexts.CreateOnApplicationWideState(lifetime);
      }

      OptionsDialogAutomation optionsWrapper = myOptionsDialogOwner.Create(dialogLifetime, layerDisplayName, getDataContextForOptionsDialog);

      // A close request advances the sequence, which ends this dialog's lifetime and every
      // subscription tied to it.
      optionsWrapper.CloseRequested.Advise(dialogLifetime, () => dialogLifetimes.Next());

      var layers = new List<SettingsLayer>();
      var saveToLayers = optionsWrapper.OptionsAutomation.SaveToLayers;
      // Save targets are sent to the client in ascending Priority order, and the default target is
      // left out of the list.
      foreach (var settingsSaveTarget in saveToLayers.ToList().OrderBy(x => x.Priority))
      {
        if (settingsSaveTarget.IsDefault)
          continue;

        var layer = new SettingsLayer(settingsSaveTarget.DisplayName.Value, settingsSaveTarget.OriginText.Value.TODO());
        layers.Add(layer);
      }

      dialog.SettingsLayerCollection.Value = new SettingsLayerCollection(layers);

      // The client names the target layer only by display name, so the first save target with an
      // equal name receives the save and OnSave fires. If no name matches, Logger.Fail reports it
      // and nothing is saved.
      dialog.SaveTo.Advise(dialogLifetime, protocolLayer =>
      {
        foreach (var optionsLayer in saveToLayers.ToList())
        {
          if (optionsLayer.DisplayName.Value != protocolLayer.DisplayName)
            continue;
          optionsWrapper.CommandSaveTo.Execute(optionsLayer);
          myOnSaveSignal.Fire();
          return;
        }

        Logger.Fail("Can't find layer with name {0}", protocolLayer.DisplayName);
      });
      dialog.Save.Advise(dialogLifetime, () =>
      {
        optionsWrapper.CommandSave.Execute(null);
        myOnSaveSignal.Fire();
      });
      dialog.Cancel.Advise(dialogLifetime, () => optionsWrapper.CommandCancel.Execute(null));

      // Customizations receive the wrapper only after the save and cancel handlers are attached.
      ProcessOptionsWrapper(dialog, optionsWrapper, dialogLifetime);

      
      // Selection starts empty and is later set only from the pending-id queue below.
      optionsWrapper.Model.Options.SelectPageRequested.Value = null;

      // Holds page ids the client has loaded but whose content has not been sent yet. Because it
      // is a hash set, a page loaded twice is queued once.
      var idsRequested = new CollectionEvents<PageId>(dialogLifetime, "IdsRequested", new JetHashSet<PageId>(), true);

      // Only additions queue a page; updates and removals in LoadedPages are ignored.
      dialog.LoadedPages.Advise(dialogLifetime, evt =>
        {
          if (evt.Kind == AddUpdateRemove.Add)
          {
            idsRequested.Add(evt.Key);
          }
        }
      );

      // This runs after every add or remove, so once a page is handled and removed, the next
      // pending id is selected. If the wrapper already has that page in context, no change event
      // would follow, so the content is produced directly.
      idsRequested.AddRemove.Advise(dialogLifetime, () =>
      {
        if (idsRequested.IsEmpty())
        {
          return;
        }

        // Takes the first id in set order, which is not necessarily the first id added.
        var pageId = idsRequested.First().Id;

        var elementById = optionsWrapper.Model.Options.OptionPagesTree.GetElementByID(pageId);
        optionsWrapper.Model.Options.SelectPageRequested.Value = elementById;

        if (optionsWrapper.OptionsAutomation.SelectedPageInContextForPreview.Value?.OptionsPageModel.Id == pageId)
          HandleNewSelectedPageInContextInUI(optionsWrapper.OptionsAutomation.SelectedPageInContextForPreview.Value);
      });
      // In the usual path, content is produced when the wrapper reports a new page in context
      // after a selection; null values are ignored.
      optionsWrapper.OptionsAutomation.SelectedPageInContextForPreview.Change.Advise(dialogLifetime, args =>
      {
        if (args.GetNewOrNull() is { } pageinctx)
          HandleNewSelectedPageInContextInUI(pageinctx);
      });


      void HandleNewSelectedPageInContextInUI(OptionsPageInOptionsContextAutomation pageinctx)
      {
        // The work is queued on the threading component under the dialog lifetime. A page in
        // context that is not pending sends nothing, so each requested page is built once.
        // Removing the id before building triggers selection of the next pending id. If the client
        // no longer lists the page, nothing is built.
        myThreading.ExecuteOrQueue(dialogLifetime, "CreateAutomationForOptionsPage", () =>
        {
          var pageId = new PageId(pageinctx.OptionsPageModel.Id);
          if (!idsRequested.Contains(pageId))
          {
            return;
          }

          idsRequested.Remove(pageId);

          if (!dialog.LoadedPages.TryGetValue(pageId, out var loadedPage))
          {
            return;
          }

          var optionsPage = pageinctx.GetOrCreateOptionsPage();
          // The dialog kind decides between full content and empty content, but keywords are
          // collected in both cases.
          var pageContent = myPageConverter.CreatePageContent(dialogLifetime, optionsPage, onlyKeywords);
          var pageInfo = new OptionsPageInfo(myKeywordsCollector.CollectKeywords(optionsPage), pageContent);
          loadedPage.Body.SetValue(pageInfo);
        });
      }
    }

    private void ProcessOptionsWrapper(OptionsDialog dialog, OptionsDialogAutomation optionsWrapper, Lifetime dialogLifetime)
    {
      // Each customization runs inside myLogger.Catch, so an exception in one is logged and the
      // remaining customizations still run.
      foreach (var customization in myOptionPageHostCustomization)
      {
        myLogger.Catch(() => customization.ProcessOptionsWrapper(dialog, optionsWrapper, dialogLifetime));
      }
    }
  }
}
