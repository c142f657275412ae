/*
 * Converts a backend code-style options page into the protocol model shown by the front end.
 * Convert builds a CodeStylePageContent by walking the page's entries recursively and turning each
 * one into a group option or a typed leaf option, with ids assigned by a single IdCreator whose
 * map later resolves front-end selections back to entries. Each leaf option is bound to its editor
 * view model, and every option also gets severity, enabled state, highlight and tooltip wiring.
 * Preview, .editorconfig notice, tip visibility and help or autodetect commands are mirrored
 * between page and model as well. All subscriptions live only as long as the lifetime passed to
 * Convert.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.DataContext;
using JetBrains.Application.I18n;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.UIAutomation;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.IDE.UI.Extensions;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Impl;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.EditorConfig;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors;
using JetBrains.MelbeTra.Psi.impl.EditorConfig;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Logging;
using Daemon = JetBrains.MelbeTra.Feature.Services.Daemon;
using IntentionsStrings = JetBrains.MelbeTra.Intentions.Resources.Strings;
using Severity = JetBrains.Rider.Model.Severity;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeStyle
{
    /// <summary>
    /// Shell-level converter that only claims CodeStylePage instances and produces the protocol
    /// content for them.
    /// </summary>
    [ShellComponent]
    internal class CodeStylePageConverter : IOptionPageConverter
    {
        /// <summary>
        /// Used to queue writes into protocol properties for preview, enabled state and severity,
        /// rather than setting them directly inside backend change handlers.
        /// </summary>
        private readonly ShellRdDispatcher myDispatcher;

        public CodeStylePageConverter(ShellRdDispatcher dispatcher)
        {
            myDispatcher = dispatcher;
        }

        public int Priority => 100;

        public bool IsApplicable(IOptionsPage page)
        {
            // Only a CodeStylePage qualifies; Convert depends on this check having passed.
            return page is CodeStylePage;
        }

        public OptionsPageContentBase? Convert(Lifetime lifetime, IOptionsPage page)
        {
            // The as-cast yields null for any other page type, so callers must use IsApplicable
            // first; CreateCodeStylePageContent reads from the page without a null check.
            var codeStylePage = page as CodeStylePage;
            return CreateCodeStylePageContent(lifetime, codeStylePage);
        }


        /// <summary>
        /// Precondition: codeStylePage is non-null despite the nullable annotation, because its
        /// Items and properties are read straight away.
        /// </summary>
        internal CodeStylePageContent? CreateCodeStylePageContent(Lifetime lifetime, CodeStylePage? codeStylePage)
        {
            var options = new List<CodeStyleOptionBase>();
            
            var items = codeStylePage.Items;
            // The same IdCreator that hands out ids during CreateOption is later asked for its
            // map, so selected ids from the front end resolve against exactly the entries
            // registered here.
            var idCreator = new IdCreator();
            foreach (var item in items)
            {
                // Entries for which CreateOption returns null are dropped from the top-level list.
                var option = CreateOption(lifetime, item, idCreator, myDispatcher);
                if (option != null)
                    options.Add(option);
            }

            // The tip text is formatted with the display names of the three related actions, in
            // the order the format string expects.
            var tip = Strings.AutoDetectAndConfigureFormattingTip.Format(
                IntentionsStrings.ReformatAndCleanup_Text, IntentionsStrings.ConfigureCodeStyle_Text, IntentionsStrings.DetectCodeStyleSettings_Text);
            // The tip starts visible only when the page asks for it and a real solution is open;
            // later visibility comes from the binding set up below.
            var model = new CodeStylePageContent(options,
                codeStylePage.ShowAutoDetectAndConfigureFormattingTip && codeStylePage.HasRealSolution(), tip);
            
            model.SelectedItemId.Change.Advise(lifetime, selectedItemId =>
            {
                // The map is read at selection time, after every id has been assigned, rather than
                // captured during construction.
                var mapping = idCreator.GetMap();
                HandleNewSelectedItem(mapping, selectedItemId, codeStylePage);
            });

            // Captured by the queued callbacks so that a preview equal to the last one handled is
            // skipped instead of being sent again.
            IAutomation? lastPreview = null;
            codeStylePage.PreviewViewModel.Change.Advise_HasNew(lifetime, args =>
            {
                // The null and duplicate checks run inside the queued action, so they compare
                // previews in the order the dispatcher runs them.
                myDispatcher.Queue(() =>
                {
                    var codePreview = args.New;
                    if (codePreview == null) return;
                    if (codePreview.Equals(lastPreview)) return;
                    lastPreview = codePreview;

                    // Four preview view-model kinds map to protocol previews; any other kind
                    // yields null and leaves the current protocol preview unchanged.
                    CodeStylePreviewBase preview = codePreview switch
                    {
                        RiderCodePreviewViewModel riderCode => new CodeStyleCodePreview(riderCode.Text),
                        RiderDiffPreviewViewModel riderDiffPreview => new CodeStyleDiffPreview(
                            riderDiffPreview.Input, riderDiffPreview.Output),
                        RiderDescriptionPreviewViewModel riderDescriptionPreview => new CodeStyleDescriptionPreview(
                            riderDescriptionPreview.Text),
                        RiderNonePreviewViewModel _ => new CodeStyleNonePreview(), _ => null
                    };

                    if (preview != null)
                        model.Preview.Value = preview;
                });
            });

            // ForEachValue gives a nested lifetime per value, so the link subscriptions made in
            // UpdateEditorConfigNotification end when a new notification value replaces the old
            // one.
            codeStylePage.EditorConfigNotification.ForEachValue(lifetime,
                (lt, val) => { UpdateEditorConfigNotification(lt, codeStylePage, val, model); });
            
            codeStylePage.ShouldShowAutoDetectAndConfigureFormattingTip.Bind(lifetime, model.ShouldShowAutoDetectAndConfigureFormattingTip);
            model.AutoDetectHelp.Advise(lifetime, () => { codeStylePage.GoToAutodetectHelp.Execute(null); });
            model.ConfigureFormattingHelp.Advise(lifetime, () => { codeStylePage.GoToConfigureHelp.Execute(null); });

            // The data context for autodetection comes from the options dialog session; if the
            // parameters or their GetContext delegate are null, null is passed on.
            model.RunAutodetection.Advise(lifetime, () =>
            {
                var dialogAutomation = codeStylePage.Container.GetComponent<OptionsDialogAutomation>();
                var dataContexts = codeStylePage.Container.GetComponent<DataContexts>();
                CodeStylePage.DoRunAutodetection(dialogAutomation.SessionDefinition.Parameters?.
                    GetContext?.Invoke(lifetime, dataContexts));
            });

            return model;
        }

        private static void UpdateEditorConfigNotification(Lifetime lt, CodeStylePage codeStylePage,
            EditorConfigNotification val, CodeStylePageContent model)
        {
            // When the warning flag is off, the model's notification is cleared and no link
            // handlers are created.
            if (!val.ShouldShowEditorConfigWarning.Value)
            {
                model.EditorConfigNotification.Value = null;
                return;
            }

            // Both file names are HTML-escaped because they are inserted into the message text.
            var configFile = XmlDocPresenterUtil.EscapeHtmlString(val.ConfigFileName.Value);
            var currentFile = XmlDocPresenterUtil.EscapeHtmlString(val.CurrentFileName.Value);

            var messageText = Strings.ConfigFileOverridesSettingsMessage.Format(configFile, currentFile);

            var dialogAutomation = codeStylePage.Container.GetComponent<OptionsDialogAutomation>();
            // The delegate is captured now and only invoked later, when the edit link is used.
            var getContext = dialogAutomation.SessionDefinition.Parameters?.GetContext;

            var notification = new CodeStyleEditorConfigNotification(messageText,
                val.ShouldShowEditorConfigEditLink.Value);
            
            notification.NavigateToHelp.Advise(lt, () => { val.GoToEditorConfigOrg.Execute(null);});
            // Editing the config file is queued under a read lock instead of running inside the
            // front-end signal handler.
            notification.EditEditorConfig.Advise(lt, () =>
                Shell.Instance.GetComponent<IShellLocks>().QueueReadLock("Edit .editorconfig", () =>
                    Shell.Instance.GetComponent<EditorConfigOptionsExporter>().EditConfigFileInOptionsDialog(getContext)));

            model.EditorConfigNotification.Value = notification;
        }

        /// <summary>
        /// Recursive: an entry with any children becomes a group, even if every child yields null,
        /// which gives an empty group. Children get their ids before the parent because GetId runs
        /// after the loop; for a group A with children B and C, ids are requested for B, C, then A.
        /// Leaf entries go through CreateSingleOption and may yield null.
        /// </summary>
        public static CodeStyleOptionBase? CreateOption(Lifetime lifetime, ICodeStyleEntry item, IdCreator idCreator,
            ShellRdDispatcher dispatcher)
        {
            var description = item.Description;
            var isGroup = false;
            var subItems = new List<CodeStyleOptionBase>();
            
            foreach (var child in item.Children)
            {
                isGroup = true;
                var childOption = CreateOption(lifetime, child, idCreator, dispatcher);
                if (childOption != null)
                    subItems.Add(childOption);
            }

            var id = idCreator.GetId(item);
            if (isGroup)
            {
                var codeStyleGroup = new CodeStyleGroupOption(subItems, id, description,
                    CreateSeverity(lifetime, item.Severity, dispatcher));
                SetupCommonProperties(lifetime, item.Editor, codeStyleGroup, dispatcher);
                return codeStyleGroup;
            }

            return CreateSingleOption(lifetime, id, item, dispatcher);
        }

        /// <summary>
        /// An id missing from the map is logged and ignored, so the page's focused item stays as it
        /// was.
        /// </summary>
        private static void HandleNewSelectedItem(Dictionary<int, ICodeStyleEntry> idToItems, int selectedItemId,
            CodeStylePage codeStylePage)
        {
            if (!idToItems.TryGetValue(selectedItemId, out var syncItem))
            {
                Logger.LogError("Can't find item with id {0}", selectedItemId);
                return;
            }

            codeStylePage.HandleFocusedItem(syncItem);
        }


        private static CodeStyleOptionBase? CreateSingleOption(Lifetime lifetime, int id, ICodeStyleEntry entry,
            ShellRdDispatcher dispatcher)
        {
            var description = entry.Description;
            var editorViewModel = entry.Editor;
            var itemSeverity = entry.Severity;
            CodeStyleOptionBase? itemOption = null;
            switch (entry)
            {
                case IHavePreview havePreview:
                {
                    _ = havePreview.PreviewData;
                    break;
                }
            }


            // Severity is built first so every typed option below receives it in its constructor.
            var severity = CreateSeverity(lifetime, itemSeverity, dispatcher);
            switch (editorViewModel)
            {
                case BoolValueEditorViewModel boolValueEditorViewModel:
                {
                    // The option starts with the editor's current value, and the two-way binding
                    // then keeps both sides in step.
                    var boolOption = new CodeStyleBoolOption(id, description, severity)
                        { Value = { Value = boolValueEditorViewModel.Value.Value } };
                    PropertyUtil.BindTwoWay(boolValueEditorViewModel.Value, lifetime, boolOption.Value);
                    itemOption = boolOption;
                    break;
                }

                case EnumValueEditorViewModel enumValueEditorViewModel:
                {
                    var possibleValuesWithString = new List<EnumWithValue>();

                    // The protocol only sees an int index, so this map pairs each index with the
                    // backend value object. With items X, Y and Z the indices are 0, 1 and 2; if
                    // the current value's string form equals Y's, CurrentSelectedValue becomes 1,
                    // and if nothing matches it stays 0.
                    var mappedValuesT = new BidirectionalMapOnDictionary<int, object>();
                    var CurrentSelectedValue = 0;
                    var valueCounter = 0;
                    foreach (var enumOption in enumValueEditorViewModel.Items)
                    {
                        possibleValuesWithString.Add(new EnumWithValue(valueCounter, enumOption.Name.TODO()));
                        mappedValuesT.Add(valueCounter, enumOption.Value);
                        if (enumValueEditorViewModel.Value.Value.ToString() == enumOption.Value.ToString()) CurrentSelectedValue = valueCounter;
                        valueCounter += 1;
                    }

                    var codeStyleEnumOption = new CodeStyleEnumOption(possibleValuesWithString, id, description, severity)
                        {Value = {Value = CurrentSelectedValue}};
                    // Converters for the binding: a backend object becomes its index through the
                    // reverse lookup, and an index becomes the object through the indexer.
                    PropertyUtil.BindTwoWay(enumValueEditorViewModel.Value, lifetime, codeStyleEnumOption.Value,
                        o => mappedValuesT.GetLeftByRight(o), val => mappedValuesT[val]);

                    itemOption = codeStyleEnumOption;
                    break;
                }

                case FlaggedEnumValueEditorViewModel flagged:
                {
                    var possibleValuesWithString = new List<EnumWithValue>();
                    var mappedValues = new Dictionary<int, FlaggedEnumMemberViewModel>();
                    foreach (var member in flagged.Items)
                    {
                        // Each member's static field value serves as both the protocol id and the
                        // dictionary key; a later member with the same value replaces the earlier
                        // one in the dictionary while both remain in the list.
                        var value = (int) member.Field.GetValue(null);
                        possibleValuesWithString.Add(new EnumWithValue(value, member.Name));
                        mappedValues[value] = member;
                    }

                    var flaggedOption = new CodeStyleFlaggedEnumOption(possibleValuesWithString, id, description, severity);

                    //set current value
                    var selectedValues = mappedValues.Keys.Where(item => flagged.Has(item)).ToList();
                    // Initial selection is the set of member values for which the view model
                    // reports Has as true.
                    flaggedOption.Value.Value = new FlaggedEnumOptionValue(selectedValues);
                    // On a front-end change every member is marked IsCheckedChanging and
                    // unchecked, then the received values are checked, the flags are cleared, and
                    // UpdateValue runs once at the end. Values with no matching member are logged
                    // and skipped.
                    flaggedOption.Value.Change.Advise(lifetime, newValue =>
                    {
                        foreach (var keyValuePair in mappedValues)
                        {
                            keyValuePair.Value.IsCheckedChanging.Value = true;
                            keyValuePair.Value.IsChecked.Value = false;
                        }

                        foreach (var i in newValue.Values)
                        {
                            if (!mappedValues.TryGetValue(i, out var realValue))
                            {
                                Logger.LogError("Can't find value {0} for option {1}", i, description);
                                continue;
                            }

                            realValue.IsChecked.Value = true;
                        }

                        foreach (var keyValuePair in mappedValues)
                        {
                            keyValuePair.Value.IsCheckedChanging.Value = false;
                        }
                        flagged.UpdateValue();
                    });
                    
                    flagged.Value.Change.Advise(lifetime, args =>
                    {
                        if (!args.HasNew) return;

                        // A member is selected when all its bits are set; for members 1, 2 and 4
                        // and a new value of 5, the test keeps 1 and 4 and drops 2. A member whose
                        // value is 0 always passes this test.
                        var selectedValues = mappedValues.Keys.Where(item => ((int)args.New & item) == item).ToList();
                        flaggedOption.Value.Value = new FlaggedEnumOptionValue(selectedValues);                        
                    });
                    

                    itemOption = flaggedOption;
                    break;
                }
                case NumericValueEditorViewModel numericViewModel:
                {
                    // Minimum and maximum from the view model are passed to the protocol option
                    // together with the initial value.
                    var numericOption = new CodeStyleNumericOption(numericViewModel.MinValue, numericViewModel.MaxValue,
                        id, description, severity)
                        { Value = { Value = numericViewModel.Value.Value } };
                    PropertyUtil.BindTwoWay(numericViewModel.Value, lifetime, numericOption.Value);
                    itemOption = numericOption;
                    break;
                }

                case SimpleStringValueEditorViewModel stringViewModel:
                {
                    var stringOption = new CodeStyleStringOption(
                        id, description, severity)
                        { Value = { Value = stringViewModel.Value.Value } };
                    PropertyUtil.BindTwoWay(stringViewModel.Value, lifetime, stringOption.Value);
                    itemOption = stringOption;
                    break;
                }
                case OrderedItemCollectionEditorViewModel orderedItemModel:
                {
                    // The initial item list is a copy of the view model's Modifiers.
                    var orderedOption = new CodeStyleOrderedCollectionOption(
                        id, description, severity)
                        { Value = { Value = new OrderedCollection(new List<string>(orderedItemModel.Modifiers))! } };
                    // The two subscriptions run in opposite directions: front-end edits go to
                    // UpdateValue, and backend changes send a new item list built from
                    // Modifiers.
                    orderedOption.Value.Change.Advise(lifetime,
                        val => { orderedItemModel.UpdateValue(val.Items); });
                    orderedItemModel.Value.Change.Advise(lifetime, val =>
                    {
                        orderedOption.Value.Value = new OrderedCollection(new List<string>(orderedItemModel.Modifiers))!;
                    });
                    itemOption = orderedOption;

                    break;
                }
                // An entry with no editor yields no option, so a leaf entry without an editor is
                // dropped by its caller.
                case null:
                    break;
                // Any other editor type is logged and yields no option.
                default:
                {
                    var value = editorViewModel;
                    Logger.LogError("Unsupported item with type {0}", value.GetType());
                    break;
                }
            }

            // Only options that were actually created receive enabled state, highlight and tooltip
            // wiring.
            if (itemOption != null)
                SetupCommonProperties(lifetime, editorViewModel, itemOption, dispatcher);

            return itemOption;
        }

        private static void SetupCommonProperties(Lifetime lifetime,
            [CanBeNull] IValueEditorViewModel? viewModel,
            [NotNull] CodeStyleOptionBase protocolModel, 
            ShellRdDispatcher dispatcher)
        {
            // Group options reach this method too, with their entry's editor, which may be null.
            SetupIsEnabled(lifetime, viewModel, protocolModel, dispatcher);
            SetupHighlighting(lifetime, viewModel, protocolModel, dispatcher);
        }

        private static void SetupIsEnabled(Lifetime lifetime,
            [CanBeNull]
            IValueEditorViewModel? viewModel, [NotNull] CodeStyleOptionBase protocolModel, ShellRdDispatcher dispatcher)
        {
            // With no editor, or an editor without an IsEnabled property, the option is always
            // enabled.
            var isEnabled = protocolModel.IsEnabled;
            if (viewModel == null)
            {
                isEnabled.Value = true;
                return;
            }

            var vmIsEnabled = viewModel.IsEnabled;
            if (vmIsEnabled == null)
            {
                isEnabled.Value = true;
                return;
            }
            
            // The first value is written directly so the option is correct immediately; each value
            // seen afterwards is written through the dispatcher queue.
            isEnabled.Value = vmIsEnabled.Value;
            vmIsEnabled.ForEachValue(lifetime, (lt, val) => { dispatcher.Queue(() => { isEnabled.Value = val; }); });
        }

        private static void SetupHighlighting(Lifetime lifetime,
            [CanBeNull]
            IValueEditorViewModel? viewModel, [NotNull] CodeStyleOptionBase protocolModel, ShellRdDispatcher dispatcher)
        {
            // Without an editor the option is shown unhighlighted and with no tooltip.
            if (viewModel == null)
            {
                protocolModel.IsHighlighted.Value = false;
                protocolModel.Tooltip.Value = null;
                return;
            }

            // Both bindings run one way, from view model to protocol; tooltip text is wrapped as
            // rich text for the model.
            viewModel.Highlight.BindOneWay(lifetime, protocolModel.IsHighlighted);
            viewModel.Tooltip.BindOneWay(lifetime, protocolModel.Tooltip, v => new RichText(v).ToModelRichText());
        }

        [CanBeNull]
        private static Severity? CreateSeverity(Lifetime lifetime, [CanBeNull] SeverityItem? itemSeverity,
            ShellRdDispatcher dispatcher)
        {
            // An entry without a severity item produces an option with no severity.
            if (itemSeverity == null) return null;

            var possibleValuesWithString = new List<SeverityElement>();
            var mappedPossibleValues = new Dictionary<int, SeverityOption>();
            foreach (var option in itemSeverity.SeverityOptions)
            {
                switch (option.Severity)
                {
                    // ERROR_OBSOLETE is never offered as a choice.
                    case Daemon::Severity.ERROR_OBSOLETE:
                        continue;
                    default:
                        // The protocol carries the int value of the daemon severity; the
                        // dictionary maps that int back to its option so front-end choices can be
                        // written to the backend.
                        var value = (int) option.Severity;
                        var color = option.Color;
                        possibleValuesWithString.Add(new SeverityElement(
                            new EnumWithValue(value, option.Display),
                            new RdColor(color.A, color.R, color.G, color.B)));
                        mappedPossibleValues[value] = option;
                        break;
                }
            }

            // The initial value and enabled flag are copied from the severity item when the model
            // is created.
            var model = new Severity(possibleValuesWithString, itemSeverity.IsEnabled.Value)
            {
                Value = {Value = (int) itemSeverity.Value.Value}
            };
            // A front-end value that matches a known option sets the backend severity; any other
            // value is logged and the backend value stays unchanged.
            model.Value.Change.Advise(lifetime, val =>
            {
                if (mappedPossibleValues.TryGetValue(val, out _))
                {
                    itemSeverity.Value.Value = mappedPossibleValues[val].Severity;
                    return;
                }

                Logger.LogError("Unexpected new severity value {0}", val);
            });

            // Backend severity changes reach the protocol model through the dispatcher queue, with
            // the value cast to its int form.
            itemSeverity.Value.Change.Advise(lifetime, () =>
            {
                dispatcher.Queue(() => { model.Value.Value = (int) itemSeverity.Value.Value; });
            });

            return model;
        }
    }
}
