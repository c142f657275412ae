/*
 * Shell-wide component that supplies code-inspection help links from a resource string in place of
 * the base provider's source.
 */
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.Explanatory;
using JetBrains.Rider.Backend.Features.Explanatory.resources;

namespace JetBrains.Rider.Backend.Features.Explanatory
{
  [ShellComponent]
  public class RiderCodeInspectionWikiDataProvider : CodeInspectionWikiDataProvider
  {
    protected override string GetHelpLinksFromResources()
    {
      return RiderCodeInspectionWikiResources.CodeInspectionWiki;
    }
  }
}
