// Stand-in for the vendor platform's CodeInspectionSeverityPage: the options page of the
// inspections' severities: a group for each group of the configurable inspections that the daemon
// knows, an inspection's severity read from the settings, and a severity chosen or reset written there.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Daemon.OptionPages.Inspections.ViewModel.CodeInspectionSeverity;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Daemon.SolutionAnalysis.OptionPages.InspectionSeverityPage
{
  /// <summary>
  /// Builds one root group, Inspections, holding a group for each configurable group, with one item
  /// per inspection whose group id matches. An item starts at its configured severity or its
  /// default. Handlers are attached only after these starting values are set, so opening the page
  /// writes nothing. After that, the handlers store each change and update the item's enabled and
  /// reset state; turning an item on picks its default severity, or Warning when that default is Do
  /// not show.
  /// </summary>
  [OptionsPage(PID, "Inspection Severity", null)]
  public class CodeInspectionSeverityPage : IOptionsPage, ISearchablePage
  {
    public const string PID = "CodeInspectionSettings";

    private static readonly SeverityOption[] ourOptions =
    {
      new SeverityOption(Severity.DO_NOT_SHOW, "Do not show", Color.FromArgb(255, 197, 198, 197)),
      new SeverityOption(Severity.HINT, "Hint", Color.FromArgb(255, 154, 255, 214)),
      new SeverityOption(Severity.SUGGESTION, "Suggestion", Color.FromArgb(255, 171, 248, 174)),
      new SeverityOption(Severity.WARNING, "Warning", Color.FromArgb(255, 252, 196, 165)),
      new SeverityOption(Severity.ERROR, "Error", Color.FromArgb(255, 239, 162, 162))
    };

    public CodeInspectionSeverityPage(Lifetime lifetime, HighlightingSettingsManager settingsManager, OptionsSettingsSmartContext settings)
    {
      var groups = settingsManager.ConfigurableGroups.Select(group => (SeverityElementViewModelBase)new SeverityGroupViewModel(lifetime, group.Title,
        settingsManager.SeverityConfigurations.Where(item => item.GroupId == group.Key).Select(item => CreateItem(lifetime, item, settings)).ToList(), null)).ToList();
      Items = new List<SeverityRootGroupViewModel> { new SeverityCustomRootGroupViewModel("Inspections", groups) };
    }

    public IReadOnlyList<SeverityRootGroupViewModel> Items { get; }

    public bool OnOk() => true;

    public OptionsPageKeywords GetKeywords() => new OptionsPageKeywords(Items.SelectMany(root => root.InnerElements.GetTreeKeywords(x => x.Title, x => x.InnerElements)));

    private static SeverityElementViewModelBase CreateItem(Lifetime lifetime, ConfigurableSeverityItem item, OptionsSettingsSmartContext settings)
    {
      SeverityViewModel model = null;
      model = new SeverityViewModel(lifetime, item.FullTitle, item.Description, ourOptions, Enumerable.Empty<SeverityElementViewModelBase>(), () =>
      {
        settings.RemoveIndexedValue(HighlightingSettingsAccessor.InspectionSeverities, item.Id);
        model.SeverityValue.Value = item.DefaultSeverity;
      });
      var configured = settings.EnumIndexedEntries(HighlightingSettingsAccessor.InspectionSeverities).Where(pair => pair.Key == item.Id).Select(pair => (Severity?)pair.Value).FirstOrDefault();
      model.SeverityValue.Value = configured ?? item.DefaultSeverity;
      model.IsEnabled.Value = model.SeverityValue.Value != Severity.DO_NOT_SHOW;
      model.CanResetSeverity.Value = model.SeverityValue.Value != item.DefaultSeverity;
      DataFlow.PropertyChangeEx.Advise_HasNew(model.SeverityValue.Change, lifetime, args =>
      {
        settings.SetIndexedValue(HighlightingSettingsAccessor.InspectionSeverities, item.Id, args.New);
        model.IsEnabled.Value = args.New != Severity.DO_NOT_SHOW;
        model.CanResetSeverity.Value = args.New != item.DefaultSeverity;
      });
      DataFlow.PropertyChangeEx.Advise_HasNew(model.IsEnabled.Change, lifetime, args =>
      {
        if (args.New != (model.SeverityValue.Value != Severity.DO_NOT_SHOW))
          model.SeverityValue.Value = args.New ? (item.DefaultSeverity == Severity.DO_NOT_SHOW ? Severity.WARNING : item.DefaultSeverity) : Severity.DO_NOT_SHOW;
      });
      return model;
    }
  }
}
