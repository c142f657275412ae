/*
 * Turns AI-related editor highlighters into protocol models for the Rider frontend: semantic
 * rename suggestions, comment change suggestions, method insight markers and regex example inlays.
 * Two daemon processes scan C# files. One marks long methods when the protocol model reports
 * insights as enabled; the other marks string literals that are recognized as regex patterns. Each
 * model creator accepts highlighters by their user data or attribute id, shifts the stored range
 * and packs in the layer, text attributes and properties. The regex creator also answers
 * VerifyRegexMatch requests and caches the verified values, so later CreateModel calls can attach
 * them to the inlay for the same pattern and options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Application.Parts;
using JetBrains.Application.Settings;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.Impl;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.Daemon;
using JetBrains.RdBackend.Common.Features.Daemon.Registration;
using JetBrains.MelbeTra.Daemon.CSharp.Stages;
using JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.SemanticRename;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.RegExp;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CodeAnnotations;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.CSharp.Util.Literals;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Backend.Features.AI.Next;
using JetBrains.Rider.Backend.Features.AI.Next.RegexExample;
using JetBrains.Rider.Model;
using JetBrains.Rider.Model.HighlighterRegistration;
using JetBrains.TextControl.DocumentMarkup;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.Logging;
using JetBrains.Util.Util.Literals;

namespace JetBrains.Rider.Backend.Features.AI.Next
{
    /// <summary>
    /// Converts highlighters that carry semantic rename data into rename suggestion models that
    /// hold the old name, the new name and the suggestion id.
    /// </summary>
    [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
    public class NextSemanticRenameSuggestionModelCreator(
        IRiderHighlighterRegistry riderHighlighterRegistry)
        : IRiderHighlighterModelCreator
    {
        /// <summary>
        /// CreateModel casts UserData without a check, so it relies on this test having accepted
        /// the highlighter first.
        /// </summary>
        public bool Accept(IHighlighter highlighter) => highlighter.UserData is SemanticRenameSuggestionData;

        public int Priority => HighlighterModelCreatorPriorities.INLAYS;

        public HighlighterModel CreateModel(
            long id,
            AbstractDocumentVersion documentVersion,
            IHighlighter highlighter,
            int shift)
        {
            var info = (SemanticRenameSuggestionData)highlighter.UserData!;
            // The shift moves the stored offsets into the document version the model is built for;
            // for example, a range of 10..15 with a shift of 3 is sent as 13..18.
            var start = highlighter.Range.StartOffset + shift;
            var end = highlighter.Range.EndOffset + shift;

            var layer = riderHighlighterRegistry.GetLayer(highlighter);
            var textAttributesKeyModel = riderHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId);
            var properties = riderHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId);

            // Only highlighters whose area type is an exact range are offered among the actions.
            var showInActions = highlighter.AreaType == AreaType.EXACT_RANGE;
            return new RenameSuggestionHighlighterModel(info.OldName, info.NewName, info.Id.ToString("D"), layer,
                showInActions, documentVersion, false, true, false, null,
                textAttributesKeyModel, id, properties, start, end);
        }
    }
}

namespace JetBrains.Rider.Backend.Features.AI.Next
{
    /// <summary>
    /// Works like the rename creator, but for comment change suggestions; only the new text of the
    /// change and the id reach the model.
    /// </summary>
    [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
    public class NextCommentChangeSuggestionModelCreator(
        IRiderHighlighterRegistry riderHighlighterRegistry)
        : IRiderHighlighterModelCreator
    {
        public bool Accept(IHighlighter highlighter) => highlighter.UserData is global::JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.CommentChange.CommentChangeSuggestionInfo;

        public int Priority => HighlighterModelCreatorPriorities.INLAYS;

        public HighlighterModel CreateModel(
            long id,
            AbstractDocumentVersion documentVersion,
            IHighlighter highlighter,
            int shift)
        {
            var info = (global::JetBrains.MelbeTra.Feature.Services.AI.InplaceSuggestions.EditSuggestions.CommentChange.CommentChangeSuggestionInfo)highlighter.UserData!;
            var start = highlighter.Range.StartOffset + shift;
            var end = highlighter.Range.EndOffset + shift;

            var layer = riderHighlighterRegistry.GetLayer(highlighter);
            var textAttributesKeyModel = riderHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId);
            var properties = riderHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId);

            var showInActions = highlighter.AreaType == AreaType.EXACT_RANGE;
            return new CommentChangeSuggestionHighlighterModel(info.Change.NewText, info.Id.ToString("D"), layer,
                showInActions, documentVersion, false, true, false, null,
                textAttributesKeyModel, id, properties, start, end);
        }
    }
}

namespace JetBrains.Rider.Backend.Features.AI.Next
{
    /// <summary>
    /// This class has no members; it exists only to carry the static highlighting group
    /// registration.
    /// </summary>
    [RegisterStaticHighlightingsGroup(
        typeof(global::JetBrains.Rider.Backend.Resources.Strings),
        "NextInsightHighlightingsGroup_Text", false)]
    public class NextInsightHighlightingsGroup
    {
    }

    /// <summary>
    /// Registered as a hidden frame highlighter on the caret row layer with updates transmitted; it
    /// holds the method range and name that the insight model creator reads back.
    /// </summary>
    [RegisterHighlighter(
        ID,
        EffectType = EffectType.FRAME,
        GroupId = HighlighterGroupIds.HIDDEN,
        Layer = HighlighterLayer.CARET_ROW,
        TransmitUpdates = true)]
    public class NextInsightHighlighting(DocumentRange range, string name) : ICustomAttributeIdHighlighting
    {
        public const string ID = "Next Insight Highlighting";

        public string ToolTip => null;
        public string ErrorStripeToolTip => null;

        public string AttributeId => ID;

        public bool IsValid()
        {
            // The highlighting stays valid only as long as the captured document range does.
            return range.IsValid();
        }

        public DocumentRange CalculateRange()
        {
            return range;
        }

        public string Name => name;
    }

    [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
    public class NextInsightModelCreator(
        IRiderHighlighterRegistry riderHighlighterRegistry)
        : IRiderHighlighterModelCreator
    {
        /// <summary>
        /// Matching is by attribute id rather than by user data, so the method name is read through
        /// GetHighlighting below.
        /// </summary>
        public bool Accept(IHighlighter highlighter) => highlighter.AttributeId == NextInsightHighlighting.ID;

        public int Priority => HighlighterModelCreatorPriorities.INLAYS;

        public HighlighterModel CreateModel(
            long id,
            AbstractDocumentVersion documentVersion,
            IHighlighter highlighter,
            int shift)
        {
            var start = highlighter.Range.StartOffset + shift;
            var end = highlighter.Range.EndOffset + shift;

            var layer = riderHighlighterRegistry.GetLayer(highlighter);
            var textAttributesKeyModel = riderHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId);
            var properties = riderHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId);

            var showInActions = highlighter.AreaType == AreaType.EXACT_RANGE;
            // The as-cast is followed by the null-forgiving operator; this depends on Accept
            // matching only the id that NextInsightHighlighting registers.
            var insightsInfo = highlighter.GetHighlighting() as NextInsightHighlighting;
            return new AnnotatorHighlighterModel(insightsInfo!.Name, layer,
                showInActions, documentVersion, false, true, false, null,
                textAttributesKeyModel, id, properties, start, end
            );
        }
    }
}

namespace JetBrains.Rider.Backend.Features.AI.Next
{
    [HighlightingSource(HighlightingTypes = [typeof(NextInsightHighlighting)])]
    public class NextInsightDaemonProcess(IDaemonProcess process) : IDaemonStageProcess
    {
        public IDaemonProcess DaemonProcess { get; } = process;
        /// <summary>
        /// Highlightings found by the scan accumulate here and are collected once, when the result
        /// is committed.
        /// </summary>
        private readonly DefaultHighlightingConsumer myConsumer = new(process.SourceFile);

        public void Execute(Action<DaemonStageResult> committer)
        {
            // The scan has to finish before the committer runs. For a non-C# file, or when
            // insights are off, the committer still receives an empty result.
            Execute();
            committer(new DaemonStageResult(myConsumer.CollectHighlightings()));
        }

        private void Execute()
        {
            if (DaemonProcess.SourceFile.GetPrimaryPsiFile() is not ICSharpFile psiFile) return;
            
            // Maybe.ValueOrDefault yields false while the frontend has not set the flag, so
            // insights stay off until it is set.
            var insightsEnabled = DaemonProcess.Solution.GetProtocolSolution().GetAINextModel().InsightsEnabled.Maybe.ValueOrDefault;
            if (!insightsEnabled) return;
            
            // Each type declaration contributes only its own methods; nested types are visited
            // on their own.
            foreach (var typeDeclaration in psiFile.Descendants<ITypeDeclaration>())
            {
                // Only method declarations that are direct members are considered; properties,
                // constructors and local functions are not marked.
                foreach (var method in typeDeclaration.MemberDeclarations.OfType<IMethodDeclaration>())
                {
                    var fullDocRange = method.GetDocumentRange();
                    var identifierDocRange = method.NameIdentifier.GetDocumentRange();
                    // The range starts at the method name, which leaves out attributes and
                    // modifiers, and ends where the whole declaration ends.
                    var rangeToInsight = new DocumentRange(identifierDocRange.StartOffset,
                        fullDocRange.EndOffset);

                    var lineRange = rangeToInsight.StartOffset.ToDocumentCoords().Line;
                    var lineRange2 = rangeToInsight.EndOffset.ToDocumentCoords().Line;
                    
                    if (lineRange2 - lineRange >= 5)
                    {
                        var highlighting = new NextInsightHighlighting(rangeToInsight, method.NameIdentifier.Name);
                        myConsumer.ConsumeHighlighting(new HighlightingInfo(highlighting.CalculateRange(), highlighting));
                    }
                }
            }
        }
    }
}

namespace JetBrains.Rider.Backend.Features.AI.Next
{
    [DaemonStage(
        HighlightingTypes = [typeof(NextInsightDaemonProcess)])]
    public class NextInsightDaemonProcessStage : IModernDaemonStage
    {
        public bool IsApplicable(IPsiSourceFile sourceFile, DaemonProcessKind processKind)
        {
            return processKind == DaemonProcessKind.VISIBLE_DOCUMENT; //process regardless source file or psi exists
        }

        public IEnumerable<IDaemonStageProcess> CreateProcess(
            IDaemonProcess process,
            IContextBoundSettingsStore settings,
            DaemonProcessKind processKind)
        {
            // Each daemon run gets one fresh process, and therefore a fresh consumer.
            return [new NextInsightDaemonProcess(process)];
        }
    }
}

namespace JetBrains.Rider.Backend.Features.AI.Next.RegexExample
{
    [SolutionComponent(Instantiation.DemandAnyThreadUnsafe)]
    public class NextRegexExampleModelCreator : IRiderHighlighterModelCreator
    {
        private readonly IRiderHighlighterRegistry myRiderHighlighterRegistry;

        /// <summary>
        /// Verified sample values are kept per pattern-and-options key, and LimitedDictionary
        /// bounds the cache to 30 keys.
        /// </summary>
        private readonly LimitedDictionary<RegexSourceInfo, List<CachedRegexExample>> myCache =
            new(30);

        public NextRegexExampleModelCreator(ISolution solution, IRiderHighlighterRegistry riderHighlighterRegistry)
        {
            myRiderHighlighterRegistry = riderHighlighterRegistry;
            
            var model = solution.GetProtocolSolution().GetAINextModel();

            // The handler runs once per frontend verification request. An invalid pattern makes
            // the Regex constructor throw, and a match that runs longer than 300 ms makes Match
            // throw RegexMatchTimeoutException; neither exception is caught here.
            model.VerifyRegexMatch.Set((_, request) =>
            {
                var regex = new Regex(request.Pattern, (RegexOptions)request.Options, TimeSpan.FromMilliseconds(300));
                var match = regex.Match(request.Value);
                // A value that fails to match returns no groups and is not cached.
                if (!match.Success) return new RegexVerificationResult(false, []);

                var groups = new List<RegexMatchGroup>();
                // GetGroupNames also returns "0" and the numbered groups. For (?<year>\d+)-(\d+)
                // the names are "0", "1" and "year", and only year is kept.
                foreach (var groupName in regex.GetGroupNames())
                {
                    // exclude numbered groups
                    if (groupName.All(x => x.IsDigitFast())) continue;

                    var group = match.Groups[groupName];
                    // Named groups that took no part in the match are left out.
                    if (!group.Success) continue;

                    groups.Add(new RegexMatchGroup(groupName, group.Value));
                }

                // On the first request for a key, an empty list is created and stored, and the
                // value is appended to it.
                var examples = myCache.GetItemWithCache(new RegexSourceInfo(request.Pattern, (RegexOptions)request.Options),
                    _ => []);
                // No duplicate check is made, so verifying the same value again adds it once more.
                examples.Add(new CachedRegexExample(request.Value, groups));
                // Have to be synchronized with "MaxRegexExamples" setting in Regexp.Patterns-2023.2.json file
                if (examples.Count > 5)
                    examples.RemoveAt(0);

                return new RegexVerificationResult(true, groups);
            });
        }

        public bool Accept(IHighlighter highlighter) => highlighter.UserData is RegexpExampleHighlighting;

        public int Priority => HighlighterModelCreatorPriorities.INLAYS;

        public HighlighterModel CreateModel(
            long id,
            AbstractDocumentVersion documentVersion,
            IHighlighter highlighter,
            int shift)
        {
            // The cast relies on Accept having seen RegexpExampleHighlighting in UserData.
            var info = (RegexpExampleHighlighting)highlighter.UserData!;
            string? regexOptionsText = null;
            var regexOptions=(RegexOptions)info.Options;
            if (regexOptions != RegexOptions.None)
            {
                // Flags enum text such as "IgnoreCase, Multiline" becomes "IgnoreCase |
                // Multiline".
                regexOptionsText = regexOptions.ToString().Replace(", ", " | ");
            }

            // The key matches the one the verification handler fills, so examples are found only
            // for pattern and option pairs that were verified successfully before.
            myCache.TryGetItem(new RegexSourceInfo(info.Pattern, regexOptions), out var examples);

            var start = highlighter.Range.StartOffset + shift;
            var end = highlighter.Range.EndOffset + shift;

            var layer = myRiderHighlighterRegistry.GetLayer(highlighter);
            var textAttributesKeyModel = myRiderHighlighterRegistry.GetTextAttributesKeyModel(highlighter.AttributeId);
            var properties = myRiderHighlighterRegistry.GetPropertiesOrDefault(highlighter.AttributeId);

            var showInActions = highlighter.AreaType == AreaType.EXACT_RANGE;
            // string.GetHashCode is randomized per process in .NET Core, so the macro name stays
            // the same only within one run.
            var macroName = $"regex-insight-{Hash.Combine(info.Pattern.GetHashCode(), (int)info.Options)}";
            
            return new RegexExampleHighlighterModel(info.Pattern, info.Options, regexOptionsText ?? "RegexOptions.None", examples, macroName, layer,
                showInActions, documentVersion, false, true, false, null,
                textAttributesKeyModel, id, properties, start, end);
        }

        /// <summary>
        /// Being a record, the key compares by value, so equal pattern and options reach the same
        /// cache entry.
        /// </summary>
        private record RegexSourceInfo(string Pattern, RegexOptions Options);
    }
}

namespace JetBrains.Rider.Backend.Features.AI.Next.RegexExample
{
    [RegisterHighlighter(
        ID,
        EffectType = EffectType.FRAME,
        GroupId = HighlighterGroupIds.HIDDEN,
        Layer = HighlighterLayer.CARET_ROW,
        TransmitUpdates = true)]
    public class RegexpExampleHighlighting(DocumentRange range, string pattern, int options) : ICustomAttributeIdHighlighting
    {
        public string Pattern { get; } = pattern;
        /// <summary>
        /// The options are kept as an int; the model creator casts them back to RegexOptions both
        /// to build the cache key and to format them.
        /// </summary>
        public int Options { get; } = options;

        public const string ID = "Regexp example highlighting";

        public string ToolTip => null;
        public string ErrorStripeToolTip => null;

        public string AttributeId => ID;

        public bool IsValid()
        {
            return range.IsValid();
        }

        public DocumentRange CalculateRange()
        {
            return range;
        }
    }
    
    /// <summary>
    /// Runs after the file structure collector and smart resolver stages.
    /// </summary>
    [DaemonStage(StagesBefore = [typeof(GlobalFileStructureCollectorStage), typeof(SmartResolverStage)],
        HighlightingTypes = [typeof(RegexExampleAiDaemonProcess)])]
    public class RegexExampleAiStage : CSharpIncrementalDaemonStageBase
    {
        protected override IDaemonStageProcess CreateProcess(
            IDaemonProcess process,
            IContextBoundSettingsStore settings,
            DaemonProcessKind processKind,
            ICSharpFile? file)
        {
            return new RegexExampleAiDaemonProcess(file!, settings, process);
        }
    }

    [HighlightingSource(HighlightingTypes = [typeof(RegexpExampleHighlighting)])]
    public class RegexExampleAiDaemonProcess : CSharpIncrementalDaemonStageProcessBase
    {
        private readonly IFile myFile;
        private readonly RegexPatternAnnotationProvider myAnnotationProvider;

        public RegexExampleAiDaemonProcess(ICSharpFile file, IContextBoundSettingsStore settings,
            IDaemonProcess process) : base(process, settings, file)
        {
            myFile = file;

            // The regex annotation provider is looked up once per process and reused for every
            // literal that is visited.
            var annotationsCache = myFile.GetPsiServices().GetComponent<CodeAnnotationsCache>();
            myAnnotationProvider = annotationsCache.GetProvider<RegexPatternAnnotationProvider>();
        }

        /// <summary>
        /// Plain literals and interpolated strings both go through the same check.
        /// </summary>
        public override void VisitCSharpLiteralExpression(ICSharpLiteralExpression cSharpLiteralExpressionParam,
            IHighlightingConsumer context)
        {
            VisitStringLiteralOwner(cSharpLiteralExpressionParam, context);
        }

        public override void VisitInterpolatedStringExpression(IInterpolatedStringExpression interpolatedStringExpressionParam,
            IHighlightingConsumer context)
        {
            VisitStringLiteralOwner(interpolatedStringExpressionParam, context);
        }
        
        /// <summary>
        /// A highlighting is added only when the owner has a single literal part, a valid document
        /// range and is recognized as a regex pattern. The options found by that last check are
        /// stored on the highlighting.
        /// </summary>
        private void VisitStringLiteralOwner(IStringLiteralOwner stringLiteralOwner, IHighlightingConsumer consumer)
        {
            var pattern = GetPatternText(stringLiteralOwner);
            if (pattern is null)
                return;

            var rightDocRange = stringLiteralOwner.GetDocumentRange();
            if (!rightDocRange.IsValid())
                return;

            if (!stringLiteralOwner.IsRegularExpressionPattern(myAnnotationProvider, out var options))
                return;

            consumer.AddHighlighting(new RegexpExampleHighlighting(rightDocRange, pattern, (int)options));
        }

        private static string? GetPatternText(IStringLiteralOwner stringLiteralOwner)
        {
            // An owner that is not made of exactly one literal part yields null, and no example
            // highlighting is added for it.
            var singleStringLiteral = stringLiteralOwner.StringLiterals.SingleItem();
            if (singleStringLiteral is null)
                return null;

            // ToCompiledString returns the value after escapes; for example, the source "\\d+"
            // gives \d+. Assertion.NotNull throws if no wrapper can be created for the literal.
            return Assertion.NotNull(CSharpLiteralWrapperFactory.TryCreate(singleStringLiteral), "CSharpLiteralWrapperFactory.TryCreate(literal)").ToCompiledString();
        }
    }
}
