/*
 * Contributes an SQL tab to the MSBuild project properties, only for SQL projects. The tab holds a
 * General section with one combo box that edits the DSP property. Each combo entry pairs a full
 * schema provider class name, which is stored as the property value, with a display label.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.I18n;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.Rd.Base;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.Rider.Model;

namespace Rider.Sqlproj.Host.ProjectModel.SqlProj;

[ShellComponent]
public class SqlprojPropertiesTabProvider : IMsBuildPropertiesTabProvider
{
    /// <summary>
    /// Sets this tab's position relative to the tabs from other property tab providers.
    /// </summary>
    public int Order => 30;

    public string TabTitle => "SQL";

    public bool IsApplicable(IProject project)
    {
        return project.IsSqlProject();
    }

    public ICollection<RdEditPropertySection> CreateSections(Lifetime lifetime, IProject project,
        Dictionary<string, RdCalculateProperty> properties,
        IMsBuildPreserver preserver)
    {
        var sections = new List<RdEditPropertySection>();

        // The combo box edits DSP, whose stored values are the full provider names built by
        // CreateComboBoxItem.
        sections.Add(MsBuildEditPropertyItemBuilder.AddComboBox(EditPropertyItemBuilder.Section("General"),
            properties,
            "DSP",
            "Target Platform",
            _items));

        return sections;
    }

    private static RdEditPropertyItemComboBoxValue CreateComboBoxItem(string schemaProviderName, string displayName)
    {
        // The value wraps the fragment in a fixed prefix and suffix: Sql150 becomes
        // Microsoft.Data.Tools.Schema.Sql.Sql150DatabaseSchemaProvider, shown as SQL Server 2019.
        return MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(
            "Microsoft.Data.Tools.Schema.Sql." + schemaProviderName + "DatabaseSchemaProvider", displayName.NON_LOCALIZABLE());
    }

    /// <summary>
    /// Adding a target platform means adding one entry here with its provider fragment and label;
    /// labels are marked non-localizable.
    /// </summary>
    private readonly List<RdEditPropertyItemComboBoxValue> _items = new()
    {
        CreateComboBoxItem("Sql110", "SQL Server 2012"),
        CreateComboBoxItem("Sql120", "SQL Server 2014"),
        CreateComboBoxItem("Sql130", "SQL Server 2016"),
        CreateComboBoxItem("Sql140", "SQL Server 2017"),
        CreateComboBoxItem("Sql150", "SQL Server 2019"),
        CreateComboBoxItem("Sql160", "SQL Server 2022/Azure SQL MI"),
        CreateComboBoxItem("SqlAzureV12", "Azure SQL Database"),
        CreateComboBoxItem("SqlDw", "Azure Synapse SQL"),
        CreateComboBoxItem("SqlServerless", "Azure Synapse SQL Serverless"),
        CreateComboBoxItem("SqlDwUnified", "Synapse Data Warehouse in Microsoft Fabric"),
        CreateComboBoxItem("SqlDbFabric", "Fabric mirrored SQL database")
    };
}
