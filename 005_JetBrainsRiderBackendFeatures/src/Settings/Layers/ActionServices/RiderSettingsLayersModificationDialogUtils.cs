/*
 * Drives two settings-layer dialogs by assigning protocol models to `LayersModel` properties.
 * `ShowMoarDialog` lists every layer except the source as a pick list, then passes the chosen
 * layer to `copyTo`. `ShowDialog` turns a copy-settings view model into a
 * `SettingsSelectionDialog` and runs `onSuccess` when the dialog returns true. Each dialog gets a
 * nested lifetime that is terminated from its close handler, which ends the subscriptions and
 * bindings made for it. `BuildTree` and `BuildNode` mirror the snapshot tree recursively and bind
 * each node's check state in both directions.
 */
using System;
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Application.Communication;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.Settings.Storage.DefaultBody;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.Layers.Actions;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Platform;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Settings.Layers.ActionServices
{
  [ShellComponent]
  public class RiderSettingsLayersModificationDialogUtils: ISettingsCopier, ISettingsLayersModificationDialogOwner
  {
    private readonly LayersModel myLayersModel;
    private readonly IconHost myIconHost;

    public RiderSettingsLayersModificationDialogUtils(LayersModel layersModel, IconHost iconHost)
    {
      myLayersModel = layersModel;
      myIconHost = iconHost;
    }

    public void ShowMoarDialog(Lifetime lifetime, UserFriendlySettingsLayer sourceLayer, UserFriendlySettingsLayers layerman, IList<UserFriendlySettingsLayer> allLayers, WebProxySettingsReader webProxySettingsReader,
      IUIApplication application, InternKeyPathComponent interned, IDataContext context, Action<UserFriendlySettingsLayer, IDataContext> copyTo)
    {
      // The nested lifetime ends either when the caller's lifetime ends or when the close handler
      // terminates it.
      var ltDefinition = Lifetime.Define(lifetime);
      var lt = ltDefinition.Lifetime;
      var layers = new List<Layer>();
      var layersMapping = new Dictionary<LayerId, UserFriendlySettingsLayer>();
      // The ids are zero-based and the third `Layer` argument is one-based. The first listed layer
      // gets `LayerId(0)` and `counter` 1; the second gets `LayerId(1)` and 2.
      var counter = 0;
      foreach (var layer in allLayers)
      {
        // Reference comparison, so only the exact source layer object is left out of the list.
        if (layer == sourceLayer)
          continue;

        var newLayer = new LayerId(counter);
        ++counter;
        var riderLayer = new Layer(newLayer, false, counter);
        riderLayer.DisplayName.Value = layer.DisplayName.Value;
        riderLayer.OriginText.Value = layer.OriginText.Value;
        layers.Add(riderLayer);

        // Translates the id that the dialog sends back into the layer that `copyTo` receives.
        layersMapping[newLayer] = layer;
      }

      var model = new SelectLayerDialog(layers);

      model.Close.Advise(lt, selectedLayerId =>
      {
        // A null id means no layer was chosen, so nothing is copied.
        if (selectedLayerId == null)
          return;

        // An unknown id fails the assertion and ends the dialog's lifetime without copying.
        if (!layersMapping.TryGetValue(selectedLayerId, out var optionsDialogLayer))
        {
          Assertion.Fail($"can't find layer with id {selectedLayerId}");
          ltDefinition.Terminate();
          return;
        }

        // Copies into the chosen layer; the data context argument is passed as null.
        copyTo(optionsDialogLayer, null);
        ltDefinition.Terminate();
      });

      // Assigning the model is what presents the dialog.
      myLayersModel.SelectLayerDialog.Value = model;
    }

    public void ShowDialog(Lifetime lifetime, CopySettingsDialogAutomation viewModel, IDataContext context, Action onSuccess)
    {
      var ltDefinition = Lifetime.Define(lifetime);
      var lt = ltDefinition.Lifetime;
      var tree = BuildTree(lt, viewModel.Tree);
      var banner = myIconHost.Transform(viewModel.BannerIcon);
      var model = new SettingsSelectionDialog(viewModel.ModeDescription, viewModel.ModeName, banner, tree);
      // A null error shows as an empty string; otherwise the exception's message is shown.
      viewModel.Error.BindOneWay(lt, model.ErrorFullText, e => (e == null ? string.Empty : e.Message).NON_LOCALIZABLE(), logger: null);
      model.Close.Advise(lt, res =>
      {
        // `onSuccess` runs only on a true result, and it runs before the lifetime is terminated.
        if (res)
          onSuccess();
        ltDefinition.Terminate();
      });
      model.ShowError.Advise(lt, _ =>
      {
        // The show-error request is forwarded to the view model command, and the assertion checks
        // that the command is applicable first.
        Assertion.Assert(viewModel.CommandShowError.CanExecute(null), "try to execute not applicable command CommandShowError");
        viewModel.CommandShowError.Execute(null);
      });
      myLayersModel.SelectSettingsDialog.Value = model;
    }

    private static SettingsSelectionTree BuildTree(Lifetime lt, SettingsSnapshotTreeAutomationBase sourceTree)
    {
      var tree = new SettingsSelectionTree(null);
      // The handler runs for each value that `RootItems` takes, and `itemsLt` is the lifetime for
      // that value, so node bindings are tied to that set of items.
      sourceTree.RootItems.ForEachValue(lt, (itemsLt, items) =>
        {
          var nodesInTree = new List<SettingsSelectionTreeNodeViewModelBase>();
          // Null items produce a root with no children.
          foreach (var ddd in items ?? EmptyList<SettingsSnapshotTreeAutomationBase.ItemAutomation>.Instance)
          {
            nodesInTree.Add(BuildNode(itemsLt, ddd));
          }
          // Each new set of items replaces the whole root node rather than patching the existing
          // one.
          tree.Root.Value = new SettingsSelectionTreeNodeViewModel(nodesInTree, Strings.Root_Text, Strings.Root_Text);
        }
      );
      return tree;
    }

    private static SettingsSelectionTreeNodeViewModel BuildNode(Lifetime lifetime, SettingsSnapshotTreeAutomationBase.ItemAutomation sourceNode)
    {
      var children = new List<SettingsSelectionTreeNodeViewModelBase>();
      // Recursion builds children depth-first, before their parent node.
      foreach (var c in sourceNode.Children)
        children.Add(BuildNode(lifetime, c));
      var node = new SettingsSelectionTreeNodeViewModel(children, sourceNode.Name.IMPORTANT_TODO(), sourceNode.Description);
      // The two-way binding keeps the dialog's selection and the source tri-state in sync, for as
      // long as the given lifetime lasts.
      sourceNode.IsCheckedTriState.BindTwoWay(lifetime, node.IsSelected);
      return node;
    }
  }
}
