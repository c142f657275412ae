/*
 * Builds the IIS Express options page. The page shows install warnings, then a folder chooser and
 * a file chooser for each bitness, bound to the four IisExpressSettings paths. Detected ASP.NET
 * Core modules are looked up once in the constructor and serve two purposes: deciding whether to
 * warn, and filling each file chooser's suggestions. Every chooser marks a path that does not
 * exist as a validation error. Warning rows are added before the headers, so they appear at the
 * top of the page.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Controls.FileSystem;
using JetBrains.Application.UI.Icons.CommonThemedIcons;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.DataFlow;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.PathActions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Features.Web.WebServerPathFinders;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.Util;
using JetBrains.Util.dataStructures;

namespace JetBrains.Rider.Backend.Features.Web.Options
{
  /// <summary>
  /// The page is registered under the id in PID as a child of RiderOptionsPage, and its title comes
  /// from the string resources.
  /// </summary>
  [OptionsPage(PID, "IisExpress", null, ParentId = "RiderOptionsPage",
    NameResourceType = typeof(JetBrains.Rider.Backend.Resources.Strings), NameResourceName = nameof(JetBrains.Rider.Backend.Resources.Strings.IisExpressOptionPageTitle))]
  public class RiderIisExpressOptionsPage : BeSimpleOptionsPage
  {
    private const string PID = "RiderIisExpressOptionsPage";

    [NotNull] private readonly IconHostBase myIconHost;
    [NotNull] private readonly ICommonFileDialogs myCommonDialogs;
    [NotNull] private readonly IUIApplication myUIApplication;

    public RiderIisExpressOptionsPage([NotNull] Lifetime lifetime, OptionsPageContext optionsPageContext,
      OptionsSettingsSmartContext optionsSettingsSmartContext, [NotNull] IconHostBase iconHost,
      [NotNull] ICommonFileDialogs commonDialogs, [NotNull] IUIApplication uiApplication,
      [NotNull] AspNetCoreModulePathFinder aspNetCoreModulePathFinder) : base(
      lifetime, optionsPageContext, optionsSettingsSmartContext, false)
    {
      myIconHost = iconHost;
      myCommonDialogs = commonDialogs;
      myUIApplication = uiApplication;

      // The check uses IisExpressKind.Any, so an install of either bitness suppresses the warning.
      // It asks the detector directly and ignores any configured path.
      if (!IsIisExpressInstalled())
        AddWarningTextWithLink(Rider.Backend.Resources.Strings.IISExpressIsNotInstalledToInstallIIS_WarningTextWithLink_Text,
          Rider.Backend.Resources.Strings.DownloadIISExpress_WarningTextWithLink_Text,
          "https://www.microsoft.com/en-us/download/details.aspx?id=48264",
          "getIisExpress");

      // AspNetCoreModuleVersion.Any is used so that every installed module version counts toward
      // the warning and is offered in the dropdown.
      var existing32BitAspNetCoreModules =
        aspNetCoreModulePathFinder.FindExistingModules(IisExpressKind.Only32Bit, AspNetCoreModulePathFinder.AspNetCoreModuleVersion.Any);
      var existing64BitAspNetCoreModules =
        aspNetCoreModulePathFinder.FindExistingModules(IisExpressKind.Only64Bit, AspNetCoreModulePathFinder.AspNetCoreModuleVersion.Any);
      // The module warning appears only when neither bitness has a module.
      if (!existing32BitAspNetCoreModules.Any() && !existing64BitAspNetCoreModules.Any())
        AddWarningTextWithLink(Rider.Backend.Resources.Strings.ASPNETCoreModuleIsNotInstalledToInstall_WarningTextWithLink_Text,
          Rider.Backend.Resources.Strings.IISHostingDocumentation_WarningTextWithLink_Text,
          "https://docs.microsoft.com/en-us/aspnet/core/host-and-deploy/iis/",
          "getWebHostingBundle");

      AddHeader(Rider.Backend.Resources.Strings.IISExpress32Bit_Header_Text);
      AddText(Rider.Backend.Resources.Strings.IISExpressRootFolder_Text_Text, BeFontSize.Normal);
      // The suggested default is the parent of the default 32-bit path. This is a folder, in the
      // same form that GetIisExpressRootPath returns.
      AddFolderChooserOption((IisExpressSettings s) => s.IisExpress32BitPath, "iisExpress32Bit", IisExpressPathFinder.Default32BitPath.Parent.ToNativeFileSystemPath());
      AddText(Rider.Backend.Resources.Strings.ASPNETCoreModule_Text_Text, BeFontSize.Normal);
      AddFileChooserOption((IisExpressSettings s) => s.AspNetCoreModule32BitPath, "aspNetCoreModule32Bit",
        Rider.Backend.Resources.Strings.ASPNETCoreModulePathFor32BitIISExpress_FileChooserOption_ToolTip, existing32BitAspNetCoreModules);

      AddHeader(Rider.Backend.Resources.Strings.IISExpress64Bit_Header_Text);
      AddText(Rider.Backend.Resources.Strings.IISExpressRootFolder_Text_Text, BeFontSize.Normal);
      AddFolderChooserOption((IisExpressSettings s) => s.IisExpress64BitPath, "iisExpress64Bit", IisExpressPathFinder.Default64BitPath.Parent.ToNativeFileSystemPath());
      AddText(Rider.Backend.Resources.Strings.ASPNETCoreModule_Text_Text, BeFontSize.Normal);
      AddFileChooserOption((IisExpressSettings s) => s.AspNetCoreModule64BitPath, "aspNetCoreModule64Bit",
        Rider.Backend.Resources.Strings.ASPNETCoreModulePathFor64BitIISExpress_FileChooserOption_ToolTip, existing64BitAspNetCoreModules);
    }

    /// <summary>
    /// A null or empty detection result counts as not installed.
    /// </summary>
    private bool IsIisExpressInstalled() => !IisExpressPathFinder.TryGetIisExpressPath(IisExpressKind.Any).IsNullOrEmpty();

    /// <summary>
    /// The warning row is a grid: the icon is sized to its content and the label fills the
    /// remaining width. The link button is added as a separate control after it.
    /// </summary>
    private void AddWarningTextWithLink([NotNull] string text, [NotNull] string linkText,
      [NotNull] string url, [NotNull] string buttonId)
    {
      AddControl(BeControls.GetGrid()
        .AddElement(BeControls.GetBeIcon(CommonThemedIcons.Warning.Id, myIconHost), BeSizingType.Content, BeAlignment.Center)
        .AddElement(text.GetBeLabel(), BeSizingType.Fill, BeAlignment.Center));
      AddUrlLinkButton(buttonId, linkText, url);
    }

    private void AddUrlLinkButton([NotNull] string id, [NotNull] string text, [NotNull] string url)
    {
      // The lambda captures url, so each button opens its own address when clicked.
      AddLinkButton(id, text, () => myUIApplication.OpenUri(url));
    }

    /// <summary>
    /// This wraps the base folder chooser with fixed arguments: a single default suggestion and
    /// must-exist validation reported as an error.
    /// </summary>
    private void AddFolderChooserOption([NotNull] Expression<System.Func<IisExpressSettings, string>> setting, [NotNull] string propertyName,
      FileSystemPath defaultValue)
    {
      base.AddFolderChooserOption(setting, propertyName, null, myIconHost, myCommonDialogs, new List<FileSystemPath> {defaultValue},
        null, new[] {(BeSimplePathValidationRules.MustBeExisting, ValidationStates.error)});
    }

    /// <summary>
    /// The base file chooser takes a path property rather than a settings expression. This method
    /// therefore creates its own string property, binds it to the setting and projects it to
    /// FileSystemPath.
    /// </summary>
    private void AddFileChooserOption([NotNull] Expression<System.Func<IisExpressSettings, string>> setting, [NotNull] string propertyId,
      [NotNull] string toolTipText, FrugalLocalList<FileSystemPath> defaultValues)
    {
      // The string property is bound to the scalar settings entry picked by the expression for the
      // page's Lifetime, so edits through it reach the setting.
      var property = new Property<string>(propertyId);
      var entry = OptionsSettingsSmartContext.Schema.GetScalarEntry(setting);
      OptionsSettingsSmartContext.SetBinding(Lifetime, entry, property);
      // The dropdown suggestions are passed as strings. The capacity is preset to the number of
      // detected modules.
      var stringDefaultPaths = new List<string>(defaultValues.Count);
      foreach (var path in defaultValues)
        stringDefaultPaths.Add(path.FullPath);
      // The conversion is two-way: typed text becomes a path through TryParse, and a chosen path
      // is written back as its FullPath string.
      var propertyPath = property.SelectTwoWay(Lifetime,
        stringPath => FileSystemPath.TryParse(stringPath), path => path.FullPath);
      // The first detected module, if any, becomes the chooser's default, and the whole detected
      // list is offered as suggestions.
      base.AddFileChooserOption(propertyPath, toolTipText, defaultValues.FirstOrDefault(),
        myIconHost, myCommonDialogs, null, true, null, stringDefaultPaths,
        new[] {(BeSimplePathValidationRules.MustBeExisting, ValidationStates.error)});
    }
  }
}
