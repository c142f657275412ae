/*
 * Defines the Symbols options page: one symbol-server list string and five boolean settings drawn
 * from three settings classes. The constructor registers each option with the base page and keeps
 * the option's live property in a public getter. Another component then binds these properties to
 * a client model. Editing a property therefore writes through to the settings the base page
 * manages.
 */
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.ExternalSource;
using JetBrains.MelbeTra.Feature.Services.ExternalSources.Pdb;
using JetBrains.MelbeTra.ExternalSources.MetadataViewer;
using JetBrains.Rider.Backend.Features.Debugger.Settings;
using JetBrains.Rider.Backend.Resources;
using JetBrains.UI.RichText;
using JetBrains.MelbeTra.Psi.Caches;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [OptionsPage(PID, "Symbols", null, NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.SymbolsOptionPageTitle))]
  public class SymbolServersOptionPage : SimpleOptionsPage
  {
    /// <summary>
    /// Used as the page id in the OptionsPage attribute, and also available as a public constant.
    /// </summary>
    public const string PID = "SymbolServersOptionPage";

    public IProperty<string> EntryList { get; }
    public IProperty<bool> UseSymbolFiles { get; }
    public IProperty<bool> DownloadSources { get; }
    public IProperty<bool> SourceLinkV3 { get; }
    public IProperty<bool> DecompileMethodBodies { get; }
    public IProperty<bool> ShowNonPublicCompiledElementsInGoto { get; } 
    public SymbolServersOptionPage([NotNull] Lifetime lifetime, [NotNull] OptionsSettingsSmartContext optionsSettingsSmartContext)
      : base(lifetime, optionsSettingsSmartContext)
    {
      // The server list is edited as one raw string, the same '|'-separated, flag-prefixed value
      // that RiderSymbolsProvider splits. The empty label is marked non-localizable.
      var symbolServersKey = AddStringOption(RiderSymbolServersSettingsKey.ServerListValueExpression, "".NON_LOCALIZABLE(), null);
      EntryList = symbolServersKey.StringProperty;

      // UseSymbolFiles, Download and SourceLinkV3 all belong to PdbNavigationSettings; only the
      // label text differs between these three options.
      var symbolsKey = AddBoolOption<PdbNavigationSettings, bool>(settings => settings.UseSymbolFiles,
        Strings.UseSourcesFromSymbolFilesWhenAvailable_BoolOption_Text);
      UseSymbolFiles = symbolsKey.CheckedProperty;
      
      var downloadSourcesKey = AddBoolOption<PdbNavigationSettings, bool>(settings => settings.Download,
        Strings.AllowDownloadingSymbolsFromRemoteLocations_BoolOption_Text);
      DownloadSources = downloadSourcesKey.CheckedProperty;

      var sourcelLinkKey = AddBoolOption<PdbNavigationSettings, bool>(settings => settings.SourceLinkV3,
        Strings.EnablePrivateSourceLinkSupport_BoolOption_Text);
      SourceLinkV3 = sourcelLinkKey.CheckedProperty;
      
      var decompileMethodsKey = AddBoolOption<DecompilerSettings, bool>(settings => settings.DecompileMethodBodies,
        Strings.DecompileMethods_BoolOption_Text);
      DecompileMethodBodies = decompileMethodsKey.CheckedProperty;
      
      // Comes from ExternalSourcesSettings, which also belongs to another settings class.
      var showNonPublicKey = AddBoolOption<ExternalSourcesSettings, bool>(settings => settings.ShowNonPublicCompiledElementsInGoto,
        Strings.ShowNonPublicCompiledItemsInGoToResults_BoolOption_Text);
      ShowNonPublicCompiledElementsInGoto = showNonPublicKey.CheckedProperty;
    }
  }
}
