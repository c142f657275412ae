/*
 * Builds the settings page where the user picks how PowerShell is launched for the package manager
 * console: as a .NET tool in a chosen scope, or as an existing executable on disk. The constructor
 * binds three PMCOptions settings and hands them to two builders, one panel per radio choice. It
 * then wraps both panels in a radio group driven by the UseCustomExecutable flag. The tool panel
 * validates the selected scope through the optional tool manager, re-renders its combo items when
 * the global or local tool changes, and shows a banner for invalid results. The executable panel
 * offers a file chooser seeded with PowerShell executables found on PATH.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.UI.Components.UIApplication;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.PathActions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.IDE.UI.Extensions.Validation;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Notifications;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Rider.PMC.Plugin.Model.Frontend;
using JetBrains.Rider.PMC.Plugin.Options.Controls;
using JetBrains.Rider.PMC.Plugin.Options.Util;
using JetBrains.Rider.PMC.Plugin.PowerShell;
using JetBrains.Rider.PMC.Plugin.Resources;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;

namespace JetBrains.Rider.PMC.Plugin.Options;

[OptionsPage(Pid, Name, null, NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.Settings_PackageManagerConsole_Page_Name))]
public class PMCOptionsPage : BeSimpleOptionsPage
{
    private const string Pid = "RiderPMCOptionsPageId";
    private const string Name = "Package Manager Console";

    private const string ToolsLearnMoreUrl = "https://learn.microsoft.com/en-us/dotnet/core/tools/global-tools";

    /// <summary>
    /// Base names searched on PATH by GetDefaultPowerShellExecutablePaths; on Windows ".exe" is
    /// appended to each.
    /// </summary>
    private static readonly List<string> PowerShellExecutableNames =
    [
        "powershell",
        "pwsh"
    ];

    /// <summary>
    /// Every use goes through a null-conditional, so without a manager the page still works:
    /// validation falls back to valid, and combo items show the not-found text.
    /// </summary>
    [CanBeNull]
    private readonly PowerShellToolManager _toolManager;
    
    private readonly ICommonFileDialogs _commonFileDialogs;
    private readonly IconHostBase _iconHost;
    private readonly UIApplication _uiApplication;

    public PMCOptionsPage(
        Lifetime lifetime,
        OptionsPageContext optionsPageContext,
        OptionsSettingsSmartContext optionsSettingsSmartContext,
        ICommonFileDialogs commonFileDialogs,
        IconHostBase iconHost,
        UIApplication uiApplication,
        bool wrapInScrollablePanel = false,
        [CanBeNull] PowerShellToolManager toolManager = null,
        [CanBeNull] ISolution solution = null)
        : base(lifetime, optionsPageContext, optionsSettingsSmartContext, wrapInScrollablePanel)
    {
        _commonFileDialogs = commonFileDialogs;
        _iconHost = iconHost;
        _uiApplication = uiApplication;
        _toolManager = toolManager;

        // UseCustomExecutable both selects the checked radio option and, through the bindings in
        // each builder, enables one panel's input while disabling the other's.
        var useCustomExecutableProperty = GetProperty((PMCOptions o) => o.UseCustomExecutable);
        var toolTypeProperty = GetProperty((PMCOptions o) => o.ToolScope);
        var executablePathStringProperty = GetProperty((PMCOptions o) => o.CustomExecutablePath);

        // Null when no solution is supplied; it is only passed on to the validation banner.
        var model = solution?.GetProtocolSolution().GetRdFrontendBackendModel();

        AddHeaderWithoutCapitalization(Strings.Settings_PowerShell_Header);
        using (Indent())
        {
            var mainToolControl = CreateMainToolControl(useCustomExecutableProperty, toolTypeProperty, model);
            var mainCustomExecutableControl = CreateMainCustomExecutableControl(executablePathStringProperty);
            var powerShellRadioValues = new[] {PowerShellGroup.Tool, PowerShellGroup.CustomExecutable};
            // The first lambda maps a group to the stored flag, so CustomExecutable stores true
            // and Tool stores false. The next two choose the label and the content panel for each
            // option.
            var powerShellRadioGroup = useCustomExecutableProperty.GetBeRadioGroup(
                Lifetime,
                null,
                powerShellRadioValues,
                group => group != PowerShellGroup.Tool,
                group => group == PowerShellGroup.Tool
                    ? Strings.Settings_UsePowerShellAsNETTool_RadioButton_Label.GetBeLabel()
                    : Strings.Settings_UseAnExistingPowerShellInstallation_RadioButton_Label.GetBeLabel(),
                group =>
                {
                    if (group != PowerShellGroup.Tool)
                        return mainCustomExecutableControl;
                    return mainToolControl;
                }
            );
            AddControl(powerShellRadioGroup);
        }
    }
    
    /// <summary>
    /// Used only to give the boolean setting two radio options.
    /// </summary>
    private enum PowerShellGroup
    {
        Tool,
        CustomExecutable
    }

    private BeSpanGrid CreateMainCustomExecutableControl(IProperty<string> executablePathStringProperty)
    {
        // The first executable found becomes the chooser's default. When PATH holds none, an empty
        // path for the solution context is used instead.
        var powerShellExecutablePaths = GetDefaultPowerShellExecutablePaths();
        var defaultPowerShellExecutablePath = (powerShellExecutablePaths.FirstOrDefault() ?? VirtualFileSystemPath.GetEmptyPathFor(InteractionContext.SolutionContext)).ToNativeFileSystemPath();

        // Full paths of every executable found are offered to the chooser as descriptions.
        var descriptions = powerShellExecutablePaths.Select(it => it.FullPath).ToList()!;
        // Two-way projection: the stored string is parsed into a path for the chooser, and a
        // chosen path is written back as its FullPath.
        var executablePathProperty = executablePathStringProperty.SelectTwoWay(Lifetime,
            stringPath => FileSystemPath.Parse(stringPath),
            path => path.FullPath);
        var mainChooserPathControl = BeControls.GetFileChooser(
            Lifetime,
            executablePathProperty,
            Strings.Settings_SelectPowerShellExecutablePath_Tooltip,
            defaultPowerShellExecutablePath,
            _iconHost,
            _commonFileDialogs,
            defaultPowerShellExecutablePath,
            descriptions: descriptions);

        // The chooser is enabled only while UseCustomExecutable is true; the tool combo uses the
        // inverse binding.
        AddBinding(mainChooserPathControl, BindingStyle.IsEnabledProperty, (PMCOptions o) => o.UseCustomExecutable, val => val);

        var commentText = CreateCommentTextControl(Strings.Settings_CustomExecutable_Comment);
        // Two columns (label, chooser); the tuple makes the comment row span both columns.
        return BeControls.GetSpanGrid("auto, *")
            .AddColumnElementsToNewRow(BeSizingType.Fill, false,
                Strings.Settings_ExecutablePath_Label.GetBeLabel(),
                mainChooserPathControl)
            .AddColumnElementsToNewRow(BeSizingType.Fill, false,
                (commentText, 2));
    }

    private BeGrid CreateMainToolControl(
        IProperty<bool> optionProperty,
        IProperty<DotNetToolScope> toolTypeProperty,
        [CanBeNull] RdFrontendBackendModel model)
    {
        // Last tool validation result, shared by the combo's validation rule, the banner and the
        // visibility handler below; null until the first validation.
        var toolValidationResultProperty = new Property<ToolValidationResult?>("PMCOptionsPage.ToolValidationResult", null);
        // Backing list of scopes for the combo; RefreshScopeCombo clears and refills it.
        var typesList = new SafeListEvents<DotNetToolScope>("PMCOptionsPage.DotNetToolTypeValues", true);
        typesList.AddRange(BeUtil.GetEnumValues<DotNetToolScope>());
        var toolCombo = toolTypeProperty
            .GetBeComboBox(
                Lifetime,
                typesList,
                itemConverter: type => type,
                itemPresenter: (_, enumValue, _) => FormatToolComboItem(enumValue))
            .WithValidationRule(Lifetime, () =>
            {
                // Each validation run asks the manager about the currently selected scope and
                // stores the result so the banner can show it.
                var toolValidationResult = _toolManager?.ValidateToolSelection(toolTypeProperty.Value) ?? ToolValidationResult.Valid();
                toolValidationResultProperty.SetValue(toolValidationResult);
                var validationResult = toolValidationResult.ToValidationResult();
                return (validationResult.ResultMessage, validationResult.State);
            });
        // Combo item text includes the tool version, so a change to either tool rebuilds the list
        // to re-render the items.
        _toolManager?.GlobalTool.Change.Advise(Lifetime, _ => RefreshScopeCombo());
        _toolManager?.LocalTool.Change.Advise(Lifetime, _ => RefreshScopeCombo());
        // The combo is enabled only while the custom-executable option is off.
        AddBinding(toolCombo, BindingStyle.IsEnabledProperty, (PMCOptions o) => o.UseCustomExecutable, val => !val);
        var validationBanner = new ActionableToolValidationBanner("PMCOptionsPage.ToolValidationRow", toolValidationResultProperty, Lifetime, model, _toolManager);
        // A new selection triggers revalidation, so the stored result and banner follow the chosen
        // scope.
        toolCombo.SelectedIndex.Change.Advise(Lifetime, _ => toolCombo.Revalidate.Fire(default));
        // Switching to the custom executable hides the banner. Switching back shows it again only
        // if the last stored result exists and is invalid.
        optionProperty.Change.Advise_HasNew(Lifetime, args =>
        {
            if (args.New)
            {
                validationBanner.UpdateVisibility(ControlVisibility.Hidden);
            }
            else if (toolValidationResultProperty.Value != null && !toolValidationResultProperty.Value.IsValid)
            {
                validationBanner.UpdateVisibility(ControlVisibility.Visible);
            }
        });
        
        // In tool mode, validation runs once up front so the combo and banner reflect the current
        // state before any user action.
        if (!optionProperty.Value && _toolManager is { } toolManager)
        {
            var toolValidationResult = toolManager.ValidateToolSelection(toolTypeProperty.Value);
            toolValidationResultProperty.SetValue(toolValidationResult);
            toolCombo.ValidationResult.Value = toolValidationResult.ToValidationResult();
        }

        // Row one holds the label, a fit-to-content combo and a spacer; row two places the banner
        // after a spacer.
        var mainToolSpanGrid = BeControls.GetSpanGrid("auto, auto, *")
            .AddColumnElementsToNewRow(BeSizingType.Fill, true,
                Strings.Settings_ToolScope_Label.GetBeLabel(),
                toolCombo
                    .WithMinSize(new BeControlSizeFixed(BeControlSizeType.FIT_TO_CONTENT, BeControlSizeType.FIT_TO_CONTENT), Lifetime)
                    .WithMaxSize(new BeControlSizeFixed(BeControlSizeType.FIT_TO_CONTENT, BeControlSizeType.FIT_TO_CONTENT), Lifetime),
                BeControls.GetSpacer())
            .AddColumnElementsToNewRow(BeSizingType.Fill, true,
                BeControls.GetSpacer(),
                validationBanner.Control);

        var comment = CreateCommentTextControl(Strings.Settings_Tools_Comment);
        // Opens an external page about .NET tools through the UI application.
        var link = BeControls.GetLinkButton(Strings.Settings_AboutNETTools_Action_Text, Lifetime, () =>
        {
            _uiApplication.OpenUri(ToolsLearnMoreUrl);
        });

        return BeControls.GetEmptyGrid()
            .AddElement(mainToolSpanGrid)
            .AddElement(comment)
            .AddElement(link);

        // Refilling with the same enum values forces items to be presented again with fresh
        // version text. The old index is saved first and restored so the selection survives the
        // rebuild. Revalidation runs only in tool mode.
        void RefreshScopeCombo()
        {
            var oldIndex = toolCombo.SelectedIndex.Value;
            typesList.Clear();
            typesList.AddRange(BeUtil.GetEnumValues<DotNetToolScope>());
            toolCombo.SelectedIndex.SetValue(oldIndex);
            if (!optionProperty.Value)
            {
                toolCombo.Revalidate.Fire(default);
            }
        }
    }

    /// <summary>
    /// Auto shows the string form of whatever instance the manager would select for Auto. Local and
    /// Global show "v" followed by that tool's version. A missing tool or manager yields null, and
    /// FormatToolScopeItem turns null into the not-found text. Any other scope value throws.
    /// </summary>
    private BeRichText? FormatToolComboItem(DotNetToolScope toolScope)
    {
        if (toolScope == DotNetToolScope.Auto)
        {
            return FormatToolScopeItem(
                _toolManager?.GetSelectedToolInstance(DotNetToolScope.Auto)?.ToString(),
                toolScope
            );
        }
        
        var tool = toolScope switch
        {
            DotNetToolScope.Local => _toolManager?.LocalTool.Value,
            DotNetToolScope.Global => _toolManager?.GlobalTool.Value,
            _ => throw new ArgumentOutOfRangeException(nameof(toolScope), toolScope, null)
        };
        
        return FormatToolScopeItem(
            tool == null ? null : $"v{tool.Version}",
            toolScope
        );
    }

    /// <summary>
    /// Renders the text in the disabled theme colour as a muted hint under the controls.
    /// </summary>
    private static BeRichText CreateCommentTextControl(string commentText)
    {
        var descriptionTextModel = new RichTextModel(new() {
            new(commentText, new ThemeColorId(ColorId.Disabled))
        });
        var descriptionCommentText = descriptionTextModel.GetBeRichText(null, true);
        return descriptionCommentText;
    }
    
    /// <summary>
    /// On Windows it searches for "powershell.exe" and "pwsh.exe", elsewhere for the bare names.
    /// Global tool executables are filtered out, so the list only offers installations that aren't
    /// the .NET global tool.
    /// </summary>
    private static List<VirtualFileSystemPath> GetDefaultPowerShellExecutablePaths()
    {
        var pathExtensions = PowerShellExecutableNames.Select(n => n + ".exe").ToList();

        var executablePaths = PathUtil.FindFilesInPath(LocalInteractionContext.Instance.IsWindowsContext
            ? pathExtensions
            : PowerShellExecutableNames).Where(p => !PowerShellToolManager.IsGlobalToolExecutable(p));

        return executablePaths.ToList();
    }

    /// <summary>
    /// Produces the scope name followed by the description in parentheses in the disabled colour,
    /// e.g. Global plus "v" and its version. A null description is replaced by the not-found text.
    /// Any scope outside the three handled throws.
    /// </summary>
    private static BeRichText FormatToolScopeItem(
        [CanBeNull] string? description, 
        DotNetToolScope toolScope)
    {
        var scopeText = toolScope switch
        {
            DotNetToolScope.Global => Strings.Settings_ToolScope_Global_Text,
            DotNetToolScope.Local => Strings.Settings_ToolScope_Local_Text,
            DotNetToolScope.Auto => Strings.Settings_ToolScope_Auto_Text,
            _ => throw new ArgumentOutOfRangeException(nameof(toolScope), toolScope, null)
        };

        var runtimeInfo = $" ({description ?? Strings.Settings_ToolNotFound_Presentation_Text})";

        var richText = new RichTextModel(new List<RichStringModel>
        {
            new(scopeText),
            new(runtimeInfo, new ThemeColorId(ColorId.Disabled))
        });

        return richText.GetBeRichText(null, false);
    }
}
