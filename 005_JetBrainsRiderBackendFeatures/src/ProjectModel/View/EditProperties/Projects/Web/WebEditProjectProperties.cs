/*
 * Builds the "Web" project-properties tab for web runnable projects and turns edits in that tab
 * back into project property writes. CreateTabs reads current values from the project XDocument
 * and picks the server type from which server flag is set. It then adds controls whose visibility
 * is bound to the server-type combo box. GetNewValues maps each edited item back to path/value
 * pairs, translating the server type into three boolean flags and checkbox states into the strings
 * CreateTabs tests for. The applicationhost.config checkbox is an exception: it goes to the shared
 * IISSettingsManager instead of the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.I18n;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.Misc;
using JetBrains.Rd.Base;
using JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.ProjectInitializers;
using JetBrains.Rider.Backend.Features.ProjectModel.RunnableProjectsHost.RunnableProjectProviders;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.IisConfiguration;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.View.EditProperties.Projects.Web
{
  [SolutionComponent]
  public class WebEditProjectProperties : XDocumentTabProviderBase
  {
    public override int Order => 20;

    /// <summary>
    /// Holds the per-project "skip" flag for applicationhost.config generation. CreateTabs reads it
    /// through SkipFor and GetNewValues writes it through Update, so the checkbox state never lives
    /// in the document.
    /// </summary>
    private readonly IISSettingsManager mySettingsManager;

    /// <summary>
    /// Item id of the server-type combo box and also the key every VisibleBinding watches, so both
    /// uses must stay in step.
    /// </summary>
    private const string ServerTypeId = "ServerType";
    /// <summary>
    /// Item id of the generate-config checkbox; it is not a document path, so GetNewValues
    /// intercepts it before the generic fallthrough.
    /// </summary>
    private const string GenerateConfig = "GenerateConfig";

    /// <summary>
    /// These ids are compared with incoming values in GetNewValues and appear in the "IIS#IIS
    /// Express" binding, so changing one means changing all those places.
    /// </summary>
    private const string IISExpressServerType = "IIS Express";
    private const string IISServerType = "IIS";
    private const string CustomServerType = "Custom server";
    private const string NoneServerType = "None";

    /// <summary>
    /// GetNewValues compares against the Classic id to decide whether to write "true".
    /// </summary>
    private const string IISExpressClassicPipelineMode = "Classic";
    private const string IISExpressIntegratedPipelineMode = "Integrated";

    public WebEditProjectProperties(IISSettingsManager settingsManager)
    {
      mySettingsManager = settingsManager;
    }

    protected override ICollection<IEditProjectPropertiesTabGroup> CreateTabs(IProject project,
      XDocument document)
    {
      // Non-web projects get no tab at all.
      if (!WebRunnableProjectProvider.IsWebRunnableProject(project))
        return EmptyList<IEditProjectPropertiesTabGroup>.Instance;

      var serverSection = EditPropertyItemBuilder.Section(Strings.Server_SectionTitle);

      string serverTypeId;
      // Order matters: if several flags are set, IIS Express wins over IIS, which wins over
      // custom. With no flag set, None is selected.
      if (WebProjectPropertyUtils.UseIISExpress(document))
        serverTypeId = IISExpressServerType.NON_LOCALIZABLE();
      else if (WebProjectPropertyUtils.UseIIS(document))
        serverTypeId = IISServerType.NON_LOCALIZABLE();
      else if (WebProjectPropertyUtils.UseCustomServer(document))
        serverTypeId = CustomServerType.TODO();
      else
        serverTypeId = NoneServerType.TODO();

      var serverTypes = new List<RdEditPropertyItemComboBoxValue>
      {
        new RdEditPropertyItemComboBoxValue(IISExpressServerType, "IIS Express".NON_LOCALIZABLE(), false),
        new RdEditPropertyItemComboBoxValue(IISServerType, "IIS".NON_LOCALIZABLE(), false),
        new RdEditPropertyItemComboBoxValue(CustomServerType, Strings.ServerType_CustomServer_Text, false),
        new RdEditPropertyItemComboBoxValue(NoneServerType, Strings.ServerType_NoneServer_Text, false)
      };
      // Single throws if no id matches; each branch above yields one of the four ids in the list,
      // so exactly one matches.
      var serverType = serverTypes.Single(x => x.Id == serverTypeId);
      serverSection.Items.Add(EditPropertyItemBuilder.ComboBox(serverTypes, serverType, Strings.ServerType_ComboBoxTitle,
        ServerTypeId, null));

      // The binding string joins the IIS and IIS Express ids with '#'; this binding is used for
      // the control shared by both server types.
      var iisAndIISExpressVisible = EditPropertyItemBuilder.VisibleBinding(ServerTypeId, "IIS#IIS Express");
      var iisExpressVisible = EditPropertyItemBuilder.VisibleBinding(ServerTypeId, IISExpressServerType);
      var iisVisible = EditPropertyItemBuilder.VisibleBinding(ServerTypeId, IISServerType);
      var customServerVisible = EditPropertyItemBuilder.VisibleBinding(ServerTypeId, CustomServerType);

      var url = XDocumentUtils.GetValue(document, WebProjectPropertyPaths.IISUrlPath, "");
      // For IIS Express the URL is shown read-only. For IIS the same IISUrlPath is shown by the
      // next item, which also offers the virtual-directory action.
      serverSection.Items.Add(EditPropertyItemBuilder.TextBox(url, Strings.URL_Caption,
        WebProjectPropertyPaths.IISUrlPath, isEnable: false, binding: iisExpressVisible));

      // Add a link to create the virtual directory for a project hosted using IIS
      serverSection.Items.Add(EditPropertyItemBuilder.TextBoxWithAction(url, Strings.URL_Caption,
        "Rider.Web.CreateIisVirtualDirectoryAction", Strings.CreateVirtualDirectory_Text,
        WebProjectPropertyPaths.IISUrlPath, iisVisible));

      var isOverrideApplicationRoot = XDocumentUtils.GetBoolValue(document,
        WebProjectPropertyPaths.OverrideIISAppRootUrlPath, "true");
      serverSection.Items.Add(EditPropertyItemBuilder.CheckBox(isOverrideApplicationRoot,
        Strings.OverrideApplicationRoot_Caption, WebProjectPropertyPaths.OverrideIISAppRootUrlPath,
        iisVisible));

      var appRootUrl = XDocumentUtils.GetValue(document, WebProjectPropertyPaths.IISAppRootUrlPath, "");
      serverSection.Items.Add(EditPropertyItemBuilder.TextBox(appRootUrl, Strings.ApplicationRootURL_Caption,
        WebProjectPropertyPaths.IISAppRootUrlPath, binding: iisVisible));

      // The checkbox is the inverse of the manager's skip flag, e.g. SkipFor returning false shows
      // it checked.
      var shouldGenerateAppHostConfig = !mySettingsManager.SkipFor(project);
      serverSection.Items.Add(EditPropertyItemBuilder.CheckBox(shouldGenerateAppHostConfig,
        Strings.GenerateApplicationhostConfig_Caption, GenerateConfig, iisAndIISExpressVisible));

      serverSection.Items.Add(EditPropertyItemBuilder.ActionLink(Strings.OpenApplicationhostConfigInTheEditor_Text,
        "OpenApplicationHostConfig", "".NON_LOCALIZABLE(), iisExpressVisible));

      // SSL port and development port are display-only, shown for IIS Express.
      var iisExpressSslPort = XDocumentUtils.GetValue(document, WebProjectPropertyPaths.IISExpressSSLPortPath, "");
      serverSection.Items.Add(EditPropertyItemBuilder.TextBox(iisExpressSslPort, Strings.SSLPort_Caption,
        WebProjectPropertyPaths.IISExpressSSLPortPath, isEnable: false, binding: iisExpressVisible));

      var developmentServerPort = XDocumentUtils.GetValue(document, WebProjectPropertyPaths.DevelopmentServerPort, "");
      serverSection.Items.Add(EditPropertyItemBuilder.TextBox(developmentServerPort,
        Strings.DevelopmentPort_Caption, WebProjectPropertyPaths.DevelopmentServerPort, isEnable: false,
        binding: iisExpressVisible));

      // "enabled" is the string GetNewValues writes for a checked authentication box, so read and
      // write agree.
      var iisExpressAnonymousAuthentication = XDocumentUtils.GetBoolValue(document,
        WebProjectPropertyPaths.IISExpressAnonymousAuthenticationPath, "enabled");
      serverSection.Items.Add(EditPropertyItemBuilder.CheckBox(iisExpressAnonymousAuthentication,
        Strings.AnonymousAuthentication_Caption, WebProjectPropertyPaths.IISExpressAnonymousAuthenticationPath,
        iisExpressVisible));

      var iisExpressWindowsAuthentication = XDocumentUtils.GetBoolValue(document,
        WebProjectPropertyPaths.IISExpressWindowsAuthenticationPath, "enabled");
      serverSection.Items.Add(EditPropertyItemBuilder.CheckBox(iisExpressWindowsAuthentication,
        Strings.WindowsAuthentication_Caption, WebProjectPropertyPaths.IISExpressWindowsAuthenticationPath,
        iisExpressVisible));

      // A stored "true" selects Classic; any other stored value selects Integrated.
      var iisExpressUseClassicPipelineMode = XDocumentUtils.GetBoolValue(document,
        WebProjectPropertyPaths.IISExpressUseClassicPipelineModePath, "true");
      var pipelineModeTypes = new List<RdEditPropertyItemComboBoxValue>
      {
        new RdEditPropertyItemComboBoxValue(IISExpressClassicPipelineMode, Strings.ManagedPipelineMode_Classic_Text,
          false),
        new RdEditPropertyItemComboBoxValue(IISExpressIntegratedPipelineMode, Strings.ManagedPipelineMode_Integrated_Text, 
          false)
      };
      var IISExpressUseClassicPipelineModeId = iisExpressUseClassicPipelineMode
        ? IISExpressClassicPipelineMode
        : IISExpressIntegratedPipelineMode;
      var pipelineModeType = pipelineModeTypes.Single(x => x.Id == IISExpressUseClassicPipelineModeId);
      serverSection.Items.Add(EditPropertyItemBuilder.ComboBox(pipelineModeTypes, pipelineModeType, Strings.ManagedPipelineMode_Text,
        WebProjectPropertyPaths.IISExpressUseClassicPipelineModePath, iisExpressVisible));

      // Shown only for IIS; edits fall through to the generic write in GetNewValues.
      var isReadOnlyNtlm = XDocumentUtils.GetBoolValue(document, WebProjectPropertyPaths.NTLMAuthenticationPath);
      serverSection.Items.Add(EditPropertyItemBuilder.CheckBox(isReadOnlyNtlm, Strings.NTLMAuthentication_Caption, WebProjectPropertyPaths.NTLMAuthenticationPath, iisVisible));

      // Editable only while Custom server is selected.
      var customServerUrl = XDocumentUtils.GetValue(document, WebProjectPropertyPaths.CustomServerUrlPath);
      serverSection.Items.Add(EditPropertyItemBuilder.TextBox(customServerUrl,
        Strings.URL_Caption, WebProjectPropertyPaths.CustomServerUrlPath, binding: customServerVisible));

      // One tab group holding the single server section.
      return new[] { new WebTabGroup(new List<RdEditPropertySection>{serverSection})
      };
    }

    /// <summary>
    /// Returns the document writes for one edited item, keyed by property path; an empty array
    /// means nothing is written to the document.
    /// </summary>
    protected override Pair<string, string>[] GetNewValues(RdEditPropertyItem item, IProject project)
    {
      var value = EditPropertyItemReader.GetNewPropertyValue(item);
      // A null value means no new value was read, so nothing is written.
      if (value == null)
        return EmptyArray<Pair<string, string>>.Instance;
      if (item.Id == GenerateConfig)
      {
        // checkbox "Generate applicationhost.config while running"
        var skipIISSettingsUpdate = !string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
        mySettingsManager.Update(project, skipIISSettingsUpdate);
        return EmptyArray<Pair<string, string>>.Instance;
      }
      
      if (item.Id == ServerTypeId)
      {
        // At most one flag becomes "true". Choosing None writes all three as "false", which
        // CreateTabs reads back as None. Example: value "IIS" gives UseIISExpress "false", UseIIS
        // "true" and UseCustomServer "false".
        var useIIS = value == IISExpressServerType;
        var notUseIIS = value == IISServerType;
        var useCustomServer = value == CustomServerType;
        return new[]
        {
          Pair.Of(WebProjectPropertyPaths.UseIISExpressServerPath, useIIS ? "true" : "false"),
          Pair.Of(WebProjectPropertyPaths.UseIISServerPath, notUseIIS ? "true" : "false"),
          Pair.Of(WebProjectPropertyPaths.UseCustomServerPath, useCustomServer ? "true" : "false"),
        };
      }

      if (item.Id == WebProjectPropertyPaths.IISExpressAnonymousAuthenticationPath ||
          item.Id == WebProjectPropertyPaths.IISExpressWindowsAuthenticationPath)
      {
        // Checked becomes "enabled" and unchecked becomes an empty string, mirroring the "enabled"
        // test in CreateTabs.
        var changedValue = string.Equals(value, "true", StringComparison.OrdinalIgnoreCase) ? "enabled" : "";
        return new[]
        {
          Pair.Of(item.Id, changedValue)
        };
      }

      if (item.Id == WebProjectPropertyPaths.IISExpressUseClassicPipelineModePath)
      {
        // Classic becomes "true" and Integrated becomes an empty string, which CreateTabs reads
        // back as Integrated.
        var changedValue = value == IISExpressClassicPipelineMode ? "true" : "";
        return new[]
        {
          Pair.Of(item.Id, changedValue)
        };
      }
      
      // Every other item, including the URLs, the override flag and NTLM, is written unchanged
      // under its item id, which is its property path.
      return new[] { Pair.Of(item.Id, value) };
    }

    /// <summary>
    /// Adapts the built sections to the tab-group interface by wrapping them in a single "Web" tab.
    /// </summary>
    private class WebTabGroup : IEditProjectPropertiesTabGroup
    {
      private readonly List<RdEditPropertySection> mySections;

      public RdEditProjectPropertyTabGroup Model
      {
        get
        {
          // Each read of Model builds new model objects around the same section list.
          var tabContent = new RdEditProjectPropertySectionsContent(mySections);
          var tab = new RdEditProjectPropertyTab(Strings.Web_PropertyTabCaption);
          tab.Content.SetValue(tabContent);

          return new RdEditProjectPropertyTabGroup(Strings.Properties_PropertyTabCaption, new List<RdEditProjectPropertyTab> {tab});
        }
      }

      public WebTabGroup(List<RdEditPropertySection> sections)
      {
        mySections = sections;
      }
    }
  }

  /// <summary>
  /// Declares that components in this namespace require the web PSI language zone.
  /// </summary>
  [ZoneMarker]
  public class ZoneMarker : IRequire<IWebPsiLanguageZone>
  {
  }
}
