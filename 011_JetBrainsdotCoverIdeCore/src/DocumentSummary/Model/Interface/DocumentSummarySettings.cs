/*
 * Declares a settings key under the environment settings root with one boolean entry,
 * ShowDocumentCoverageIndicator, defaulting to true.
 */
using JetBrains.Application.Settings;
using static JetBrains.Application.Settings.WellKnownRootKeys;

namespace JetBrains.dotCover.Ide.Core.DocumentSummary.Model.Interface
{
  [SettingsKey(typeof (EnvironmentSettings), "Document Coverage Indicator")]
  public class DocumentSummarySettings
  {
    [SettingsEntry(true, "ShowDocumentCoverageIndicator")]
    public readonly bool ShowDocumentCoverageIndicator;
  }
}
