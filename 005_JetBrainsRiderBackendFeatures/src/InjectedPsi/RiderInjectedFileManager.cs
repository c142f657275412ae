/*
 * Filters which injector providers are used and marks the regions of a file that hold injected
 * languages. The component hands its base class only the providers that pass Supported, which
 * drops CSS, HTML and JSON injections targeting C#. The marker stage runs after the
 * language-specific and usage-collecting stages, and only for visible user files that provide a
 * code model. Its first loop creates one whole-file mark process per injected PSI file and records
 * the range of each file's host node. Its second loop creates an expected-target process per PSI
 * file whose language offers a targets finder. Those processes skip any target whose range was
 * recorded in the first loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.I18n;
using JetBrains.Application.Settings;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.Util;
using JetBrains.MelbeTra.Daemon.UsageChecking;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Intentions.ContextActions.Inject;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.ExtensionsAPI;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.impl.Shared.InjectedPsi;
using JetBrains.MelbeTra.Psi.Impl.Shared.InjectedPsi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Xml.XmlDocComments;
using JetBrains.TextControl.DocumentMarkup;

namespace JetBrains.Rider.Backend.Features.InjectedPsi
{
  [SolutionComponent]
  public class RiderInjectedFileManager : InjectorProvidersInLiteralsViewer
  {
    public const string MARK_ID = "MelbeTra Injection Mark";

    /// <summary>
    /// Where is deferred, so Supported runs whenever the base class enumerates the sequence, not
    /// once here.
    /// </summary>
    public RiderInjectedFileManager(IEnumerable<IInjectorProviderInLiterals> providers) :
      base(providers.Where(Supported))
    {
    }

    /// <summary>
    /// Example: a provider targeting C# with ID "JSON" is filtered out, while a provider with the
    /// same ID targeting another language is kept.
    /// </summary>
    private static bool Supported(IInjectorProviderInLiterals injector)
    {
      // The static object.Equals still returns a result if the target language is null, and any
      // non-C# target is accepted without checking its ID.
      if (!Equals(CSharpLanguage.Instance, injector.Target.Language)) return true;

      switch (injector.ProvidedInjectionID)
      {
        //We don't support CSS, HTML, JSON injections in C#
        case "CSS":
        case "HTML":
        case "JSON":
          return false;
      }

      return true;
    }
  }

  /// <summary>
  /// Ordering after these two stages is declared through the attribute; the stage emits only
  /// RiderInjectionMarkHighlighting.
  /// </summary>
  [DaemonStage(StagesBefore = new[] { typeof(LanguageSpecificDaemonStage), typeof(CollectUsagesStage) },
    HighlightingTypes = new[] { typeof(RiderInjectionMarkHighlighting) })]
  public sealed class RiderInjectedFilesMarkerStage : IDaemonStage
  {
    private readonly LanguageManager myLanguageManager;

    public RiderInjectedFilesMarkerStage(LanguageManager languageManager)
    {
      myLanguageManager = languageManager;
    }

    public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process,
      IContextBoundSettingsStore settings,
      DaemonProcessKind processKind)
    {

      // Each early return below yields an empty list, which means no processes and no marks for
      // that pass.
      var result = new LocalList<IDaemonStageProcess>();

      if (processKind != DaemonProcessKind.VISIBLE_DOCUMENT) return result.ResultingList();
      var sourceFile = process.SourceFile;

      var srcFileProperties = sourceFile.Properties;
      // Non-user files and files without a code model get no marks.
      if (srcFileProperties.IsNonUserFile) return result.ResultingList();
      if (!srcFileProperties.ProvidesCodeModel) return result.ResultingList();

      // This set is shared by reference with every expected-target process, linking the two loops
      // below.
      var excludedRanges = new HashSet<DocumentRange>();

      var psiServices = sourceFile.GetPsiServices();
      var psiFiles = psiServices.Files;
      var injectedPsiFiles = psiFiles.GetPsiFiles<KnownLanguage>(process.SourceFile, PsiLanguageCategories.Injected);
      foreach (var file in injectedPsiFiles)
      {
        if (!ShouldProcessLanguage(file.Language)) continue;

        // The holder's original node is the host node in the real file, so its range is the same
        // one an injection-target finder would report for it.
        var holder = file.GetContainingNode<IInjectedFileHolder>();
        if (holder != null)
        {
          excludedRanges.Add(holder.OriginalNode.GetDocumentRange());
        }

        // Injected files are still marked when they have no holder; only the exclusion step is
        // skipped then.
        result.Add(new RiderInjectedFilesMarkerStageProcess(file, process));
      }

      // The All category can also include injected files, so finders may run inside injected code
      // as well.
      var psiFilesWithInjections = psiFiles.GetPsiFiles<KnownLanguage>(sourceFile, PsiLanguageCategories.All);
      foreach (var file in psiFilesWithInjections)
      {
        // TryGetService may return null, and the null-conditional then makes the whole chain null
        // instead of throwing.
        var injectionsFinder = myLanguageManager
          .TryGetService<ILanguageInjectionTargetsFinderFactory>(file.Language)
          ?.CreateAnnotationTargetsFinder();

        if (injectionsFinder == null) continue;

        // The first loop has already finished filling the exclusion set, so each process sees
        // every holder range when it executes.
        result.Add(new RiderExpectedInjectedMarkerStageProcess(file, injectionsFinder, excludedRanges, process));
      }

      return result.ResultingList();
    }

    private static bool ShouldProcessLanguage(PsiLanguageType languageType)
    {
      // Doc-comment languages are skipped, so comment blocks are never marked as injected.
      if (languageType is XmlDocLanguage)
        return false;

      //Injections inside JS and CPP doc blocks are skipped
      if (
        languageType.Name.Equals("JS_DOC", StringComparison.OrdinalIgnoreCase) ||
        languageType.Name.Equals("CPP_DOXYGEN", StringComparison.OrdinalIgnoreCase)
      ) return false;

      return true;
    }

    private sealed class RiderInjectedFilesMarkerStageProcess : IDaemonStageProcess
    {
      private readonly IFile myFile;

      public RiderInjectedFilesMarkerStageProcess(IFile file, IDaemonProcess daemonProcess)
      {
        myFile = file;
        DaemonProcess = daemonProcess;
      }

      /// <summary>
      /// Produces a single mark spanning the whole injected file, labelled with its language name.
      /// </summary>
      public void Execute(Action<DaemonStageResult> committer)
      {
        var psiLanguageType = myFile.Language;
        DocumentRange range = myFile.GetDocumentRange();

        // With an invalid range the committer is never called, so this process contributes
        // nothing.
        if (!range.IsValid())
          return;

        // The constructor defaults leave Prefix and Suffix null and IsInjected true, which marks a
        // real injection.
        var highlight = new HighlightingInfo(range,
          new RiderInjectionMarkHighlighting(range, psiLanguageType.Name));

        committer(new DaemonStageResult(new[] { highlight }));
      }

      public IDaemonProcess DaemonProcess { get; }
    }

    // The process passes itself to the finder as the consumer, so the finder's reports arrive in
    // Consume.
    private sealed class RiderExpectedInjectedMarkerStageProcess : IDaemonStageProcess,
      ILanguageInjectionTargetConsumer
    {
      private readonly IFile myFile;
      private readonly ILanguageInjectionTargetsFinder myFinder;
      private readonly HashSet<DocumentRange> myExcludedRanges;
      /// <summary>
      /// Collects the marks from Consume until Execute commits them together.
      /// </summary>
      private readonly DefaultHighlightingConsumer myHighlightingConsumer;

      public RiderExpectedInjectedMarkerStageProcess(IFile file,
        ILanguageInjectionTargetsFinder finder,
        HashSet<DocumentRange> excludedRanges,
        IDaemonProcess daemonProcess)
      {
        myFile = file;
        myFinder = finder;
        myExcludedRanges = excludedRanges;

        DaemonProcess = daemonProcess;

        myHighlightingConsumer = new DefaultHighlightingConsumer(daemonProcess.SourceFile);
      }

      public void Execute(Action<DaemonStageResult> committer)
      {
        // All marks added by Consume during Find are committed together in one result afterwards.
        myFinder.Find(myFile, this);

        committer(new DaemonStageResult(myHighlightingConsumer.Highlightings));
      }

      public IDaemonProcess DaemonProcess { get; }

      public void Consume(ITreeNode languageInjectionTarget, string injectedLanguage, string prefix, string suffix)
      {
        // Exclusion uses exact DocumentRange equality, so a target whose range differs from the
        // host node's range by even one offset is still marked.
        DocumentRange injectedRange = languageInjectionTarget.GetDocumentRange();

        if (!myExcludedRanges.Contains(injectedRange))
        {
          myHighlightingConsumer.AddHighlighting(
            new RiderInjectionMarkHighlighting(injectedRange, injectedLanguage, prefix, suffix, false));
        }
      }
    }
  }

  [RegisterHighlighter(
    RiderInjectedFileManager.MARK_ID,
    EffectType = EffectType.TEXT,
    GroupId = HighlighterGroupIds.HIDDEN,
    TransmitUpdates = true)]
  [StaticSeverityHighlighting(Severity.INFO,
    typeof(RiderInjectionMarkHighlighting.InjectionMarks),
    OverlapResolve = OverlapResolveKind.NONE,
    ShowToolTipInStatusBar = false)]
  public partial class RiderInjectionMarkHighlighting : ICustomAttributeIdHighlighting
  {
    public string Language { get; }
    //We need a prefix and a suffix to support partial injection
    //We show syntax highlighting for a statement like SomeCall("literal1" + "literal2) { }
    //But hide braces, etc
    //Double-quotes are shown, because there are injected literals
    public string Prefix { get; }
    public string Suffix { get; }
    /// <summary>
    /// True for marks from whole injected files; false for targets reported by a finder.
    /// </summary>
    public bool IsInjected { get; }

    private readonly DocumentRange myDocumentRange;

    public RiderInjectionMarkHighlighting(DocumentRange documentRange, string language, string prefix = null, string suffix = null, bool isInjected = true)
    {
      myDocumentRange = documentRange;
      Language = language;
      Prefix = prefix;
      Suffix = suffix;
      IsInjected = isInjected;
    }

    /// <summary>
    /// Both tooltips are empty non-localizable strings, so the mark shows no hover text.
    /// </summary>
    public string ToolTip => "".NON_LOCALIZABLE();

    public string ErrorStripeToolTip => "".NON_LOCALIZABLE();

    public DocumentRange CalculateRange()
    {
      return myDocumentRange;
    }

    public string AttributeId => RiderInjectedFileManager.MARK_ID;
  }
}
