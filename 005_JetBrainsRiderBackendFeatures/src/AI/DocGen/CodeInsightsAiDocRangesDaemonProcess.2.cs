/*
 * Scans every cached declaration in one PSI file and keeps those the language's doc-gen provider
 * accepts for an inlay. For each one it records a CodeInsightsAiDocHighlighter over the
 * declaration's name, carrying the provider's computed context. All highlightings are passed to
 * the committer as one result at the end.
 */
using System;
using JetBrains.DocumentModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Caches.SymbolCache;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.DocGen
{
    public class CodeInsightsAiDocRangesDaemonProcess : IDaemonStageProcess
    {
        private readonly IAiDocGenSupportProvider myAiDocGenSupportProvider;
        private readonly IFile myFile;

        public IDaemonProcess DaemonProcess { get; }

        public CodeInsightsAiDocRangesDaemonProcess(IFile file, IDaemonProcess process, IAiDocGenSupportProvider aiDocGenSupportProvider)
        {
            myAiDocGenSupportProvider = aiDocGenSupportProvider;
            myFile = file;
            DaemonProcess = process;
        }

        public void Execute(Action<DaemonStageResult> committer)
        {
            var document = DaemonProcess.Document;
            var consumer = new DefaultHighlightingConsumer(DaemonProcess.SourceFile);
            var declarations = CachedDeclarationsCollector.Run<IDeclaration>(myFile);

            foreach (var declaration in declarations)
            {
                if (!myAiDocGenSupportProvider.IsApplicableForInlay(declaration))
                    continue;

                var nameRange = declaration.GetNameDocumentRange().TextRange;
                var fullDeclRange = declaration.GetDocumentRange().TextRange;
                // A declaration is skipped when either its name range or its full range is
                // invalid, for example when the name is missing; the full range is only checked,
                // never used.
                if (!nameRange.IsValid || !fullDeclRange.IsValid)
                    continue;

                // The highlighter is anchored on the name, not on the doc comment, while the
                // context keeps the doc comment's range.
                var range = nameRange.CreateDocumentRange(document);
                var context = myAiDocGenSupportProvider.CalculateContext(declaration);
                consumer.ConsumeHighlighting(new HighlightingInfo(range,
                    new CodeInsightsAiDocHighlighter(range, context)));
            }

            // The committer is called once, even when no declaration qualified.
            committer(new DaemonStageResult(consumer.Highlightings));
        }
    }
}
