/*
 * Per-language hooks for full-line completion: a semantic check of a suggestion that returns
 * special ranges, and a test of whether a document range suits multiline suggestions.
 */
using System.Collections.Generic;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Completion;

public interface IFullLineLanguageSupport
{
    /// <summary>
    /// lookupStartOffset is nullable, so implementations must handle its absence.
    /// </summary>
    SpecialRangeModel[] CheckSemantic(Lifetime lifetime, ISolution solution, ILogger logger,
        IPsiSourceFile psiSourceFile,
        int suggestionOffset, string suggestion, string suffix, List<int> matchedEnclosuresIndices,
        int? lookupStartOffset, string lookupItemText);

    bool IsMultilineSuitable(IFile psiFile, DocumentRange documentRange);
}
