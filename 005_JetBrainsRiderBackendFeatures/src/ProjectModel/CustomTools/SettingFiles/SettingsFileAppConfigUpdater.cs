/*
 * Copies the settings of a SettingsFileModel into an app.config XDocument. Settings are split into
 * connection strings, user-scoped settings and application-scoped settings. Matching sectionGroup
 * and section definitions are registered under configSections. Then the connectionStrings element
 * and the per-class section elements are filled. Section contents are emptied and rewritten on
 * each call, so re-running mirrors the model. Connection strings are only appended when no entry
 * with the same name exists, so existing entries keep their values.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Util;
using JetBrains.Util.Text;
using System.Collections.Generic;
using System.Xml.Linq;

namespace JetBrains.Rider.Backend.Features.ProjectModel.CustomTools.SettingFiles
{
  public static class SettingsFileAppConfigUpdater
  {
    public static void Update([NotNull] XDocument appConfig, [NotNull] SettingsFileModel model,
      [NotNull] string generatedQualifiedNamespace, [NotNull] string generatedTypeName)
    {
      var config = appConfig.Root;
      // A document with no root element is left untouched and nothing else is created.
      if (config == null)
        return;

      var connectionStringSettings = new List<SettingsModel>();
      var userSettings = new List<SettingsModel>();
      var appSettings = new List<SettingsModel>();
      foreach (var settingsModel in model.Settings)
      {
        // The connection-string check comes first, so a setting flagged as both a connection
        // string and user-scoped goes only to connectionStrings.
        if (settingsModel.IsConnectionString)
          connectionStringSettings.Add(settingsModel);
        else if (settingsModel.IsUserScope)
          userSettings.Add(settingsModel);
        else
          appSettings.Add(settingsModel);
      }

      // Remember that section names are case sensitive!
      var qualifiedResourceClassName = generatedQualifiedNamespace + "." + generatedTypeName;

      // Definitions are only registered for groups that have at least one setting. They are
      // written before the section contents, inside a configSections element kept at the start of
      // the root.
      if (userSettings.Any())
        EnsureSectionDefinition(config, "userSettings", qualifiedResourceClassName, "UserSettingsGroup", true);
      if (appSettings.Any())
        EnsureSectionDefinition(config, "applicationSettings", qualifiedResourceClassName, "ApplicationSettingsGroup", false);

      if (connectionStringSettings.Any())
      {
        // Connection string names are prefixed with the qualified class name. For example,
        // namespace "App.Properties", type "Settings" and setting "Db" give
        // "App.Properties.Settings.Db".
        var connectionStringsElement = config.FindOrCreateSingleElement("connectionStrings",
          XDocumentUtil.Position.End);
        foreach (var connectionString in connectionStringSettings)
          EnsureConnectionString(connectionStringsElement, qualifiedResourceClassName, connectionString);
      }

      if (userSettings.Any())
      {
        // EnsureSectionRoot empties the section first, so settings dropped from the model
        // disappear and the rest are rewritten in model order.
        var userSettingsElement = EnsureSectionRoot(config, "userSettings", qualifiedResourceClassName);
        foreach (var userSetting in userSettings)
          AddSetting(userSetting, userSettingsElement);
      }

      if (appSettings.Any())
      {
        var applicationSettingsElement = EnsureSectionRoot(config, "applicationSettings", qualifiedResourceClassName);
        foreach (var applicationSetting in appSettings)
          AddSetting(applicationSetting, applicationSettingsElement);
      }
    }

    /// <summary>
    /// Appends one setting element, always with serializeAs="String". An empty Value leaves the
    /// value element without content rather than omitting it.
    /// </summary>
    private static void AddSetting(SettingsModel settingsModel, XElement rootSettingsElement)
    {
      var valueElement = new XElement(XName.Get("value"));
      if (settingsModel.Value.IsNotEmpty())
        valueElement.Add(settingsModel.Value);

      // Only supports simple string types
      var setting = new XElement(XName.Get("setting"),
        new XAttribute(XName.Get("name"), settingsModel.Name),
        new XAttribute(XName.Get("serializeAs"), "String"),
        valueElement
      );
      rootSettingsElement.Add(setting);
    }

    private static void EnsureConnectionString([NotNull] XElement connectionStringsElement, [NotNull] string sectionName,
      [NotNull] SettingsModel model)
    {
      var connectionStringName = sectionName + "." + model.Name;
      // Matching is by the name attribute only; an existing entry is never updated, even if the
      // model's value has changed.
      var setting = connectionStringsElement.Elements(XName.Get("add"))
        .FirstOrDefault(x => x.Attribute(XName.Get("name"))?.Value == connectionStringName);
      if (setting == null)
      {
        // Design time value is XML, unescape it. Pull out the connection string and provider name. Default to using
        // the same values as the app setting (useful if there's no design time value)
        var connectionString = model.Value;
        var providerName = "System.Data.SqlClient";
        try
        {
          // DesignTimeValue holds escaped XML. Any parse failure is swallowed, and absent or empty
          // ConnectionString or ProviderName elements keep the fallbacks: model.Value and
          // System.Data.SqlClient.
          var designTimeValue = XDocument.Parse(XmlUnescape.Value(model.DesignTimeValue)).Root;
          if (designTimeValue != null)
          {
            // Elements are looked up in the root's default namespace, so design-time XML that
            // declares an xmlns still matches.
            XNamespace xmlns = designTimeValue.GetDefaultNamespace();
            var cs = designTimeValue.Element(xmlns.GetName("ConnectionString"))?.Value;
            if (cs.IsNotEmpty())
              connectionString = cs;
            var pn = designTimeValue.Element(xmlns.GetName("ProviderName"))?.Value;
            if (pn.IsNotEmpty())
              providerName = pn;
          }
        }
        catch
        {
          // ignore
        }

        connectionStringsElement.Add(new XElement(XName.Get("add"),
          new XAttribute(XName.Get("name"), connectionStringName),
          new XAttribute(XName.Get("connectionString"), connectionString),
          new XAttribute(XName.Get("providerName"), providerName)));
      }
    }

    // <sectionGroup> is an odd device that allows nested sections for no good reason
    [NotNull]
    private static XElement EnsureSectionRoot([NotNull] XElement configurationElement,
      [NotNull] string sectionGroupName,
      [NotNull] string sectionName)
    {
      // Builds a two-level path such as configuration/userSettings/App.Properties.Settings,
      // reusing existing elements and appending missing ones at the end.
      var rootSettingsElement =
        configurationElement.FindOrCreateSingleElement(sectionGroupName, XDocumentUtil.Position.End)
          .FindOrCreateSingleElement(sectionName, XDocumentUtil.Position.End);
      // Clearing here is what makes repeated updates replace old settings instead of duplicating
      // them.
      rootSettingsElement.RemoveNodes();
      return rootSettingsElement;
    }

    private static void EnsureSectionDefinition(
      [NotNull] XElement configurationElement,
      [NotNull] string sectionGroupName,
      [NotNull] string sectionName,
      [NotNull] string typeName,
      bool allowExeDefinition)
    {
      var configSections = configurationElement.FindOrCreateSingleElement("configSections",
        XDocumentUtil.Position.Beginning);
      // Existing sectionGroup and section elements are found by name and reused without checking
      // their type attributes, so repeated calls add no duplicates.
      var sectionGroup = configSections.Elements(XName.Get("sectionGroup"))
        .FirstOrDefault(x => x.Attribute(XName.Get("name"))?.Value == sectionGroupName);
      if (sectionGroup == null)
      {
        sectionGroup = new XElement(XName.Get("sectionGroup"),
          new XAttribute(XName.Get("name"), sectionGroupName),
          new XAttribute(XName.Get("type"),
            "System.Configuration." + typeName + ", System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));
        configSections.Add(sectionGroup);
      }

      var sectionDefinition = sectionGroup.Elements(XName.Get("section"))
        .FirstOrDefault(x => x.Attribute(XName.Get("name"))?.Value == sectionName);
      if (sectionDefinition == null)
      {
        sectionDefinition = new XElement(XName.Get("section"),
          new XAttribute(XName.Get("name"), sectionName),
          new XAttribute(XName.Get("type"),
            "System.Configuration.ClientSettingsSection, System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089")
        );
        // Only the userSettings call passes true, adding allowExeDefinition="MachineToLocalUser"
        // to its section definition.
        if (allowExeDefinition)
          sectionDefinition.Add(new XAttribute(XName.Get("allowExeDefinition"), "MachineToLocalUser"));

        sectionDefinition.Add(new XAttribute(XName.Get("requirePermission"), "false"));
        sectionGroup.Add(sectionDefinition);
      }
    }
  }
}
