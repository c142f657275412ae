/*
 * Computes the breakpoint candidates for one line of a Visual Basic file. It finds the class body
 * that encloses the whole line, then collects candidates from each function, accessor or end
 * declaration that touches the line, recursing through function blocks. Statements yield
 * text-range breakpoints labeled with their text up to the line end. An inactive preprocessor
 * branch yields a plain line breakpoint. A missing source file, PSI file, node or class body gives
 * null, while a line past the line count gives an empty list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JetBrains.Application.Parts;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.CSharp.Debugger;
using JetBrains.MelbeTra.Feature.Services.Debugger;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.VB.Tree;
using JetBrains.Util;
using JetBrains.Util.dataStructures.TypedIntrinsics;

namespace JetBrains.Rider.Backend.Features.Debugger.BreakpointVariantsProviders
{
    [Language(typeof(VBLanguage), Instantiation.DemandAnyThreadSafe)]
    public class VBBreakpointVariantsProvider : IBreakpointVariantsProvider
    {
        public IEnumerable<IBreakpoint> GetBreakpointVariants(IProjectFile file, int line, ISolution solution)
        {
            var variants = new List<IBreakpoint>();
            var sourceFile = solution.PsiModules().GetPsiSourceFilesFor(file).FirstOrDefault();
            if (sourceFile == null)
                return null;
            
            var document = sourceFile.Document;
            var numLines = document.GetLineCount().ToInt32(CultureInfo.InvariantCulture);
            if (line > numLines)
                return variants;

            // The line range runs from the line start to its end without the line break.
            var lineStart = document.GetLineStartOffset((Int32<DocLine>)line);
            var lineEnd = document.GetLineEndOffsetNoLineBreak((Int32<DocLine>)line);
            var lineTextRange = new TextRange(lineStart, lineEnd);
            
            var range = new DocumentRange(document, lineEnd);
            var psiFile = sourceFile.GetPsiFile<VBLanguage>(range) as IVBFile;
            if (psiFile == null)
                return null;

            var selectedItem = psiFile.FindNodeAt(range);
            if (selectedItem == null)
                return null;
            
            // Walks up from the found node, including the node itself, to the first class body
            // whose range contains the whole line.
            var containingClass = selectedItem.GetContainingNode<IClassBody>(node =>
                node.GetDocumentRange().TextRange.Contains(ref lineTextRange), true);
            if (containingClass == null)
                return null;
            
            // IntersectsOrContacts also accepts functions that merely touch the line, such as one
            // that ends exactly at the line start.
            var functionsInside = containingClass.Descendants<IVBFunctionDeclaration>().ToEnumerable()
                .Where(property => property.GetDocumentRange().TextRange.IntersectsOrContacts(ref lineTextRange));
            foreach (var function in functionsInside)
            {
                if (function.Block != null)
                    variants.AddRange(FindBreakpointVariantsInside(function.Block, lineTextRange, line));
                else if (function is IAccessorDeclaration accessor)
                {
                    // An accessor without a block gets one breakpoint that spans the whole
                    // accessor.
                    var textRange = accessor.GetDocumentRange().TextRange;
                    // Example: an accessor at 100..160 and a line at 90..130 give min(160, 130) -
                    // 100 = 30, so the label is the accessor's first 30 characters.
                    var prefixLength = Math.Min(textRange.EndOffset, lineTextRange.EndOffset) - textRange.StartOffset;
                    variants.Add(new TextRangeBreakpoint(textRange.StartOffset, textRange.EndOffset,
                        accessor.GetText().Substring(0, prefixLength))); 
                }

                // An end declaration that touches the line gets its own candidate, labeled the
                // same way.
                if (function.EndDeclaration != null && function.EndDeclaration.GetDocumentRange().TextRange.IntersectsOrContacts(ref lineTextRange))
                {
                    var textRange = function.EndDeclaration.GetDocumentRange().TextRange;
                    var prefixLength = Math.Min(textRange.EndOffset, lineTextRange.EndOffset) - textRange.StartOffset;
                    variants.Add(new TextRangeBreakpoint(textRange.StartOffset, textRange.EndOffset,
                        function.EndDeclaration.GetText().Substring(0, prefixLength)));
                }
            }
            
            return variants;
        }

        public IEnumerable<string> GetSupportedFileExtensions()
        {
            return new List<string> {".vb"};
        }
        
        /// <summary>
        /// Collects candidates children first; a node that doesn't touch the line contributes
        /// nothing and isn't descended into.
        /// </summary>
        private List<IBreakpoint> FindBreakpointVariantsInside(ITreeNode node, TextRange lineRange, int line)
        {
            var variants = new List<IBreakpoint>();
            if (node == null)
                return variants;
            
            var nodeRange = node.GetDocumentRange().TextRange;
            if (!nodeRange.IntersectsOrContacts(ref lineRange))
                return variants;
            
            var childrenVariants = new List<IBreakpoint>();
            foreach (var child in node.Children())
                childrenVariants.AddRange(FindBreakpointVariantsInside(child, lineRange, line));
            // A non-block statement is offered only if every child candidate is a
            // BreakpointVariantModel starting after the statement's start; with no child
            // candidates, the check passes.
            if (node is IStatement && !(node is IBlock) && childrenVariants.TrueForAll(child => child is BreakpointVariantModel && 
                                                                                               ((BreakpointVariantModel)child).StartOffset >
                                                                                               node.GetDocumentRange().TextRange.StartOffset))
            {
                nodeRange = node.GetDocumentRange().TextRange;
                // A statement is offered only on the line where it starts, so a multi-line
                // statement begun on an earlier line is skipped here.
                if (lineRange.Contains(nodeRange.StartOffset))
                {
                    var trimmedNodeRange = node.GetTextRangeWithoutCommentsAndSpaces();
                    // Example: a trimmed range of 40..90 on a line range of 30..70 gives min(90,
                    // 70) - 40 = 30 label characters.
                    var prefixLength = Math.Min(trimmedNodeRange.EndOffset, lineRange.EndOffset) - trimmedNodeRange.StartOffset;
                    variants.Add(new TextRangeBreakpoint(trimmedNodeRange.StartOffset, trimmedNodeRange.EndOffset,
                        node.GetText().Substring(0, prefixLength)));
                }
            }
            // The statement's own candidate is listed before its children's.
            variants.AddRange(childrenVariants);

            // Fallback for code in an inactive preprocessor branch: when nothing else was found
            // and the branch overlaps the line, a line breakpoint is offered.
            if (variants.IsEmpty() && node is IInactivePreprocessorBranch)
            {
                nodeRange = node.GetDocumentRange().TextRange;
                var intersection = nodeRange.Intersect(ref lineRange);
                if (!intersection.IsEmpty)
                {
                    variants.Add(new LineBreakpoint());
                }
            }

            return variants;
        }
    }
}
