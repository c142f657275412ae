/*
 * Daemon stage that puts an IL code insight on the names of type and member declarations in C#
 * files. CreateProcess yields a process only for files that are non-user, do not provide the code
 * model, and still build PSI. The process walks the cached declarations and keeps the exposed
 * kinds. It then commits one CodeInsightsHighlighting per valid name range, tied to
 * IlViewerCodeInsightProvider, whose click handler opens the IL viewer. The stage runs after the
 * file-structure collector and smart-resolver stages.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.CodeInsights.Providers;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.MelbeTra.Daemon.CodeInsights;
using JetBrains.MelbeTra.Daemon.CSharp.Stages;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Resources;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.RdBackend.Common.Features.CodeInsights;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.CodeInsights.Stages.IL
{
  [DaemonStage(StagesBefore = new[]
  {
    typeof(GlobalFileStructureCollectorStage),
    typeof(SmartResolverStage),
  })]
  public class CSharpCodeInsightIlViewerStage : IDaemonStage
  {
    [NotNull]
    public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process,
      IContextBoundSettingsStore settings, DaemonProcessKind processKind)
    {
      var sourceFile = process.SourceFile;
      var properties = sourceFile.Properties;
      // All three conditions must hold. For example, a file with IsNonUserFile false, or one that
      // provides the code model, gets no process at all.
      if (!properties.IsNonUserFile || properties.ProvidesCodeModel || !properties.ShouldBuildPsi)
        return EmptyList<IDaemonStageProcess>.Instance;

      var file = process.Solution.GetPsiServices().Files.GetPrimaryPsiFile(sourceFile);
      // A missing primary PSI file is treated as not C#, via the ?? false.
      if (!(file?.Language.Is<CSharpLanguage>() ?? false))
        return EmptyList<IDaemonStageProcess>.Instance;
      return new IDaemonStageProcess[] {new DaemonStageProcess(file, process)};
    }
  }

  internal class DaemonStageProcess : IDaemonStageProcessWithPsiFile
  {
    [NotNull] private readonly IconHost myIconHost;

    [NotNull] private readonly IlViewerCodeInsightProvider myProvider;

    public DaemonStageProcess([NotNull] IFile file, [NotNull] IDaemonProcess process)
    { 
      File = file;
      DaemonProcess = process; 
      // Resolved once per process and reused for every highlighting it creates.
      myIconHost = process.Solution.GetComponent<IconHost>();
      myProvider = process.Solution.GetComponent<IlViewerCodeInsightProvider>();
    }

    public IFile File { get; }

    public IDaemonProcess DaemonProcess { get; }

    public void Execute(Action<DaemonStageResult> committer)
    {
      var document = DaemonProcess.Document;
      var consumer = new DefaultHighlightingConsumer(DaemonProcess.SourceFile);

      foreach (var declaration in SymbolCache.CachedDeclarationsCollector.Run<IDeclaration>(File))
      {
        if (!IsApplicable(declaration))
          continue;

        // The insight is anchored to the declaration's name, not its whole range. A declaration
        // whose name range is invalid is skipped.
        var textRange = declaration.GetNameDocumentRange().TextRange;

        if (!textRange.IsValid) continue;
        var range = textRange.CreateDocumentRange(document);

        // The provider supplies the display name and click behaviour. The same tooltip text fills
        // both tooltip slots, and the final argument is null.
        consumer.AddHighlighting(new CodeInsightsHighlighting(range,
            myProvider.DisplayName, IlViewerCodeInsightProvider.TooltipText,
            IlViewerCodeInsightProvider.TooltipText, myProvider,
            declaration.DeclaredElement, myIconHost.Transform(CodeInsightsThemedIcons.InsightIL.Id),
            null));
      }

      // Commits once, after all declarations are visited, with every highlighting in a single
      // result.
      committer(new DaemonStageResult(consumer.Highlightings));
    }

    /// <summary>
    /// After the invalid-for-insights check, only the listed kinds qualify. Any other declaration
    /// kind gets no IL insight.
    /// </summary>
    private static bool IsApplicable([NotNull] IDeclaration declaration)
    {
      if (CodeInsightsUtil.IsInvalidForInsights(declaration)) return false;

      // Exposed elements
      return declaration is IMemberOwnerDeclaration ||
             declaration is IPropertyDeclaration ||
             declaration is IFieldDeclaration ||
             declaration is IMethodDeclaration ||
             declaration is IConstructorDeclaration ||
             declaration is IEventDeclaration ||
             declaration is IIndexerDeclaration ||
             declaration is IDestructorDeclaration ||
             declaration is IOperatorDeclaration ||
             declaration is IDelegateDeclaration;
    }
  }
}
