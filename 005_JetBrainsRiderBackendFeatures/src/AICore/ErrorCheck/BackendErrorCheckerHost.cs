/*
 * Answers the frontend's FindErrors request for one file path, returning syntax or semantic errors
 * as start offset, message and severity. The registered handler first waits until no external
 * file-system changes are queued, then runs in a committed background read, maps the path to a
 * project file and dispatches on the argument type. Semantic checks run a daemon pass per PSI
 * source file inside a temporary content-model fork and turn each highlighting into tooltip text.
 * Syntax checks either hand off to a language-specific checker or reparse the supplied text,
 * collecting error nodes from the primary tree and from generated secondary trees whose ranges are
 * mapped back to the original text.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Components;
using JetBrains.Application.ContentModel;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Application.Parts;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Impl;
using JetBrains.Rd;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.AICore;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Parsing;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using JetBrains.Text;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.TextControl.DocumentMarkup.Adornments;
using JetBrains.Util;
using JetBrains.Util.DataFlow.Concurrency;
using JetBrains.Util.DataStructures;
using JetBrains.Util.dataStructures;
using Severity = JetBrains.MelbeTra.Feature.Services.Daemon.Severity;

namespace JetBrains.Rider.Backend.Features.AICore.ErrorCheck;

[SolutionComponent(Instantiation.ContainerAsyncAnyThreadSafe)]
public class BackendErrorCheckerHost
{
    /// <summary>
    /// Used only to open the temporary content-model fork for semantic checks.
    /// </summary>
    private readonly IShellLocks myLocks;
    private readonly ISolution mySolution;

    /// <summary>
    /// Resolved from the solution on first use and cached, so the component list is not looked up
    /// again for later syntax checks.
    /// </summary>
    [MaybeNull] private IReadOnlyList<ICustomSyntaxErrorChecker> myCustomSyntaxErrorCheckers;
    private IReadOnlyList<ICustomSyntaxErrorChecker> CustomSyntaxErrorCheckers => myCustomSyntaxErrorCheckers ??= mySolution.GetComponents2<ICustomSyntaxErrorChecker>();

    [MaybeNull] private IReadOnlyList<ISecondaryPsiFileSyntaxProvider> mySecondaryPsiFileProviders;
    private IReadOnlyList<ISecondaryPsiFileSyntaxProvider> SecondaryPsiFileProviders => mySecondaryPsiFileProviders ??= mySolution.GetComponents2<ISecondaryPsiFileSyntaxProvider>();

    public BackendErrorCheckerHost(IShellLocks locks, SolutionModel solutionModel, ISolution solution, IPsiFiles psiFiles, ILogger logger, ILazy<ExternalChangeProcessor> externalChangeProcessor)
    {
        myLocks = locks;
        mySolution = solution;

        // All the host's work happens in this handler; the constructor only stores dependencies
        // and registers it.
        solutionModel.GetCurrentSolution().GetRiderBackendErrorCheckerModel().FindErrors.SetAsync(async (lifetime, args) =>
        {
            logger.Verbose("BackendErrorCheckerHost.FindErrors... ");
            logger.Verbose($"AutoCommitAllowed = {solution.GetComponent<IFileSystemTracker>().AutoCommitAllowed.Value}");
            logger.Verbose($"AutoCommitEnabled = {solution.GetComponent<IFileSystemTracker>().AutoCommitEnabled.Value}");

            // Waiting for the queue to drain lets external edits reach the documents before the
            // commit, so the checked text matches what is on disk.
            logger.Verbose("Waiting for ExternalChangeProcessor.HasDeltasQueued to become false…");
            var processor = await externalChangeProcessor.GetValueAsync(lifetime);
            await processor.HasDeltasQueued.ToConcurrentProperty().NextValueAsync(lifetime, x => !x);
            logger.Verbose("No changes in ExternalChangeProcessor, make a commit...");
            // The lambda runs after the PSI commit, inside a background read, and its value
            // becomes the reply to the frontend.
            return await psiFiles.CommitWithRetryBackgroundRead(lifetime, () =>
            {
                // Semantic requests carry FilePath and syntax requests carry OriginalFilePath; any
                // other argument type throws.
                var path = FileSystemDefinition.Parse(args switch
                {
                    FindSemanticErrorsArgs findSemanticErrorsArgs => findSemanticErrorsArgs.FilePath,
                    FindSyntaxErrorsArgs findSyntaxErrorsArgs => findSyntaxErrorsArgs.OriginalFilePath,
                    _ => throw new ArgumentOutOfRangeException(nameof(args))
                });

                logger.Verbose($"path = {path}");

                var projectItems = solution.FindProjectItemsByLocation(path.AssertAbsolute().ToVirtualFileSystemPath()).OfType<IProjectFile>().ToList();

                // A null list, rather than an empty one, tells the caller the file could not be
                // found, as opposed to having no errors.
                if (projectItems.Count <= 0)
                {
                    logger.Warn($"Can't find project items for {path}");
                    return new FindErrorsResult(null);
                }

                // When the path maps to several project files, only the first non-null one is
                // checked and the rest are ignored.
                if (projectItems.Count > 1)
                {
                    logger.Warn($"Found more than one project item for {path}, taking first");
                }

                var projectItem = projectItems.FirstNotNull();
                logger.Verbose($"projectItem = {projectItem.Name}");

                return args switch
                {
                    FindSyntaxErrorsArgs findSyntaxErrorsArgs => FindSyntaxErrors(lifetime, projectItem, findSyntaxErrorsArgs.Text, logger),
                    FindSemanticErrorsArgs findSemanticErrorsArgs => FindSemanticErrors(lifetime, projectItem, findSemanticErrorsArgs.TextLength,
                        findSemanticErrorsArgs.MinSeverity, logger),
                    _ => throw new ArgumentOutOfRangeException(nameof(args))
                };
            });
        });
    }

    /// <summary>
    /// textLength is the frontend's document length, used only as a consistency check; offsets in
    /// the result refer to the backend document.
    /// </summary>
    private FindErrorsResult FindSemanticErrors(Lifetime lifetime, IProjectFile projectFile, int textLength, BackendErrorSeverity minSeverity, ILogger logger)
    {
        logger.Verbose("FindSemanticErrors...");

        var result = new List<BackendError>();
        var solution = projectFile.GetSolution();

        // A project file can map to several PSI source files, for example one per target
        // framework; their errors are concatenated, so the same problem may be reported more than
        // once.
        foreach (var psiSourceFile in projectFile.ToSourceFiles())
        {
            logger.Verbose(
                $"PsiSourceFile for {psiSourceFile.LanguageType.PresentableName} :: {psiSourceFile.PsiModule.TargetFrameworkId.PresentableString}...");

            var content = psiSourceFile.Document.GetText();

            logger.Verbose($"Document:\n{content}");

            // A mismatch is only logged and checking continues, so reported offsets may not line
            // up with the frontend text.
            if (content.Length != textLength)
                logger.Error($"Backend document length {content.Length} doesn't match the expected frontend document length {textLength}");

            // The daemon pass runs inside a temporary fork scoped to the current thread, and the
            // fork is disposed when this block ends.
            using (ContentModelFork.CreateTemporaryForkForCurrentThread("BackendErrorCheckerHost.FindSemanticErrors", myLocks))
            {
                var dp = new BackendErrorCheckDaemonProcess(lifetime, psiSourceFile, psiSourceFile.Document);
                // minSeverity is the lowest severity kept; for ALL it maps to HINT, so hints and
                // everything above them are returned.
                var highlightings = dp.DoHighlighting(ToDaemonSeverity(minSeverity));

                logger.Verbose($"HighlightingInfos:{highlightings.Count}");

                foreach (var (highlightingInfo, severity) in highlightings)
                {
                    var highlightingRange = highlightingInfo.Range;
                    var tooltip = TryGetTooltip(solution, highlightingInfo);

                    // Highlightings with no tooltip text are dropped, so the result can hold fewer
                    // entries than the logged highlighting count.
                    if (tooltip == null)
                    {
                        logger.Warn($"Can't get tooltip for a highlighting of type {highlightingInfo.Highlighting.GetType()}");
                        continue;
                    }

                    logger.Verbose($"{severity}:{highlightingRange.StartOffset.Offset} - {tooltip}");
                    // Only the start offset of the range is reported; the end is discarded.
                    result.Add(new BackendError(highlightingRange.StartOffset.Offset, tooltip, ToModelSeverity(severity)));
                }

                logger.Verbose("Finish processing source file");
            }
        }

        return new FindErrorsResult(result);
    }

    /// <summary>
    /// Maps the frontend's minimum-severity filter to a daemon severity; INFO becomes SUGGESTION
    /// and ALL becomes HINT, and any other value throws.
    /// </summary>
    private static Severity ToDaemonSeverity(BackendErrorSeverity severity)
    {
        return severity switch
        {
            BackendErrorSeverity.INFO => Severity.SUGGESTION,
            BackendErrorSeverity.WARNING => Severity.WARNING,
            BackendErrorSeverity.ERROR => Severity.ERROR,
            BackendErrorSeverity.ALL => Severity.HINT,
            _ => throw new ArgumentOutOfRangeException(nameof(severity), severity, null)
        };
    }

    /// <summary>
    /// The reverse mapping is lossy: any severity other than suggestion, warning or error, such as
    /// HINT, is reported as ALL.
    /// </summary>
    private static BackendErrorSeverity ToModelSeverity(Severity severity)
    {
        return severity switch
        {
            Severity.SUGGESTION => BackendErrorSeverity.INFO,
            Severity.WARNING => BackendErrorSeverity.WARNING,
            Severity.ERROR => BackendErrorSeverity.ERROR,
            _ => BackendErrorSeverity.ALL
        };
    }

    /// <summary>
    /// modifiedContent is the text to check in place of the file's saved contents; when it is null,
    /// the reparse path finds no errors for that source file.
    /// </summary>
    private FindErrorsResult FindSyntaxErrors(Lifetime lifetime, IProjectFile originalProjectFile, [CanBeNull] string modifiedContent, ILogger logger)
    {
        logger.Verbose("FindSyntaxErrors...");

        var syntaxErrors = new List<BackendError>();
        foreach (var psiSourceFile in originalProjectFile.ToSourceFiles())
        {
            // Only the first checker that accepts the primary language is used, and the
            // secondary-file providers are then skipped for this source file.
            var checker = CustomSyntaxErrorCheckers.FirstOrDefault(x => x.IsAvailable(psiSourceFile.PrimaryPsiLanguage));
            if (checker != null)
            {
                foreach (var error in checker.CheckSyntaxErrors(lifetime, psiSourceFile.PsiModule, modifiedContent, psiSourceFile))
                {
                    syntaxErrors.Add(error);
                }
            }
            else
            {
                // A null modifiedContent yields no buffer, so the null check in ParseFile catches
                // it.
                var psiFile = ParseFile(psiSourceFile.PrimaryPsiLanguage, psiSourceFile, modifiedContent == null ? null : new StringBuffer(modifiedContent));
                if (psiFile == null)
                {
                    logger.Warn("Failed to parse file");
                    continue;
                }

                // The primary tree's ranges already refer to the checked text, so no range
                // translator is passed.
                AppendSyntaxErrors(psiFile, null, syntaxErrors, logger, null);

                foreach (var provider in SecondaryPsiFileProviders)
                {
                    // Each provider generates a buffer in another language from the parsed primary
                    // tree; the translator maps positions in that buffer back to the primary text.
                    var secondaryBuffer = provider.GenerateSecondaryPsiFile(psiFile, psiSourceFile, out var secondaryLanguage, out var translator);
                    // ParseFile returns null for a null buffer or a language without a service,
                    // and AppendSyntaxErrors then skips that provider.
                    var secondaryFile = ParseFile(secondaryLanguage, psiSourceFile, secondaryBuffer);
                    AppendSyntaxErrors(secondaryFile, translator, syntaxErrors, logger, provider);
                }
            }
        }

        logger.Verbose($"Found {syntaxErrors.Count} syntax errors total");
        return new FindErrorsResult(syntaxErrors);
    }

    /// <summary>
    /// The provider argument serves only to choose the log message when the file is null: a missing
    /// primary file is a warning and a missing secondary file is informational.
    /// </summary>
    private static void AppendSyntaxErrors(IFile? file, ISecondaryRangeTranslator? rangeTranslator, List<BackendError> syntaxErrors, ILogger logger, ISecondaryPsiFileSyntaxProvider? provider)
    {
        if (file == null)
        {
            if (provider == null)
            {
                logger.Warn("File is null, skipping syntax error collection");
                return;
            }

            logger.Info($"Secondary PSI file provided by {provider} is null, skipping.");
            return;
        }

        foreach (var errorElement in file.Descendants<IErrorElement>())
        {
            var treeTextRange = errorElement.GetTreeTextRange();
            if (rangeTranslator != null)
            {
                treeTextRange = rangeTranslator.GeneratedToOriginal(treeTextRange, false);
            }

            var treeOffset = treeTextRange.StartOffset;
            // A range that cannot be mapped back to the original text yields an invalid offset,
            // and that error is skipped instead of being reported at a wrong place.
            if (!treeOffset.IsValid())
            {
                logger.Warn($"Can't get offset for a syntax error for a '{((ITreeNode)file).Language}' file");
                continue;
            }

            var message = errorElement.ErrorDescription;
            logger.Verbose($"Syntax error at {treeOffset.Offset}: {message}");
            // Every syntax error is reported with ERROR severity.
            syntaxErrors.Add(new BackendError(treeOffset.Offset, message, BackendErrorSeverity.ERROR));
        }
    }

    /// <summary>
    /// Parses a buffer as a standalone tree: a caching lexer over the buffer, wrapped in a
    /// TokenBuffer, feeds a parser for the source file's module; it returns null when the content,
    /// the language service or the parse result is missing.
    /// </summary>
    [CanBeNull]
    private static IFile ParseFile([CanBeNull] PsiLanguageType language, IPsiSourceFile originalPsiSourceFile, [CanBeNull] IBuffer content)
    {
        if (content == null)
            return null;

        var languageService = language?.LanguageService();

        if (languageService == null)
            return null;

        var lexer = new TokenBuffer(languageService.GetPrimaryLexerFactory().CreateCachingLexer(content));

        var psiModule = originalPsiSourceFile.PsiModule;
        var parser = languageService.CreateParser(lexer.CreateLexer(), psiModule, null);

        var file = parser.ParseFile();
        if (file == null)
            return null;

        var originalFile = originalPsiSourceFile.GetTheOnlyPsiFile(language);

        // The new tree gets a sandbox for the module and another that uses the source file's
        // existing PSI tree for the same language as context.
        file.CreateSandBoxFor(psiModule);
        file.CreateSandBoxWithContextFor(psiModule, originalFile, SandBoxContextType.BASED_ON_IFILE, null);

        return file;
    }

    /// <summary>
    /// Tries tooltip sources in a fixed order: a non-default tooltip provider, then a rich-text
    /// tooltip, then ErrorStripeToolTip, and finally ToolTip.
    /// </summary>
    [CanBeNull]
    private static string TryGetTooltip(ISolution solution, HighlightingInfo highlightingInfo)
    {
        var highlighterTooltipProvider = highlightingInfo.Highlighting.GetHighlighterTooltipProvider(solution);
        string tooltip = null;
        if (highlighterTooltipProvider != null && highlighterTooltipProvider is not IDefaultHighlighterTooltipProvider)
        {
            // This highlighter is never added to a markup model here; it is only the argument the
            // provider's ShouldShowTooltip and TryGetTooltip calls need.
            var highlighter = new HighlighterOnRangeMarker(new RangeMarker(highlightingInfo.Range.Document, highlightingInfo.Range.TextRange),
                new HighlighterOnRangeMarker.EitherRegisteredOrCustom(null, HighlighterAttributes.UNDEFINED), AreaType.EXACT_RANGE, null, null, null,
                highlighterTooltipProvider, null,
                new UserDataWrapper(highlightingInfo.Highlighting), null);

            // Error-stripe text is preferred, and the actions tooltip is used only when no
            // error-stripe text is available.
            tooltip = highlighterTooltipProvider.ShouldShowTooltip(highlighter, HighlighterTooltipKind.ERROR_STRIPE)
                ? highlighterTooltipProvider.TryGetTooltip(highlighter, HighlighterTooltipKind.ERROR_STRIPE)?.Text
                : null;

            if (tooltip == null)
            {
                tooltip = highlighterTooltipProvider.ShouldShowTooltip(highlighter, HighlighterTooltipKind.ACTIONS_TOOLTIP)
                    ? highlighterTooltipProvider.TryGetTooltip(highlighter, HighlighterTooltipKind.ACTIONS_TOOLTIP)?.Text
                    : null;
            }

            // With a non-default provider, the result is returned even when null, so the
            // ErrorStripeToolTip and ToolTip fallbacks below are never consulted.
            return tooltip;
        }
        else if (highlightingInfo.Highlighting is IRichTextToolTipHighlighting richTextToolTipHighlighting)
        {
            // Reached when there is no provider, or only a default one, and the highlighting
            // supplies its own rich-text tooltip.
            tooltip = richTextToolTipHighlighting.TryGetTooltip(HighlighterTooltipKind.ERROR_STRIPE)?.Text;

            if (tooltip == null)
            {
                tooltip = richTextToolTipHighlighting.TryGetTooltip(HighlighterTooltipKind.ACTIONS_TOOLTIP)?.Text;
            }
        }

        // Plain-string fallbacks, used when neither a provider nor rich text produced any text.
        if (tooltip == null)
        {
            tooltip = highlightingInfo.Highlighting.ErrorStripeToolTip;
        }

        if (tooltip == null)
        {
            tooltip = highlightingInfo.Highlighting.ToolTip;
        }

        return tooltip;
    }
}
