/*
 * Turns a SymbolServersOptionPage into a SymbolServersPage client model by binding each of the
 * page's six properties two-way for the given lifetime, so a change on either side is reflected on
 * the other.
 */
using JetBrains.Application;
using JetBrains.Application.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.Rider.Backend.Features.Settings.OptionsPage;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.Debugger
{
  [ShellComponent]
  public class SymbolServersOptionPageConverter : IOptionPageConverter
  {
    public const string FrontendPageId = "SymbolServersPageId";
    
    public int Priority => 0;

    /// <summary>
    /// Convert casts the page without a check, so it relies on this test having accepted the page
    /// first.
    /// </summary>
    public bool IsApplicable(IOptionsPage page) => page is SymbolServersOptionPage; 
    public OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      var sourceOptionsPage = (SymbolServersOptionPage) page;
      var clientModel = new SymbolServersPage();

      // Each binding lasts only as long as the lifetime passed in, which ends the link between the
      // settings and the client model.
      sourceOptionsPage.EntryList.BindTwoWay(lifetime, clientModel.ServerList);
      sourceOptionsPage.UseSymbolFiles.BindTwoWay(lifetime, clientModel.UseSymbolFiles);
      sourceOptionsPage.DownloadSources.BindTwoWay(lifetime, clientModel.DownloadSources);
      sourceOptionsPage.SourceLinkV3.BindTwoWay(lifetime, clientModel.SourceLinkV3Enabed);
      sourceOptionsPage.DecompileMethodBodies.BindTwoWay(lifetime, clientModel.DecompileMethodBodies);
      sourceOptionsPage.ShowNonPublicCompiledElementsInGoto.BindTwoWay(lifetime, clientModel.ShowNonPublicCompiledElementsInGoto);

      return clientModel;
    }
  }
}
