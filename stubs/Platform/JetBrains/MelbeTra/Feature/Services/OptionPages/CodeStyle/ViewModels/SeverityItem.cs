// Stand-in for the vendor platform's SeverityItem: the severity of an inspection that a code style entry
// shows beside its value: read from the settings' severities of inspections, and a severity chosen
// written there.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using JetBrains.Application.UI.Options;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.Daemon;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels
{
  public class SeverityItem
  {
    public SeverityItem(Lifetime lifetime, OptionsSettingsSmartContext settings, string highlightingId, Severity defaultSeverity)
    {
      SeverityOptions = new[]
      {
        new SeverityOption(Severity.DO_NOT_SHOW, "Do not show", Color.FromArgb(255, 197, 198, 197)),
        new SeverityOption(Severity.HINT, "Hint", Color.FromArgb(255, 154, 255, 214)),
        new SeverityOption(Severity.SUGGESTION, "Suggestion", Color.FromArgb(255, 171, 248, 174)),
        new SeverityOption(Severity.WARNING, "Warning", Color.FromArgb(255, 252, 196, 165)),
        new SeverityOption(Severity.ERROR, "Error", Color.FromArgb(255, 239, 162, 162))
      };
      var configured = settings.EnumIndexedEntries(HighlightingSettingsAccessor.InspectionSeverities)
        .Where(pair => pair.Key == highlightingId).Select(pair => (Severity?)pair.Value).FirstOrDefault();
      Value = new Property<Severity>(lifetime, "Value", configured ?? defaultSeverity);
      IsEnabled = new Property<bool>(lifetime, "IsEnabled", true);
      Value.Change.Advise_HasNew(lifetime, args =>
      {
        if (args.HasOld) settings.SetIndexedValue(HighlightingSettingsAccessor.InspectionSeverities, highlightingId, args.New);
      });
    }

    public IReadOnlyList<SeverityOption> SeverityOptions { get; }
    public IProperty<Severity> Value { get; }
    public IProperty<bool> IsEnabled { get; }
  }
}
