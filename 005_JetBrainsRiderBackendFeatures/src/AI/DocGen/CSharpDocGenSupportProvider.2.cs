/*
 * Supplies C# doc-generation support by deciding which declarations can receive a generated doc
 * comment, finding their existing doc comment node, and describing them to the client as typed
 * context entries. It also writes new doc text back into the syntax tree. IsApplicableForInlay
 * narrows IsApplicable to valid declarations that already have a C# doc comment which
 * DocGenUtil.IsIncompleteDoc judges incomplete. For a multi-declarator declaration such as "int a,
 * b;", only the first declarator qualifies. The doc is then attached to the whole multiple
 * declaration, and FindTarget and GetText also work at that level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using JetBrains.Application.Parts;
using JetBrains.Rd.Util;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.CodeInsights;
using JetBrains.RdBackend.Common.Features.Util.Ranges;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Impl;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;
using JetBrains.Util;
using JetBrains.Util.Text;

namespace JetBrains.Rider.Backend.Features.AI.DocGen
{
    [Language(typeof(CSharpLanguage), Instantiation.DemandAnyThreadSafe)]
    public class CSharpDocGenSupportProvider : IAiDocGenSupportProvider
    {
        public bool IsApplicableForInlay(IDeclaration declaration)
        {
            // If FindDocNode returns null, the type pattern fails, so declarations with no doc
            // comment at all get no inlay.
            return IsApplicable(declaration) &&
                   !declaration.IsInvalidForInsights() &&
                   FindDocNode(declaration) is ICSharpDocCommentBlock cSharpDocCommentBlock &&
                   cSharpDocCommentBlock.GetXmlPsi().XmlFile.IsIncompleteDoc();
        }

        public bool IsApplicable(IDeclaration declaration)
        {
            if (declaration is not ICSharpDeclaration)
                return false;

            // For a statement such as "int a, b;" only "a" passes, which gives one entry per
            // statement; local variables and local constants are never applicable.
            if (declaration is IMultipleDeclarationMember member)
            {
                if (member is ILocalVariableDeclaration or ILocalConstantDeclaration)
                    return false;

                // A null MultipleDeclaration produces null, which never equals the member, so the
                // result is false.
                return member.MultipleDeclaration?.Declarators.First() == member;
            }

            // Any other C# declaration qualifies only if it can own a doc comment block.
            return declaration is IDocCommentBlockOwner;
        }

        public ContextEntry CalculateContext(IDeclaration declaration)
        {
            var name = declaration.DeclaredName;

            // The range sent to the client is the range of the existing doc comment node, not of
            // the declaration.
            var node = FindDocNode(declaration);
            var range = node.GetDocumentRange();
            var rdTextRange = range.TextRange.ToRdTextRange();

            switch (declaration)
            {
                case IClassDeclaration:
                case IRecordDeclaration:
                    return new ClassContextEntry(name, rdTextRange);
                case IMethodDeclaration method:
                    var declared = method.DeclaredElement;
                    // Comparing with false makes a null DeclaredElement yield false for both
                    // flags; "void M()" gives false, false and "int M(int x)" gives true, true.
                    var isNonVoidMethod = declared?.ReturnType.IsVoid() == false;
                    var isMethodWithParameters = declared?.Parameters.IsEmpty() == false;

                    return new MethodContextEntry(isNonVoidMethod, isMethodWithParameters, name, rdTextRange);
                case IStructDeclaration:
                    return new StructContextEntry(name, rdTextRange);
                case IInterfaceDeclaration:
                    return new InterfaceContextEntry(name, rdTextRange);
                case IPropertyDeclaration:
                    return new PropertyContextEntry(name, rdTextRange);
                case IVariableDeclaration:
                    return new VariableContextEntry(name, rdTextRange);
                // Declarations matching none of the listed kinds fall back to a generic entry that
                // carries only the name and range.
                default:
                    return new GenericContextEntry(name, rdTextRange);
            }
        }

        public DocumentRange UpdateDocText(IDocument document, IDeclaration declaration, string newDocText)
        {
            return DocumentRange.InvalidRange;
        }

        public ITreeNode FindDocNode(IDeclaration declaration)
        {
            // The cast throws for a declaration that is not C#, so callers must pass only
            // declarations that IsApplicable accepted.
            return ((ICSharpDeclaration) declaration).GetDocCommentBlock() ?? declaration.GetDocCommentBlockNode();
        }

        public DocumentRange UpdateDocUnderTransaction(IDeclaration declaration, DocumentRange range,
            string docText)
        {
            // The range is taken before the block is replaced, so the value returned is the range
            // of the old doc node.
            var docNode = FindDocNode(declaration);
            var docRange = docNode.GetDocumentRange();

            var sb = new StringBuilder();

            // A limit of int.MaxValue with StringSplitOptions.None keeps every line, including
            // empty ones.
            foreach (var docLine in docText.SplitByNewLine(int.MaxValue, StringSplitOptions.None))
            {
                // Strips any leading "///" and spaces from every line, e.g. "/// <summary>"
                // becomes "<summary>"; the factory adds the comment prefix back.
                sb.Append(docLine.TrimFromStart("///").TrimStart(' ') + ProductDefaultLineEndings.DefaultLineEnding);
            }

            var text = sb.ToString();

            // Whitespace-only text leaves the tree untouched and returns the existing range.
            if (text.IsNullOrWhitespace())
                return docRange;

            var newDoc = CSharpElementFactory.GetInstance(declaration).CreateDocCommentBlock(text);

            // The tree is modified only while both the compilation context and the write lock are
            // held.
            using (CompilationContextCookie.GetOrCreate(declaration.GetResolveContext()))
            using (WriteLockCookie.Create())
            {
                // A doc comment owner takes the block directly; a multi-declaration member puts it
                // on the enclosing declaration; any other declaration is left unchanged.
                if (declaration is IDocCommentBlockOwner docCommentBlockOwner)
                    docCommentBlockOwner.SetDocCommentBlock(newDoc);
                else if (declaration is IMultipleDeclarationMember member)
                    member.MultipleDeclaration.SetDocCommentBlockNode(newDoc);
            }

            return docRange;
        }

        public IDeclaration FindTarget(ITreeNode node)
        {
            // FirstOrDefault gives null when there are no declarators.
            if (node is IMultipleDeclaration multipleDeclaration)
                return multipleDeclaration.DeclaratorsEnumerable.FirstOrDefault();

            return node as IDeclaration;
        }

        public IEnumerable<string> GetText(IDeclaration declaration)
        {
            // The whole multiple declaration's text is returned, so the generator sees "int a, b;"
            // rather than only one declarator.
            if (declaration is IMultipleDeclarationMember member)
            {
                yield return member.MultipleDeclaration.GetText();
                yield break;
            }

            yield return declaration.GetText();
        }
    }
}
