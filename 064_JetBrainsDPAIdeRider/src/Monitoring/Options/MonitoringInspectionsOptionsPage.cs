/*
 * Builds pieces of a monitoring inspections options page from bindable settings. One kind of row
 * serves an issue type, with an enable checkbox, a threshold spinner and a units label. The other
 * is a header row that leaves a blank header before a Threshold header. Each row binds settings
 * properties to controls, and the lifetime parameter passed in bounds most of those bindings.
 */
using DPA.Core.Model;
using JetBrains.Application.UI.Options;
using JetBrains.DataFlow;
using JetBrains.DPA.Ide.Rider.Monitoring.Settings;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Extensions.Properties;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.UI.RichText;
using BeGrid = JetBrains.Rider.Model.UIAutomation.BeGrid;

namespace JetBrains.DPA.Ide.Rider.Monitoring.Options;

[OptionsPage(PageId, "MonitoringInspections", null,
    NameResourceType = typeof(global::DPA.Monitoring.Resources.Strings),
    NameResourceName = nameof(global::DPA.Monitoring.Resources.Strings.MonitoringOptionPageTitle))]
public class MonitoringInspectionsOptionsPage : BeSimpleOptionsPage
{
    public const string PageId = "MonitoringInspectionsPageId";

    private void AddThreshold(
        Lifetime lifetime, BeSpanGrid groupGrid,
        global::DPA.Core.Model.IssueType issueType, IProperty<bool> enabledProperty,
        IProperty<int> thresholdProperty, string units)
    {
        var checkBox = BeControls.GetCheckBox(BeControls.BeLabel(issueType.PresentName()), wordWrap: false);
        // The checkbox works on bool?; a null written back from it is stored as true, while a
        // stored bool passes through unchanged.
        enabledProperty.SelectTwoWay(lifetime, x => (bool?)x, x => x ?? true).BindTwoWay(lifetime, checkBox.Property);
        var grid = BeControls.GetEmptyGrid().AddElement(checkBox, BeSizingType.size_all, BeAlignment.aa_top_left);

        // The spinner accepts values from 0 up to int.MaxValue in steps of 1.
        var spinner = thresholdProperty.GetBeSpinner(Lifetime, 0, int.MaxValue, 1);
        // Unchecking the box sets the enabled property to false, which greys out both the spinner
        // and the units label, while the threshold value itself stays as it was.
        enabledProperty.BindOneWay(lifetime, spinner.Enabled);
        var unitsLabel = units.GetBeLabel();
        enabledProperty.BindOneWay(lifetime, unitsLabel.Enabled);

        grid.AddElement(spinner, BeSizingType.size_all, BeAlignment.aa_top_left)
            .AddElement(unitsLabel, BeSizingType.size_all, BeAlignment.aa_top_left);

        groupGrid.AddColumnElementsToNewRow(BeSizingType.size_all, true, (grid, 3));
    }

    private static void AddAdvancedHeader(BeSpanGrid groupGrid)
    {
        // The empty header comes first, so the Threshold header follows it in the same row.
        groupGrid.AddColumnElementsToNewRow(
            BeSizingType.size_all, true,
            (BeControls.GetEmptyGrid().AddElement(
                       BeControls.GetHeader(""), BeSizingType.size_all, BeAlignment.aa_top_left)
                   .AddElement(BeControls.GetHeader(global::DPA.Monitoring.Resources.Strings.OptionsPage_Threshold),
                       BeSizingType.size_all, BeAlignment.aa_top_left), 2));
    }
}
