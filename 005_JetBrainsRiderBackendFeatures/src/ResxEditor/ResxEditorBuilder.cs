/*
 * Builds the RESX editor's UI: a splitter with the files panel on one side and the resource items
 * panel on the other. The items panel is a vertical grid that holds the items tree under a toolbar
 * of action buttons, toggle buttons and a search box. Each toggle button is bound to a boolean
 * property on the model's context for the given lifetime, which ties the toolbar state to the
 * editor's view and filter options.
 */
using JetBrains.Annotations;
using JetBrains.MelbeTra.I18n.Services.ResxEditor;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.I18n.Services.ResxEditor.Actions;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Application.Catalogs;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.ActionsRevised.Loader;
using JetBrains.Application.UI.Icons;
using JetBrains.Application.UI.Icons.CompiledIcons;
using JetBrains.Application.UI.Icons.Special.ThemedIcons;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.MelbeTra.I18n.Services.ResxEditor.Actions.Items;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ResxEditor
{
    internal class ResxEditorBuilder
    {
        /// <summary>
        /// Converts the model's files collection into a control and builds the items panel. It then
        /// joins the two in a split control that gives the files panel a 0.25 share and never
        /// persists its layout.
        /// </summary>
        [NotNull]
        public static BeControl Build(Lifetime lifetime, [NotNull] ResxEditorModel model,
            [NotNull] IIconHost iconHost, [NotNull] IDialogHost dialogHost,
            [NotNull] ResxEditorFileChanger resxEditorFileChanger, [NotNull] IShellLocks shellLocks,
            [NotNull] IActionDefs actionDefs, [NotNull] ActionGroupHost actionGroupHost)
        {
            var filesContent = ResxEditorModelFilesCollectionConverter.Convert(lifetime, model.Files, iconHost,
                dialogHost, resxEditorFileChanger, actionDefs, shellLocks, actionGroupHost);

            var itemsContent = GetItemsPanelContent(lifetime, model.Items, iconHost, actionDefs, actionGroupHost);

            var split = filesContent.GetSplitControl(itemsContent, 0.25f, false,
                SplitterLayoutPersistenceMode.DoNotPersistLayoutAtAll);
            // A fixed control ID lets this splitter be identified from outside this builder.
            split.ControlId.Value = "resxEditorSplitter";
            return split;
        }

        /// <summary>
        /// Puts the items tree into a star-sized grid so it fills the space left after the toolbar
        /// is docked on top.
        /// </summary>
        [NotNull]
        private static BeControl GetItemsPanelContent(Lifetime lifetime, [NotNull] ResxEditorItemsCollectionModel model,
            [NotNull] IIconHost iconHost, [NotNull] IActionDefs actionDefs, [NotNull] ActionGroupHost actionGroupHost)
        {
            var content = BeControls.GetGrid(GridOrientation.Vertical);
            content.AddElement(model.Tree, BeSizingType.STAR, BeAlignment.STRETCH);

            // The action group ID is sent to the host before any toolbar button that refers to
            // that group is added.
            var groupId = actionDefs.GetActionDef<ResxEditorItemsActionGroup>().ActionId;
            actionGroupHost.SendGroupId(groupId);

            var toolbar = content.InToolbar("resxEditorItemsToolbar", BeDock.TOP);
            // The search box writes into the context's SearchFilter, and that filter drives which
            // items the tree shows.
            var searchBox = BeControls.GetSearchBox(lifetime, model.Context.SearchFilter, Place.FirstColumn);
            // Separators split the toolbar into groups: resource refactorings, import and export,
            // column and display options, the errors and string-only filters, and finally search.
            return toolbar
                .AddActionButton(groupId, actionDefs.GetActionDef<AddNewResourceElementAction>().ActionId)
                .AddActionButton(groupId, actionDefs.GetActionDef<ResxEditorRenameAction>().ActionId)
                .AddActionButton(groupId, actionDefs.GetActionDef<ResxEditorMoveAction>().ActionId)
                .AddActionButton(groupId, actionDefs.GetActionDef<ResxEditorInlineAction>().ActionId)
                .AddActionButton(groupId, actionDefs.GetActionDef<ResxEditorSafeDeleteAction>().ActionId)
                .AddItem(BeControls.GetSeparator(GridOrientation.Horizontal))
                .AddActionButton(groupId, actionDefs.GetActionDef<ImportResourcesAction>().ActionId)
                .AddActionButton(groupId, actionDefs.GetActionDef<ExportResourcesAction>().ActionId)
                .AddItem(BeControls.GetSeparator(GridOrientation.Horizontal))
                .AddActionButton(groupId, actionDefs.GetActionDef<ChooseColumnsAction>().ActionId)
                .AddItem(CreateToggleButtonForAction(lifetime, iconHost, actionDefs.GetActionDef<ShowCommentsAction>(), model.Context.ShowComments))
                .AddItem(CreateToggleButtonForAction(lifetime, iconHost, actionDefs.GetActionDef<OrderByFullPathAction>(), model.Context.OrderByFullPath))
                .AddItem(BeControls.GetSeparator(GridOrientation.Horizontal))
                .AddItem(CreateToggleButtonForAction(lifetime, iconHost, actionDefs.GetActionDef<ShowOnlyErrorsAction>(), model.Context.ShowOnlyErrorsFilter))
                .AddItem(CreateToggleButtonForAction(lifetime, iconHost, actionDefs.GetActionDef<ShowOnlyStringResourcesAction>(), model.Context.ShowOnlyStringResourcesFilter))
                .AddItem(BeControls.GetSeparator(GridOrientation.Horizontal))
                .AddItem(searchBox)
                ;
        }
        
        /// <summary>
        /// Makes a toggle button that shows the action's icon and text. Its IsChecked state is
        /// bound to the given context property for the lifetime, so toggling the button changes
        /// that option.
        /// </summary>
        private static BeControl CreateToggleButtonForAction(Lifetime lifetime, IIconHost iconHost, IActionDefWithId actionDef, IProperty<bool> property)
        {
            var button = BeControls.GetToggleButton(
                BeControls.GetIcon(GetIcon(actionDef.IconType), iconHost),
                lifetime,
                actionDef.Text,
                string.Empty,
                null);
            property.Bind(lifetime, button.IsChecked);
            return button;
        }
        
        /// <summary>
        /// An action with no icon type gets the themed placeholder icon. Otherwise the compiled
        /// icon is looked up with OnError.Throw, so an unknown icon type raises an exception
        /// instead of falling back quietly.
        /// </summary>
        private static IconId GetIcon(PartCatalogType? iconType)
        {
            if (!iconType.HasValue)
                return SpecialThemedIcons.Placeholder.Id;

            return AnyCompiledIconClass.TryGetAnyCompiledIconClassId(iconType.Value, OnError.Throw);
        }
    }
}
