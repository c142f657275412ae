// Stand-in for the vendor platform's activator of its language zones and of the daemon: once the
// code model's language zone runs, each language that the platform supports runs, with the code
// model's feature implementations and the daemon with its engine and solution-wide analysis.
using JetBrains.Application.BuildScript.Application.Zones;
using JetBrains.Application.Environment;
using JetBrains.MelbeTra.Daemon.SolutionAnalysis;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Plugins.Json.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Html;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.MelbeTra.Psi
{
  [ZoneActivator]
  public class PsiLanguageZonesActivator : IRequire<IPsiLanguageZone>, IActivate<DaemonZone>, IActivate<ILanguageHtmlZone>, IActivate<ILanguageCSharpZone>, IActivate<ILanguageVBZone>, IActivate<IWebPsiLanguageZone>,
    IActivate<ILanguageJsonNewZone>, IActivate<PsiFeaturesImplZone>, IActivate<DaemonEngineZone>,
    IActivate<SweaZone>, IActivate<JetBrains.MelbeTra.Psi.Resx.ILanguageResxZone>, IActivate<JetBrains.MelbeTra.Psi.Xaml.ILanguageXamlZone>
  {
  }
}
