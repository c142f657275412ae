// Stand-in for the vendor platform's C# TreeNodeVisitor: visits the C# nodes by their kind; each
// kind's visit falls back to VisitNode.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.CSharp.Tree
{
  public abstract class TreeNodeVisitor<TContext>
  {
    public virtual void VisitNode(ITreeNode node, TContext context)
    {
    }

    /// <summary>
    /// Only these node kinds have their own visit in this stub, while the platform's visitor has
    /// one for every kind of C# node.
    /// </summary>
    public virtual void VisitLocalFunctionDeclaration(ILocalFunctionDeclaration localFunctionDeclarationParam, TContext context) => VisitNode(localFunctionDeclarationParam, context);
    public virtual void VisitMethodDeclaration(IMethodDeclaration methodDeclarationParam, TContext context) => VisitNode(methodDeclarationParam, context);
    public virtual void VisitOperatorDeclaration(IOperatorDeclaration operatorDeclarationParam, TContext context) => VisitNode(operatorDeclarationParam, context);
    public virtual void VisitDestructorDeclaration(IDestructorDeclaration destructorDeclarationParam, TContext context) => VisitNode(destructorDeclarationParam, context);
    public virtual void VisitConstructorDeclaration(IConstructorDeclaration constructorDeclarationParam, TContext context) => VisitNode(constructorDeclarationParam, context);
    public virtual void VisitClassDeclaration(IClassDeclaration classDeclarationParam, TContext context) => VisitNode(classDeclarationParam, context);
    public virtual void VisitRecordDeclaration(IRecordDeclaration recordDeclarationParam, TContext context) => VisitNode(recordDeclarationParam, context);
    public virtual void VisitEnumDeclaration(IEnumDeclaration enumDeclarationParam, TContext context) => VisitNode(enumDeclarationParam, context);
    public virtual void VisitInterfaceDeclaration(IInterfaceDeclaration interfaceDeclarationParam, TContext context) => VisitNode(interfaceDeclarationParam, context);
    public virtual void VisitStructDeclaration(IStructDeclaration structDeclarationParam, TContext context) => VisitNode(structDeclarationParam, context);
    public virtual void VisitObjectInitializer(IObjectInitializer objectInitializerParam, TContext context) => VisitNode(objectInitializerParam, context);
    public virtual void VisitAnonymousObjectInitializer(IAnonymousObjectInitializer anonymousObjectInitializerParam, TContext context) => VisitNode(anonymousObjectInitializerParam, context);
    public virtual void VisitArrayInitializer(IArrayInitializer arrayInitializerParam, TContext context) => VisitNode(arrayInitializerParam, context);
    public virtual void VisitCollectionInitializer(ICollectionInitializer collectionInitializerParam, TContext context) => VisitNode(collectionInitializerParam, context);
    public virtual void VisitIndexerDeclaration(IIndexerDeclaration indexerDeclarationParam, TContext context) => VisitNode(indexerDeclarationParam, context);
    public virtual void VisitPropertyDeclaration(IPropertyDeclaration propertyDeclarationParam, TContext context) => VisitNode(propertyDeclarationParam, context);
    public virtual void VisitEventDeclaration(IEventDeclaration eventDeclarationParam, TContext context) => VisitNode(eventDeclarationParam, context);
    public virtual void VisitForStatement(IForStatement forStatementParam, TContext context) => VisitNode(forStatementParam, context);
    public virtual void VisitForeachStatement(IForeachStatement foreachStatementParam, TContext context) => VisitNode(foreachStatementParam, context);
    public virtual void VisitIfStatement(IIfStatement ifStatementParam, TContext context) => VisitNode(ifStatementParam, context);
    public virtual void VisitWhileStatement(IWhileStatement whileStatementParam, TContext context) => VisitNode(whileStatementParam, context);
    public virtual void VisitSwitchStatement(ISwitchStatement switchStatementParam, TContext context) => VisitNode(switchStatementParam, context);
    public virtual void VisitTryStatement(ITryStatement tryStatementParam, TContext context) => VisitNode(tryStatementParam, context);
    public virtual void VisitLambdaExpression(ILambdaExpression lambdaExpressionParam, TContext context) => VisitNode(lambdaExpressionParam, context);
    public virtual void VisitUsingStatement(IUsingStatement usingStatementParam, TContext context) => VisitNode(usingStatementParam, context);
    public virtual void VisitUnsafeCodeFixedStatement(IUnsafeCodeFixedStatement unsafeCodeFixedStatementParam, TContext context) => VisitNode(unsafeCodeFixedStatementParam, context);
    public virtual void VisitUnsafeCodeUnsafeStatement(IUnsafeCodeUnsafeStatement unsafeCodeUnsafeStatementParam, TContext context) => VisitNode(unsafeCodeUnsafeStatementParam, context);
    public virtual void VisitUncheckedStatement(IUncheckedStatement uncheckedStatementParam, TContext context) => VisitNode(uncheckedStatementParam, context);
    public virtual void VisitCSharpLiteralExpression(ICSharpLiteralExpression cSharpLiteralExpressionParam, TContext context) => VisitNode(cSharpLiteralExpressionParam, context);
    public virtual void VisitInterpolatedStringExpression(IInterpolatedStringExpression interpolatedStringExpressionParam, TContext context) => VisitNode(interpolatedStringExpressionParam, context);
    public virtual void VisitElementAccessExpression(IElementAccessExpression elementAccessExpressionParam, TContext context) => VisitNode(elementAccessExpressionParam, context);
  }
}
