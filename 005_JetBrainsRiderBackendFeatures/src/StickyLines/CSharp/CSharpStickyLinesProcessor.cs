/*
 * Finds multi-line regions of C# code that sticky scroll can pin, and reports each one to the
 * StickyLinesConsumer passed as context. ProcessBeforeInterior sends each C# node through the
 * visitor to the override for its construct. That override picks the construct's brace pair or
 * expression body and an anchor, such as a name, keyword or closing parenthesis. Shared helpers
 * turn the braces and anchor into a document range and move its start back to the anchor when the
 * anchor comes first. A range is added only if it spans a line break. The processor keeps no
 * fields, so all state lives in the consumer.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Daemon.CodeFolding;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Parsing;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.RdBackend.Common.Features.StickyLines.Processor;

namespace JetBrains.Rider.Backend.Features.StickyLines.CSharp
{
    public class CSharpStickyLinesProcessor : TreeNodeVisitor<StickyLinesConsumer>, IStickyLinesProcessor
    {
        /// <summary>
        /// Both this answer and IsProcessingFinished are constants: every node's interior is
        /// reported as wanted and processing is never reported finished, whatever the consumer
        /// holds.
        /// </summary>
        public bool InteriorShouldBeProcessed(ITreeNode element, StickyLinesConsumer context) => true;

        public bool IsProcessingFinished(StickyLinesConsumer context) => false;

        public void ProcessBeforeInterior(ITreeNode element, StickyLinesConsumer context)
        {
            // Nodes of other languages are skipped, because only ICSharpTreeNode can accept this
            // C# visitor.
            if (element is ICSharpTreeNode)
            {
                var cSharpTreeNode = (ICSharpTreeNode) element;
                // Accept dispatches to the matching Visit override below; node kinds without an
                // override fall through to the base visitor.
                cSharpTreeNode.Accept(this, context);
            }
        }

        /// <summary>
        /// All regions are added before a node's interior, so nothing is left to do afterwards.
        /// </summary>
        public void ProcessAfterInterior(ITreeNode element, StickyLinesConsumer context) { }

        public override void VisitLocalFunctionDeclaration(ILocalFunctionDeclaration localFunctionDeclarationParam,
            StickyLinesConsumer context)
        {
            // Anchored at the function name; a null Body is dropped by the helper's null check, so
            // no region is made then.
            VisitCodeBlockWithAnchor(localFunctionDeclarationParam.Body, localFunctionDeclarationParam.NameIdentifier,
                context);
        }

        public override void VisitMethodDeclaration(IMethodDeclaration methodDeclarationParam,
            StickyLinesConsumer context)
        {
            // A non-null arrow expression takes the expression-body path and returns early, so the
            // block path below is used only for methods without one.
            var exprBody = methodDeclarationParam.ArrowClause?.Expression;
            if (exprBody != null)
            {
                VisitExpressionBody(context, exprBody, methodDeclarationParam.NameIdentifier);
                return;
            }

            VisitCodeBlockWithAnchor(methodDeclarationParam.Body, methodDeclarationParam.NameIdentifier, context);
        }

        public override void VisitOperatorDeclaration(IOperatorDeclaration operatorDeclarationParam,
            StickyLinesConsumer context)
        {
            // Operators have no name identifier, so the operator keyword serves as the anchor.
            VisitCodeBlockWithAnchor(operatorDeclarationParam.Body, operatorDeclarationParam.OperatorKeyword, context);
        }

        public override void VisitDestructorDeclaration(IDestructorDeclaration destructorDeclarationParam,
            StickyLinesConsumer context)
        {
            // The tilde is the first token of a destructor's signature and serves as its anchor.
            VisitCodeBlockWithAnchor(destructorDeclarationParam.Body, destructorDeclarationParam.Tilde, context);
        }

        public override void VisitConstructorDeclaration(IConstructorDeclaration constructorDeclarationParam,
            StickyLinesConsumer context)
        {
            var block = constructorDeclarationParam.Body;
            if (block == null)
                return;

            VisitCodeBlockWithAnchor(block, constructorDeclarationParam.TypeName, context);
        }

        public override void VisitClassDeclaration(IClassDeclaration classDeclarationParam,
            StickyLinesConsumer context)
        {
            // Classes, records, enums, interfaces and structs all share
            // VisitIMemberOwnerDeclaration and are anchored at their name; enums pass EnumBody
            // instead of Body.
            VisitIMemberOwnerDeclaration(classDeclarationParam, classDeclarationParam.Body, context);
        }

        public override void VisitRecordDeclaration(IRecordDeclaration recordDeclarationParam,
            StickyLinesConsumer context)
        {
            VisitIMemberOwnerDeclaration(recordDeclarationParam, recordDeclarationParam.Body, context);
        }

        public override void VisitEnumDeclaration(IEnumDeclaration enumDeclarationParam, StickyLinesConsumer context)
        {
            VisitIMemberOwnerDeclaration(enumDeclarationParam, enumDeclarationParam.EnumBody, context);
        }

        public override void VisitInterfaceDeclaration(IInterfaceDeclaration interfaceDeclarationParam,
            StickyLinesConsumer context)
        {
            VisitIMemberOwnerDeclaration(interfaceDeclarationParam, interfaceDeclarationParam.Body, context);
        }

        public override void VisitStructDeclaration(IStructDeclaration structDeclarationParam,
            StickyLinesConsumer context)
        {
            VisitIMemberOwnerDeclaration(structDeclarationParam, structDeclarationParam.Body, context);
        }

        public override void VisitObjectInitializer(IObjectInitializer objectInitializerParam,
            StickyLinesConsumer context)
        {
            // When no object creation owns this initializer, the navigator gives null, the anchor
            // is null and the region starts at the opening brace.
            var creationExpression = ObjectCreationExpressionNavigator.GetByInitializer(objectInitializerParam);
            VisitCodeBlockWithAnchor(objectInitializerParam.LBrace, objectInitializerParam.RBrace,
                creationExpression?.NewKeyword, context);
        }

        public override void VisitAnonymousObjectInitializer(IAnonymousObjectInitializer anonymousObjectInitializerParam,
            StickyLinesConsumer context)
        {
            var creationExpression =
                AnonymousObjectCreationExpressionNavigator.GetByAnonymousInitializer(anonymousObjectInitializerParam);
            VisitCodeBlockWithAnchor(anonymousObjectInitializerParam.LBrace, anonymousObjectInitializerParam.RBrace,
                creationExpression?.NewKeyword, context);
        }

        public override void VisitArrayInitializer(IArrayInitializer arrayInitializerParam, StickyLinesConsumer context)
        {
            var arrayInitialize = ArrayCreationExpressionNavigator.GetByArrayInitializer(arrayInitializerParam);
            VisitCodeBlockWithAnchor(arrayInitializerParam.LBrace, arrayInitializerParam.RBrace,
                arrayInitialize?.NewKeyword, context);
        }

        public override void VisitCollectionInitializer(ICollectionInitializer collectionInitializerParam,
            StickyLinesConsumer context)
        {
            var creationExpression = ObjectCreationExpressionNavigator.GetByInitializer(collectionInitializerParam);
            VisitCodeBlockWithAnchor(collectionInitializerParam.LBrace, collectionInitializerParam.RBrace,
                creationExpression?.NewKeyword, context);
        }

        public override void VisitIndexerDeclaration(IIndexerDeclaration indexer, StickyLinesConsumer context)
        {
            // First the accessor braces, anchored at the closing bracket; then the bracketed
            // parameter list, anchored at this, which survives only if the parameters span lines.
            VisitAccessorOwnerDeclarationWithAnchor(indexer, indexer.RBracket, context);
            var anchorToken = indexer.RBracket;
            VisitCodeBlockWithAnchor(indexer.LBracket, anchorToken, indexer.ThisKeyword, context);
        }

        public override void VisitPropertyDeclaration(IPropertyDeclaration property, StickyLinesConsumer context)
        {
            VisitAccessorOwnerDeclarationWithAnchor(property, property.NameIdentifier, context);
        }

        public override void VisitEventDeclaration(IEventDeclaration eventDeclarationParam, StickyLinesConsumer context)
        {
            // Events with no accessor declarations yield no region.
            if (eventDeclarationParam.AccessorDeclarationsEnumerable.IsEmpty())
                return;
            VisitAccessorOwnerDeclarationWithAnchor(eventDeclarationParam, eventDeclarationParam.NameIdentifier,
                context);
        }

        public override void VisitForStatement(IForStatement forStatementParam, StickyLinesConsumer context)
        {
            // The as-cast yields null for a body without braces, so single-statement loops get no
            // region.
            VisitCodeBlockWithAnchor(forStatementParam.Body as IBlock, forStatementParam.ForKeyword, context);
        }

        public override void VisitForeachStatement(IForeachStatement foreachStatementParam, StickyLinesConsumer context)
        {
            VisitCodeBlockWithAnchor(foreachStatementParam.Body as IBlock, foreachStatementParam.ForeachKeyword,
                context);
        }

        public override void VisitIfStatement(IIfStatement ifStatementParam, StickyLinesConsumer context)
        {
            // Else is null without an else branch, and for else-if it is an if statement, not a
            // block, so the cast yields null; the nested if gets its own visit.
            VisitCodeBlockWithAnchor(ifStatementParam.Then as IBlock, ifStatementParam.IfKeyword, context);
            VisitCodeBlockWithAnchor(ifStatementParam.Else as IBlock, ifStatementParam.ElseKeyword, context);
        }

        public override void VisitWhileStatement(IWhileStatement whileStatementParam, StickyLinesConsumer context)
        {
            // Unlike for and foreach, while is anchored at the condition's closing parenthesis.
            VisitCodeBlockWithAnchor(whileStatementParam.Body as IBlock, whileStatementParam.RPar, context);
        }

        public override void VisitSwitchStatement(ISwitchStatement switchStatementParam, StickyLinesConsumer context)
        {
            var block = switchStatementParam.Block;
            if (block == null)
                return;
            // The region covers the switch block's braces and is anchored at the closing
            // parenthesis of the switch expression.
            VisitCodeBlockWithAnchor(block.LBrace, block.RBrace, switchStatementParam.RParenth, context);
        }

        public override void VisitTryStatement(ITryStatement tryStatementParam, StickyLinesConsumer context)
        {
            if (tryStatementParam.TryKeyword != null)
                VisitCodeBlockWithAnchor(tryStatementParam.Try, tryStatementParam.TryKeyword, context);
            // Each catch body with braces gets its own region, anchored by FindCatchAnchor.
            foreach (ICatchClause catchClause in tryStatementParam.CatchesEnumerable)
            {
                if (catchClause?.Body != null)
                {
                    var anchorNode = FindCatchAnchor(catchClause);
                    VisitCodeBlockWithAnchor(catchClause.Body, anchorNode, context);
                }
            }

            if (tryStatementParam.FinallyKeyword != null)
                VisitCodeBlockWithAnchor(tryStatementParam.FinallyBlock, tryStatementParam.FinallyKeyword, context);
        }

        public override void VisitLambdaExpression(ILambdaExpression lambdaExpressionParam, StickyLinesConsumer context)
        {
            // The lambda node itself is the anchor, so the region starts where the lambda starts;
            // a lambda with no block body has null BodyBlock and gets no region.
            VisitCodeBlockWithAnchor(lambdaExpressionParam.BodyBlock, lambdaExpressionParam, context);
        }

        public override void VisitUsingStatement(IUsingStatement usingStatementParam, StickyLinesConsumer context)
        {
            // The statement node is the anchor, so the region starts at the using statement's
            // first token.
            VisitCodeBlockWithAnchor(usingStatementParam.Body as IBlock, usingStatementParam, context);
        }

        public override void VisitUnsafeCodeFixedStatement(IUnsafeCodeFixedStatement param, StickyLinesConsumer context)
        {
            VisitCodeBlockWithAnchor(param.Body as IBlock, param.RPar, context);
        }

        public override void VisitUnsafeCodeUnsafeStatement(IUnsafeCodeUnsafeStatement param,
            StickyLinesConsumer context)
        {
            VisitCodeBlockWithAnchor(param.Body, param.UnsafeKeyword, context);
        }

        public override void VisitUncheckedStatement(IUncheckedStatement param, StickyLinesConsumer context)
        {
            VisitCodeBlockWithAnchor(param.Body, param.UncheckedKeyword, context);
        }


        public override void VisitElementAccessExpression(IElementAccessExpression elementAccessExpressionParam,
            StickyLinesConsumer context)
        {
            var anchorToken = elementAccessExpressionParam.RBracket;
            // Bracket pair with no anchor: the region is kept only when the index arguments
            // themselves span lines.
            VisitCodeBlockWithAnchor(elementAccessExpressionParam.LBracket, anchorToken, null, context);
        }

        /// <summary>
        /// A catch with a filter is anchored at the filter's closing parenthesis. Otherwise a
        /// forward search from the catch keyword skips block nodes, continues past other non-token
        /// nodes and accepts the first RPARENTH token. If none is found, as in a bare catch
        /// followed by a block, the catch keyword is the anchor.
        /// </summary>
        private static ITreeNode? FindCatchAnchor(ICatchClause catchParam)
        {
            if (catchParam.Filter != null)
                return catchParam.Filter.RPar;
            var rParenth = catchParam.CatchKeyword.FindNextNode(node =>
            {
                if (node is IBlock)
                    return TreeNodeActionType.IGNORE;
                if (!(node is ITokenNode tokenNode))
                    return TreeNodeActionType.CONTINUE;
                return tokenNode.GetTokenType() == CSharpTokenType.RPARENTH
                    ? TreeNodeActionType.ACCEPT
                    : TreeNodeActionType.CONTINUE;
            });
            return rParenth ?? catchParam.CatchKeyword;
        }

        private static void VisitAccessorOwnerDeclarationWithAnchor(
            IAccessorOwnerDeclaration? accessorOwner,
            ITreeNode anchorToken,
            StickyLinesConsumer context)
        {
            // Abstract properties and indexers yield no region.
            if (accessorOwner.IsAbstract)
                return;
            // The whole accessor list is anchored at the caller's token; each accessor body is
            // then anchored at its own accessor name, such as get or set.
            VisitCodeBlockWithAnchor(accessorOwner.LBrace, accessorOwner.RBrace, anchorToken, context);
            foreach (var accessorDeclaration in accessorOwner.AccessorDeclarations)
                VisitCodeBlockWithAnchor(accessorDeclaration.Body, accessorDeclaration.NameIdentifier, context);
        }

        private static void VisitCodeBlockWithAnchor(IBlock? body, ITreeNode? anchorNode, StickyLinesConsumer context)
        {
            if (body == null)
                return;
            // A block missing either brace, as in code still being typed, yields no region.
            if (body.LBrace == null || body.RBrace == null)
                return;
            VisitCodeBlockWithAnchor(body.LBrace, body.RBrace, anchorNode, context);
        }

        private static void VisitCodeBlockWithAnchor(ITokenNode lbrace, ITokenNode rbrace, ITreeNode? anchorNode,
            StickyLinesConsumer context)
        {
            if (lbrace == null || rbrace == null)
                return;
            // Example: in "void M()\n{\n}", M starts at 5, the opening brace at 9 and the closing
            // brace ends at 12. Because 5 is less than 9, the range becomes 5..12. It contains the
            // newline at 8, so it is added.
            var startOffset = lbrace.GetDocumentStartOffset();
            var endOffset = rbrace.GetDocumentEndOffset();
            var anchorOffset = anchorNode?.GetDocumentStartOffset();
            var document = startOffset.Document;
            // Offsets without a document, an inverted pair, or braces in different documents yield
            // no region.
            if (document == null || endOffset < startOffset || document != endOffset.Document)
                return;
            var documentRange = new DocumentRange(startOffset, endOffset);

            // Always have a same-line anchor, e.g. CookDocument(args) {
            if (anchorOffset.HasValue && anchorOffset.Value < startOffset)
                documentRange = documentRange.SetStartTo(anchorOffset.Value);
            // A body like "if (x) { y(); }" on one line gives no region.
            if (!documentRange.HasNewLine()) // Don't expand on the same line
                return;

            context.AddStickyScrollRegion(documentRange, "CodeBlock");
        }

        private static void VisitExpressionBody(StickyLinesConsumer context, ITreeNode node, ITreeNode anchorToken)
        {
            var startOffset = node.GetDocumentStartOffset();
            var endOffset = node.GetDocumentEndOffset();
            // The end of the name, not its start, is the lower bound passed to the newline search
            // below.
            var anchorTokenStartOffset = anchorToken.GetDocumentEndOffset().Offset;
            var document = startOffset.Document;
            // Same guards as the brace helper: no document, inverted offsets or a document change
            // stop here.
            if (document == null || endOffset < startOffset || document != endOffset.Document)
                return;

            var documentRange = new DocumentRange(startOffset, endOffset);
            // The start moves only when the name ends before the expression; the new start is the
            // offset that FindLastNewLineOffset returns for the span between them.
            if (anchorTokenStartOffset < startOffset.Offset)
            {
                // Always have a same-line anchor
                var contextTokAnchorOffset =
                    CodeFoldingUtil.FindLastNewLineOffset(document, anchorTokenStartOffset, startOffset.Offset);
                documentRange = documentRange.SetStartTo(contextTokAnchorOffset);
            }

            if (!documentRange.HasNewLine()) // Don't expand on the same line
                return;

            // Tagged ExpressionBody, while brace regions are tagged CodeBlock.
            context.AddStickyScrollRegion(documentRange, "ExpressionBody");
        }

        private static void VisitIMemberOwnerDeclaration(
            IMemberOwnerDeclaration declarationParam,
            IMemberOwnerBody body,
            StickyLinesConsumer context)
        {
            // Incomplete declarations without a body or a name yield no region.
            if (body == null)
                return;

            var name = declarationParam.NameIdentifier;
            if (name == null)
                return;
            // The region starts at the type name, so modifiers and the type keyword before the
            // name lie outside it.
            VisitCodeBlockWithAnchor(body.LBrace, body.RBrace, name, context);
        }
    }
}
