/*
 * Defines an indent-guide highlighting and a daemon stage that creates the processes that produce
 * it. The highlighting holds a nesting level, a document range and the opening brace token, and it
 * is registered in the hidden group with no tooltip text. The stage acts only on visible-document
 * passes. It creates one RiderIndentGuideStageProcess for each PSI file of the source file that is
 * an IFileImpl and whose language service offers a code formatter.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.IndentGuides
{
  [RegisterHighlighter(
    RiderIndentGuideHighlighting.ATTRIBUTE_ID,
    EffectType = EffectType.TEXT,
    GroupId = HighlighterGroupIds.HIDDEN,
    TransmitUpdates = true)]
  [StaticSeverityHighlighting(Severity.INFO,
    typeof(RiderIndentGuideHighlighting.IndentGuideHighlightings),
    OverlapResolve = OverlapResolveKind.NONE,
    ShowToolTipInStatusBar = false)]
  public sealed partial class RiderIndentGuideHighlighting : ICustomAttributeIdHighlighting
  {
    public const string ATTRIBUTE_ID = "MelbeTra Indent Guide";

    /// <summary>
    /// Nesting depth of the guide, passed in unchanged by whoever creates the highlighting.
    /// </summary>
    public int Level { get; }
    [NotNull] public ITokenNode LeftBrace { get; }
    private DocumentRange Range { get; }

    public RiderIndentGuideHighlighting(int level, DocumentRange range, [NotNull] ITokenNode leftBrace)
    {
      Level = level;
      Range = range;
      LeftBrace = leftBrace;
    }

    public string ToolTip => null;
    public string ErrorStripeToolTip => null;

    /// <summary>
    /// Both parts must hold, so the guide is dropped once its brace token becomes invalid, even if
    /// the document range is still valid.
    /// </summary>
    public bool IsValid()
    {
      return Range.IsValid() && LeftBrace.IsValid();
    }

    public DocumentRange CalculateRange() => Range;

    [NotNull]
    public string AttributeId => ATTRIBUTE_ID;
  }

  [DaemonStage]
  public sealed class RiderIndentGuideStage : IDaemonStage
  {

    public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process,
      IContextBoundSettingsStore settings,
      DaemonProcessKind processKind)
    {
      // Any other pass kind gets an empty array, so guides are only computed for documents shown
      // in an editor.
      if (processKind != DaemonProcessKind.VISIBLE_DOCUMENT)
        return EmptyArray<IDaemonStageProcess>.Instance;

      var sourceFile = process.SourceFile;
      var document = sourceFile.Document;
      return process.Solution.GetPsiServices().Files.GetPsiFiles(sourceFile).SelectNotNull<IFile, IDaemonStageProcess>(
        psiFile =>
        {
          // Returning null drops the file, because SelectNotNull keeps only the non-null
          // processes.
          if(!(psiFile is IFileImpl file))
            return null;

          // The null-conditional skips languages that have no language service as well as those
          // with no formatter.
          var codeFormatter = file.Language.LanguageService()?.CodeFormatter;
          if (codeFormatter == null)
            return null;

          return new RiderIndentGuideStageProcess(document, sourceFile, file, codeFormatter, process);
        });
    }
  }
}
