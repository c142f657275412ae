/*
 * Supplies run gutter markers for C# files in Azure Functions projects. It checks each method
 * declaration found in the file, and for each one that passes the function app method check it
 * adds a run marker at the method name. The marker is tagged with the module's target framework.
 * Files that are not C#, that have no valid project, or that belong to a project that is not an
 * Azure Functions project get no markers.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.AzureFunctions.FunctionApp;
using JetBrains.Rider.Backend.Features.RunMarkers;

namespace JetBrains.Rider.Backend.Features.AzureFunctions.RunMarkers
{
  [Language(typeof(CSharpLanguage))]
  [HighlightingSource(HighlightingTypes = new[] { typeof(RunMarkerHighlighting) })]
  internal class AzureFunctionsRunMarkerProvider : IRunMarkerProvider
  {
    public double Priority => RunMarkerProviderPriority.DEFAULT;

    public void CollectRunMarkers(IFile file, IContextBoundSettingsStore settings, IHighlightingConsumer consumer)
    {
      if (!(file is ICSharpFile csharpFile))
        return;
      
      var project = file.GetProject();
      if (project == null || !project.IsValid())
        return;

      if (!project.IsAzureFunctionProject())
        return;

      // Declarations come from the symbol cache collector; a declaration without a resolved
      // declared element is skipped.
      foreach (var methodDeclaration in SymbolCache.CachedDeclarationsCollector.Run<IMethodDeclaration>(csharpFile))
      {
        var method = methodDeclaration.DeclaredElement;
        if (method == null)
          continue;

        if (!FunctionAppMethod.IsSuitableFunctionAppMethod(method)) continue;

        // The same name range anchors the highlighting and is passed to the consumer.
        var nameDocumentRange = methodDeclaration.GetNameDocumentRange();
        var highlighting = new RunMarkerHighlighting(method, methodDeclaration,
          "Azure Functions Run Method Gutter Mark",
          nameDocumentRange, file.GetPsiModule().TargetFrameworkId);
        consumer.AddHighlighting(highlighting, nameDocumentRange);
      }
    }
  }
}
