/*
 * Answers the frontend's formatting calls. The constructor registers three async handlers on the
 * current solution's formatter model. Each handler first resolves the request's project model node
 * id to a PSI source file. One handler pushes editor-specific code style settings into a mount
 * point. One reports indent sizes read from the file's formatter settings. One runs the language
 * formatter over a requested range and translates every resulting operation into protocol types.
 * The helpers at the end build those protocol values field by field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application.Parts;
using JetBrains.Core;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.RdBackend.Common.Features.Actions.Old;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeStyle;
using JetBrains.MelbeTra.Psi.Format;
using JetBrains.MelbeTra.Psi.Impl.CodeStyle;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Settings.IdeaSettingsInterop.MountPoints;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.RdBackend.Common.Features.Languages;

namespace JetBrains.Rider.Backend.Features.Formatter
{
    [SolutionComponent(Instantiation.DemandAnyThreadSafe)]
    public class RiderFormatterHost
    {
        /// <summary>
        /// Receives per-editor settings overrides and is written to only from
        /// DoOverrideFormattingSettingsForEditor.
        /// </summary>
        private readonly IdeaSettingsForOneEditorMountPoint myIdeaSettingsForOneEditorMountPoint;
        private readonly ILogger myLogger;
        private ISolution Solution { get; }

        public RiderFormatterHost(SolutionModel solutionModel, IDocumentHost documentHost,
            IdeaSettingsForOneEditorMountPoint ideaSettingsForOneEditorMountPoint, ISolution solution, ILogger logger)
        {
            myIdeaSettingsForOneEditorMountPoint = ideaSettingsForOneEditorMountPoint;
            myLogger = logger;
            Solution = solution;
            var formatterModel = solutionModel.GetCurrentSolution().GetFormatterModel();
            // Each SetAsync binds one protocol call to a method below, and the returned Task
            // becomes that call's reply. An exception thrown inside a handler therefore reaches
            // the caller as a failed call.
            formatterModel.RequestFormattingInstructions.SetAsync(DoRequestFormattingInstructions);
            formatterModel.GetIndentSettings.SetAsync(DoGetIndentSettings);
            formatterModel.OverrideFormattingSettingsForEditor.SetAsync(DoOverrideFormattingSettingsForEditor);
        }

        /// <summary>
        /// Replies with Unit whether or not the node id resolves, so an unknown id silently skips
        /// the override.
        /// </summary>
        private Task<Unit> DoOverrideFormattingSettingsForEditor(Lifetime lifetime, BackendCodeStyleSettings settings)
        {
            myLogger.Verbose("DoOverrideFormattingSettingsForEditor start");
            // The read lock is held while the project model and the PSI are queried for the node
            // id.
            using (ReadLockCookie.Create())
            {
                var sourceFile = GetPsiSourceFileFromNodeId(settings.ProjectModelNodeId);
                if (sourceFile != null)
                {
                    myIdeaSettingsForOneEditorMountPoint.OverrideForOneEditor(settings, sourceFile);
                }

                return Task.FromResult(Unit.Instance);
            }
        }

        /// <summary>
        /// A node id that resolves to no project file or no source file throws ArgumentException
        /// here. That fails the request, whereas the override handler ignores the same case.
        /// </summary>
        private Task<IndentSettings> DoGetIndentSettings(Lifetime lifetime, int entityId)
        {
            return Solution.GetPsiServices().Files.CommitWithRetryBackgroundRead(lifetime, () =>
            {
                var projectFile = SolutionExplorerDataRuleProvider
                    .GetProjectModelElements(new List<int>() { entityId }, Solution).OfType<IProjectFile>()
                    .FirstOrDefault();
                if (projectFile == null)
                {
                    throw new ArgumentException($"projectFile == null, {nameof(entityId)} = {entityId}");
                }
                
                var sourceFile = projectFile.ToSourceFile();
                if (sourceFile == null)
                {
                    throw new ArgumentException($"sourceFile == null, {nameof(entityId)} = {entityId}");
                }
                
                var settings = GlobalFormatSettingsHelper.GetFormatterSettings(sourceFile);

                // The continuation indent is derived rather than read: with INDENT_SIZE 4 and
                // CONTINUOUS_INDENT_MULTIPLIER 2 it is 4 * 2 = 8. The two booleans report
                // tab-based indentation and whether alignment padding uses spaces only.
                return new IndentSettings(
                    settings.INDENT_SIZE,
                    settings.TAB_WIDTH,
                    settings.INDENT_SIZE * settings.CONTINUOUS_INDENT_MULTIPLIER,
                    settings.INDENT_STYLE == IndentStyle.Tabs,
                    settings.ALIGNMENT_TAB_FILL_STYLE == AlignmentTabFillStyle.UseSpaceOnly);
            });
        }

        /// <summary>
        /// Returns an empty instruction list when the file cannot be resolved. It fails the call
        /// when the language has no formatter, when an operation kind is unrecognized, or when
        /// formatting throws.
        /// </summary>
        private Task<FormattingInstructions> DoRequestFormattingInstructions(Lifetime lifetime, RdFormatTask request)
        {
            myLogger.Verbose("DoRequestFormattingInstructions start. MainThread: {0}", request.MainThread);
            // request.MainThread decides whether Action runs under a main-thread read or a
            // background read; both paths run the same Action.
            return (request.MainThread ? Solution.GetPsiServices().Files.CommitWithRetryMainRead(lifetime, Action) : Solution.GetPsiServices().Files.CommitWithRetryBackgroundRead(lifetime, Action));

            FormattingInstructions Action()
            {
                myLogger.Verbose($"Inside commit");
                try
                {
                    var nodeId = request.ProjectModelNodeId;
                    var sourceFile = GetPsiSourceFileFromNodeId(nodeId);
                    if (sourceFile == null)
                    {
                        myLogger.Warn($"{nameof(DoRequestFormattingInstructions)}: Cannot get source file");
                        return new FormattingInstructions(new List<FormatterOperationWithOffset>());
                    }
                    var document = sourceFile.Document;
                    var formatter = sourceFile.PrimaryPsiLanguage.Formatter();
                    if (formatter == null)
                    {
                        throw new ArgumentException($"{nameof(formatter)} == null");
                    }
                    // The protocol range becomes a text range bound to this document. It is
                    // wrapped in a single DocumentRangeFormatTask with the default profile, which
                    // is the only task handed to the formatter.
                    var textRange = request.Range.ToTextRange().CreateDocumentRange(document);
                    var documentRangeFormatTask =
                        new DocumentRangeFormatTask(textRange, CodeFormatProfile.DEFAULT);
                    var changes = formatter.CalculateFormattingChanges(new DocumentRangeFormatTask[]
                        { documentRangeFormatTask }, sourceFile,
                        new AdditionalFormatterParameters(null, null, null, true, false,
                            false, null, false, null, false, true));

                    var allOperations = changes.GetAllFormatterOperations(true);

                    // Each item pairs an IndentOperationOffset (First) with an operation (Second).
                    // The offset is converted once, and the operation's concrete type picks the
                    // protocol message.
                    var gp = allOperations.Select(op =>
                    {
                        var rdIndentOperationOffset = ToRd(op.First);

                        switch (op.Second)
                        {
                            case FileChangeAccu.IndentRegionOperation a:
                                var position = ToRd(a.Position);
                                var delta = a.IndentDelta;
                                var indentType = delta.IndentType;
                                var standardIndentsDelta = delta.StandardIndentsDelta;
                                var indentDelta = a.IndentDelta;
                                // The additional whitespace goes through ConvertTabsToSpaces with
                                // changes.TabWidth, the tab width of this formatting pass, before
                                // it becomes an RdWhitespace.
                                var additionalDelta =
                                    indentDelta.AdditionalDelta.ConvertTabsToSpaces(changes.TabWidth);
                                var rdWhitespace = additionalDelta.ToRdWhitespace();
                                var rdIndentDelta = new RdIndentDelta(indentType, standardIndentsDelta, rdWhitespace);
                                var operation = new RdIndentRegionOperation(position,
                                    rdIndentDelta, 
                                    a.Flags, a.Language.Formatter.LanguageType.ToRdLanguage(), a.PositionToClose);
                                return new FormatterOperationWithOffset(rdIndentOperationOffset, operation);
                            case FileChangeAccu.LineBreakChangeInfo lineBreakChangeInfo:
                                return new FormatterOperationWithOffset(rdIndentOperationOffset, new RdLineBreakChangeInfo(
                                    lineBreakChangeInfo.LineBreaksNum, lineBreakChangeInfo.ChangeSettings,
                                    lineBreakChangeInfo.Range.ToRdTextRange()));
                            case FileChangeAccu.WhitespaceChangeInfo whitespaceChangeInfo:
                                var whitespaceChange = whitespaceChangeInfo.Whitespace.ToRdWhitespace();
                                return new FormatterOperationWithOffset(rdIndentOperationOffset, new RdWhitespaceChangeInfo(whitespaceChange,
                                    whitespaceChangeInfo.AlignInColumnsId, whitespaceChangeInfo.Range.ToRdTextRange()));
                            // Any other operation type throws here. Because ToList evaluates every
                            // item, one unrecognized kind fails the whole request through the
                            // catch below.
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }).ToList();

                    myLogger.Verbose("Formatted");
                    return new FormattingInstructions(gp);
                }
                catch (Exception e)
                {
                    // Logged at Info level and then rethrown, so the protocol call still fails.
                    myLogger.Info($"Interrupted: {e.GetType().Name} {e.Message}");
                    throw;
                }
            }
        }

        /// <summary>
        /// Uses only the first IProjectFile among the resolved elements and returns null when there
        /// is none. ToSourceFile can also yield null, so callers must check the result.
        /// </summary>
        private IPsiSourceFile GetPsiSourceFileFromNodeId(int requestProjectModelNodeId)
        {
            var projectFile = SolutionExplorerDataRuleProvider
                .GetProjectModelElements(new List<int>() { requestProjectModelNodeId }, Solution)
                .OfType<IProjectFile>()
                .FirstOrDefault();
            if (projectFile == null)
            {
                return null;
            }

            return projectFile.ToSourceFile();
        }

        /// <summary>
        /// Copies the offset, orientation and order number unchanged into the protocol type.
        /// </summary>
        private RdIndentOperationOffset ToRd(IndentOperationOffset op)
        {
            return new RdIndentOperationOffset(op.Offset, op.Orientation, op.OrderNum);
        }
    }

    public static class RiderFormatterUtils
    {
        /// <summary>
        /// Keeps the tab count and the space count separate instead of folding them into one width.
        /// </summary>
        public static RdWhitespace ToRdWhitespace(this Whitespace whitespace)
        {
            return new RdWhitespace(whitespace.Tabs, whitespace.Spaces);
        }
    }
}
