/*
 * Computes virtual-indent highlightings for documents shown in reader-mode editors.
 * `CreateProcess` returns no process unless several conditions all hold: the document is visible,
 * at least one reader-mode editor exists, the virtual indenting settings are off, reader mode and
 * the visual formatter are both on, and the primary PSI file has an `IVirtualCodeFormatter`. The
 * process runs virtual formatting, turns each indent into a `VirtualIndentingHighlighting`
 * anchored on a suitable node, and commits them in one batch.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.MelbeTra.Daemon.VirtualFormatter;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Format;
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.InlineDoc;
using JetBrains.Rider.Backend.Platform.Daemon;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.Notifications;
using JetBrains.TextControl.DocumentMarkup.IntraTextAdornments;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReaderMode;

[DaemonStage(Instantiation.DemandAnyThreadUnsafe, StagesBefore = new[] { typeof(GlobalFileStructureCollectorStage) }, HighlightingTypes = new [] { typeof(RiderVirtualFormatterDaemonStageProcess) })]
public class RiderVirtualFormatterDaemonStage : IModernDaemonStage
{
  public bool IsApplicable(IPsiSourceFile? sourceFile, DaemonProcessKind processKind)
  {
    // Only the visible-document daemon run produces these highlightings.
    return processKind == DaemonProcessKind.VISIBLE_DOCUMENT;
  }

  public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings, DaemonProcessKind processKind)
  {
    var markupModelAdapter = process.Document.GetData(MarkupHostEx.HighlighterAdapter);
    // The reader-mode editor ids come from a document-markup extension. If the adapter or the
    // extension is missing, the list is null and the stage produces nothing.
    var textControlIds = markupModelAdapter?.GetExtension<DocRenderDocumentExtModel>(RiderReaderModeHandler.DOC_RENDER_DOCUMENT_MODEL_EXTENSION_KEY)?.ReaderModdedEditors.ToList();
    if (textControlIds is null || textControlIds.Count <= 0)
      return Array.Empty<IDaemonStageProcess>();

    var isVirtualIndentingEnabled = settings.GetValue((GeneralVirtualIndentingSettings s) => s.EnableVirtualIndenting);
    // The stage is skipped when either virtual-indenting setting is active. For example,
    // EnableVirtualIndenting false with FixAlignmentForInlayHints true gives hintsFixAlignment
    // true, and the stage returns empty.
    var hintsFixAlignment = settings.GetValue((GeneralVirtualIndentingSettings s) => s.FixAlignmentForInlayHints) && !isVirtualIndentingEnabled;
    if (isVirtualIndentingEnabled || hintsFixAlignment)
      return Array.Empty<IDaemonStageProcess>();

    // Both flags must be set. Since both default to false, the stage is off until the user enables
    // reader mode and the visual formatter.
    var visualFormatterEnabled = settings.GetValue((RiderReaderModeSettingsKey x) => x.ReaderModeEnabled) && settings.GetValue((RiderReaderModeSettingsKey x) => x.VisualFormatterEnabled);
    if (!visualFormatterEnabled)
      return Array.Empty<IDaemonStageProcess>();

    // Formatting reads the PSI tree, so documents must already be committed to it.
    process.SourceFile.GetPsiServices().Files.AssertAllDocumentAreCommitted();
    var file = process.SourceFile.GetPrimaryPsiFile();
    // A null file or a formatter without virtual formatting support ends the stage here. This is
    // what allows the cast in `Execute`.
    if (file?.GetCodeFormatter() is not IVirtualCodeFormatter)
      return Array.Empty<IDaemonStageProcess>();

    var logger = process.Solution.GetComponent<ILogger>();
    if (logger.IsVerboseEnabled())
    {
      var strb = new System.Text.StringBuilder();
      strb.Append("RiderVirtualFormatterDaemonStage ::\n");
      strb.Append($"SourceFile: {process.SourceFile.GetLocation()}\n");
      strb.Append("ReaderModdedEditors: " + string.Join(" ", textControlIds.Select(it => it.ToString())) + "\n");
      logger.Verbose(strb.ToString());
    }

    // A single process per daemon run, bound to the primary PSI file.
    return new[] { new RiderVirtualFormatterDaemonStageProcess(process, settings, file) };
  }
}

[HighlightingSource(HighlightingTypes = new []{ typeof(VirtualIndentingHighlighting) })]
public class RiderVirtualFormatterDaemonStageProcess : IDaemonStageProcess
{
  private readonly DefaultHighlightingConsumer myConsumer;

  public RiderVirtualFormatterDaemonStageProcess(IDaemonProcess daemonProcess, IContextBoundSettingsStore settingsStore, [NotNull] IFile file)
  {
    DaemonProcess = daemonProcess;
    SettingsStore = settingsStore;
    File = file;
      
    // The consumer collects highlightings across the whole loop in `Execute` and hands them over
    // only at the end.
    myConsumer = new FilteringHighlightingConsumer(DaemonProcess.SourceFile, File, DaemonProcess.ContextBoundSettingsStore);
  }

  public IDaemonProcess DaemonProcess { get; }

  public IFile File { get; }

  public IContextBoundSettingsStore SettingsStore { get; }

  public void Execute(Action<DaemonStageResult> committer)
  {
    var codeFormatter = (IVirtualCodeFormatter)File.GetCodeFormatter();
    // A null result means there is nothing to show, and `committer` is not called at all.
    var virtualIndentations = codeFormatter?.RunVirtualFormatting(File);
    
    if (virtualIndentations == null)
      return;
    
    foreach (var virtualIndent in virtualIndentations)
    {
      // putting inlay on a new line looks quite bad, so we will put it right on the indent level
      var node = virtualIndent.Node;
      // For a node that is not a newline, the highlighting is anchored on the node found by
      // `FindNodeToInsertIndentBefore` rather than on the node itself.
      if (!codeFormatter.IsNewLine(node))
      {
        var newLineBeforeNode = node.FindNodeToInsertIndentBefore(codeFormatter);
        myConsumer.AddHighlighting(new VirtualIndentingHighlighting(newLineBeforeNode, virtualIndent));
      }
      else
      {
        // Records whether any pure-space token was skipped before the newline. This decides the
        // last flag of the highlighting.
        bool emptySpace = false;
        node = node.GetNextChildlessNode(codeFormatter);
        // Precedence makes this (pure-space token) OR (zero-length node), so both whitespace and
        // empty nodes are skipped. A null node ends the loop, because `null == 0` is false.
        while (node is  ITokenNode tokenNode && codeFormatter.IsPureSpace(tokenNode) || node?.GetTextLength() == 0)
        {
          emptySpace = emptySpace || (node is ITokenNode tt && codeFormatter.IsPureSpace(tt));
          node = node.GetNextChildlessNode(codeFormatter);
        }
        // A highlighting is added only when the walk lands on a newline. Otherwise this indent is
        // dropped.
        if (codeFormatter.IsNewLine(node))
        { 
          myConsumer.AddHighlighting(new VirtualIndentingHighlighting(node, virtualIndent, false, !emptySpace));
        }
      }
    }
    
    // All highlightings collected by the consumer are committed together as one stage result.
    committer(new DaemonStageResult(myConsumer.CollectHighlightings()));
  }
}
