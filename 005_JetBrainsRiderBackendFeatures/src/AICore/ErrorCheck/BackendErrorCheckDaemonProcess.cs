/*
 * Runs a one-off highlighting pass over a single source file and returns the highlightings whose
 * resolved severity is at least a given minimum, each paired with that severity. DoHighlighting
 * records the minimum severity in the process's custom data, then runs the base daemon pass for
 * the visible-document kind inside a compilation context cookie. The pass hands results back
 * through a callback that filters them into a shared list. The overrides stop the pass once the
 * lifetime ends, treat every range as invalidated, require full rehighlighting, skip SWEA
 * notification and use an empty overlap resolver.
 */
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.MarkupModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Daemon;
using JetBrains.MelbeTra.Daemon.Impl;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.Util;
using JetBrains.Util.dataStructures;
using JetBrains.Util.Extension;

namespace JetBrains.Rider.Backend.Features.AICore.ErrorCheck;

public class BackendErrorCheckDaemonProcess : DaemonProcessBaseImpl
{
  private Lifetime lifetime;

  public BackendErrorCheckDaemonProcess(Lifetime lifetime, IPsiSourceFile originalFile, IDocument document)
    : base(originalFile, document)
  {
    this.lifetime = lifetime;
  }

  public List<(HighlightingInfo, Severity)> DoHighlighting(Severity minSeverity = Severity.ERROR)
  {
    var highlightingSettingsManager = Solution.GetComponent<IHighlightingSettingsManager>();
    var highlightings = new List<(HighlightingInfo, Severity)>();
    // The threshold is stored under MinimalSeverityKey before the pass starts, so it is already in
    // CustomData when the pass below runs.
    CustomData.PutData(DaemonCustomDataConstants.MinimalSeverityKey,
      new Boxed<Severity>(minSeverity));
    using (CompilationContextCookie.GetOrCreate(SourceFile.ResolveContext))
    {
      DoHighlighting(DaemonProcessKind.VISIBLE_DOCUMENT, context =>
      {
        // The lock serializes additions to the shared list in case the callback is invoked from
        // more than one thread.
        lock (highlightings)
        {
          foreach (var highlightingInfo in context.HighlightingsToAdd)
          {
            var severity =
              highlightingInfo.GetSeverity(highlightingSettingsManager, SourceFile, ContextBoundSettingsStore);
            // Highlightings below minSeverity in the enum's order are dropped.
            if (severity < minSeverity)
              continue;
            highlightings.Add((highlightingInfo, severity));
          }
        }
      });
    }
    return highlightings;
  }

  /// <summary>
  /// The pass is interrupted as soon as the owning lifetime has terminated.
  /// </summary>
  public override bool InterruptFlag => lifetime.IsNotAlive;

  public override bool IsRangeInvalidated(DocumentRange range)
  {
    return true;
  }

  public override bool FullRehighlightingRequired => true;

  protected override bool ShouldNotifySwea(IPsiSourceFile sourceFile)
  {
    return false;
  }
  
  protected override IHighlightingOverlapResolver CreateOverlapResolver()
  {
    return EmptyOverlapResolver.Instance;
  }
}
