/*
 * Defines the SQL Projects options page under RiderOptionsPage, with a Tools header and one
 * checkbox bound to SqlProjSettings.SyncWithDdlDataSource.
 */
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.IDE.UI;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;

namespace Rider.Sqlproj.Host.Options;

[OptionsPage(PID, "SqlProj", null, ParentId = "RiderOptionsPage", Name = "SQL Projects")]
internal class RiderSqlProjOptionsPage : BeSimpleOptionsPage
{
    private const string PID = "RiderSqlProjOptionsPage";

    private readonly IconHostBase _myIconHost;

    public RiderSqlProjOptionsPage(Lifetime lifetime, OptionsPageContext optionsPageContext,
        OptionsSettingsSmartContext optionsSettingsSmartContext , IconHostBase iconHost) : base(lifetime, optionsPageContext, optionsSettingsSmartContext, isNaming: false)
    {
        _myIconHost = iconHost;
        AddHeader("Tools");
        // The lambda selects the settings entry by expression, so the checkbox reads and writes
        // that stored boolean.
        AddBoolOption((SqlProjSettings key) => key.SyncWithDdlDataSource, "Create DDL data sources for database projects and synchronize them");
    }
}
