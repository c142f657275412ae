/*
 * Creates at most one CodeInsightsAiDocRangesDaemonProcess per source file. It uses the file's
 * primary PSI file and the doc-gen provider registered for that file's language. A file with no
 * primary PSI file, or whose language has no IAiDocGenSupportProvider, yields no process and
 * therefore no AI doc highlighters.
 */
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.TextControl;
using JetBrains.Threading;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.AI.DocGen
{
    [DaemonStage(HighlightingTypes = new[] { typeof(CodeInsightsAiDocHighlighter) })]
    public class CodeInsightsAiDocRangesStageBase : IDaemonStage
    {
        private readonly ILanguageManager myLanguageManager;
        public CodeInsightsAiDocRangesStageBase(ILanguageManager languageManager)
        {
            myLanguageManager = languageManager;
        }

        public IEnumerable<IDaemonStageProcess> CreateProcess(IDaemonProcess process, IContextBoundSettingsStore settings,
            DaemonProcessKind processKind)
        {
            var psiSourceFile = process.Solution.GetPsiServices().Files.GetPrimaryPsiFile(process.SourceFile);
            if (psiSourceFile is null)
                return EmptyList<IDaemonStageProcess>.Instance;
            // The provider is looked up by the PSI file's language, so the language supplies the
            // rules for which declarations qualify.
            var aiDocGenSupportProvider = myLanguageManager.TryGetService<IAiDocGenSupportProvider>(psiSourceFile.Language);
            if (aiDocGenSupportProvider is null)
                return EmptyList<IDaemonStageProcess>.Instance;

            // The process receives the PSI file, the daemon process and the provider, and the
            // provider is used for every declaration check.
            return new CodeInsightsAiDocRangesDaemonProcess[]{new CodeInsightsAiDocRangesDaemonProcess(psiSourceFile, process, aiDocGenSupportProvider)};
        }
    }
}
