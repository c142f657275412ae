/*
 * Builds, for a range in a C# source file, the ordered list of calls that evaluating that range
 * would make: methods, property getters and setters, constructors, typeof lookups, some operators
 * and user-defined conversions. GetCallList finds the primary C# PSI file, turns 1-based line and
 * column values into offsets, takes the node covering the range and walks it with ProcessTreeNode.
 * ProcessTreeNode dispatches to ProcessExpressionNode and ProcessLocalVariableDeclaration, and
 * ProcessExpressionNode first walks sub-expressions through ProcessExpressionChildren. Because of
 * that, the calls inside a node are mostly listed before the node's own call. Any unsupported
 * construct stops the walk, and the public methods then return null instead of a partial list.
 * GetExpressionRange works on its own and finds the outermost directly nested invocation at a
 * position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Debugger;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.Conversions;
using JetBrains.MelbeTra.Psi.CSharp.Resolve;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.DeclaredElements;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.Impl;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Resolve;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Util;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.Debugger.SourceCallableExpressionsProviders
{
  [Language(typeof(CSharpLanguage))]
  public class CSharpSourceCallableExpressionsProvider : ISourceCallableExpressionsProvider
  {
    /// <summary>
    /// Trace and warning messages here record why a walk stopped or why a lookup returned null.
    /// </summary>
    private readonly ILogger myLogger = Logger.GetLogger<CSharpSourceCallableExpressionsProvider>();

    /// <summary>
    /// Rebuilds the call list for the range and returns the source text of the entry at callIndex.
    /// For example, the range `Foo(Bar())` yields [Bar, Foo], so callIndex 1 with callableName
    /// "Foo" returns "Foo(Bar())".
    /// </summary>
    public string GetCallableSource(IProjectFile file, ISolution solution, int startLine, int startCol,
      int endLine, int endCol, int callIndex, string callableName)
    {
      if (!GetCallList(file, solution, startLine, startCol, endLine, endCol, out var list, out var isSafeResult))
        return null;

      // A walk that stopped early may leave a partial list whose indices do not match the real
      // calls, so it is not used.
      if (!isSafeResult)
        return null;
      
      // A negative index or one past the end returns null without logging.
      if (callIndex >= 0 && callIndex < list.Count)
      {
        var callExpression = list[callIndex];

        // The caller's name must match the entry at that index; a mismatch is logged and gives
        // null rather than the text of a different call.
        if (callExpression.CallableName != callableName)
        {
          myLogger.Warn(
            $"Found expression in PSI but function name is not matched: expected \"{callableName}\", found \"{callExpression.CallableName}\"");
          return null;
        }

        // This is the text of the whole node, for example the full `obj.P` reference for a
        // property getter, not just the name.
        return callExpression.Node.GetText();
      }
      
      return null;
    }

    /// <summary>
    /// Returns one DocumentRangeExpression per call site, in list order, carrying the node's range,
    /// its callable name, its text and the range of its main component, such as an operator sign or
    /// the invoked expression.
    /// </summary>
    public List<DocumentRangeExpression> GetExpressionList(IProjectFile file, ISolution solution, int startLine,
      int startCol, int endLine, int endCol)
    {
      if (!GetCallList(file, solution, startLine, startCol, endLine, endCol, out var list, out var isSafeResult))
        return null;

      if (!isSafeResult)
        return null;

      return list.Select(expr => new DocumentRangeExpression(expr.Node.GetDocumentRange(), expr.CallableName,
        expr.Node.GetText(), expr.MainComponentNode.GetDocumentRange())).ToList();
    }

    /// <summary>
    /// Finds the innermost invocation containing the position and climbs while the direct parent is
    /// also an invocation, so `GetFunc()()` resolves to the outer call. In `x.Foo().Bar()` the
    /// parent of `x.Foo()` is a reference expression, so the climb stops at `x.Foo()`.
    /// </summary>
    public DocumentRange GetExpressionRange(IProjectFile file, ISolution solution, int startLine, int startCol)
    {
      var psiFile = solution.PsiModules().GetPsiSourceFilesFor(file).FirstOrDefault();
      if (psiFile == null)
        return DocumentRange.InvalidRange;
      
      if (psiFile.GetPrimaryPsiFile() is not ICSharpFile cSharpFile)
        return DocumentRange.InvalidRange;
      
      var document = psiFile.Document;

      // The incoming line and column are treated as 1-based and shifted to the 0-based
      // DocumentCoords.
      var startOffset = document.GetOffsetByCoords(new DocumentCoords(startLine - 1, startCol - 1));
      var pos = new TreeOffset(startOffset);
      
      var current = cSharpFile.GetContainingNodeAt<IInvocationExpression>(pos);

      if (current == null)
        return DocumentRange.InvalidRange;
      
      IInvocationExpression result = current;
      
      var parent = current.Parent as IInvocationExpression;
      while (parent != null)
      {
        result = parent;
        parent = parent.Parent as IInvocationExpression;
      }
      
      return result.GetDocumentRange();
    }

    /// <summary>
    /// Returns false when no list could be built at all: no PSI source file, a primary file that is
    /// not C#, a line outside the document, or no node at the range. Returns true with isSafeResult
    /// false when the walk stopped at an unsupported construct. Both public callers treat these two
    /// cases the same way.
    /// </summary>
    private bool GetCallList(IProjectFile file, ISolution solution, int startLine, int startCol, int endLine,
      int endCol, out List<CallSiteExpression> result, out bool isSafeResult)
    {
      isSafeResult = false;
      result = null;

      var psiFilesFor = solution.PsiModules().GetPsiSourceFilesFor(file);
      var psiFile = psiFilesFor.FirstOrDefault();
      if (psiFile == null)
      {
        myLogger.Trace("No source file found, return");
        return false;
      }

      var document = psiFile.Document;

      if (psiFile.GetPrimaryPsiFile() is not ICSharpFile cSharpFile)
      {
        myLogger.Trace("Primary source file is not a ICSharpFile, return");
        return false;
      }

      int startOffset;
      int endOffset;
      
      try
      {
        // The offset is the line's start offset plus the column, both converted from 1-based
        // values. A line number outside the document throws ArgumentOutOfRangeException, which is
        // reported as failure.
        startOffset = document.GetLineStartOffset(startLine - 1) + startCol - 1;
        endOffset = document.GetLineStartOffset(endLine - 1) + endCol - 1;
      }
      catch (ArgumentOutOfRangeException)
      {
        return false;
      }

      var documentRange = new DocumentRange(document, new TextRange(startOffset, endOffset));
      // The whole subtree of the node covering the range is walked, so a range spanning a full
      // statement collects every call in it.
      var current = cSharpFile.FindNodeAt(documentRange);

      if (current == null)
      {
        myLogger.Trace("Can't find start node, return");
        return false;
      }

      // The list is created before the walk, so on failure it can hold partial entries; callers
      // ignore it when isSafeResult is false.
      result = new List<CallSiteExpression>();
      isSafeResult = ProcessTreeNode(current, result);

      return true;
    }

    /// <summary>
    /// Expressions and local variable declarations get their own handlers. Any other node, such as
    /// a statement or an argument list, is handled by walking its children in order. A leaf has no
    /// children and succeeds. The first child that fails stops the walk and makes every caller up
    /// the chain fail.
    /// </summary>
    private bool ProcessTreeNode(ITreeNode node, [NotNull] List<CallSiteExpression> list)
    {
      if (node is IExpression expressionNode)
        return ProcessExpressionNode(expressionNode, list);
      
      if (node is ILocalVariableDeclaration localVariableDeclarationNode)
        return ProcessLocalVariableDeclaration(localVariableDeclarationNode, list);
      
      foreach (var child in node.Children())
      {
        if (!ProcessTreeNode(child, list))
        {
          myLogger.Trace($"{node}'s child {child} failed to get expressions list, return");
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Walks the children first, so calls in the initializer come before the conversion entry. Then
    /// it records op_Implicit on the declaration when the implicit conversion from the
    /// initializer's type to the declared type is classified as LanguageDependent.
    /// </summary>
    private bool ProcessLocalVariableDeclaration([NotNull] ILocalVariableDeclaration node,
      [NotNull] List<CallSiteExpression> list)
    {
      foreach (var child in node.Children())
      {
        if (!ProcessTreeNode(child, list))
        {
          myLogger.Trace($"{node}'s child {child} failed to get expressions list, return");
          return false;
        }
      }

      // The conversion rule is checked before the initializer, so a declaration without an
      // initializer still fails when the rule is missing.
      if (!(node.Language.TypeConversionRule(node) is ICSharpTypeConversionRule typeConversionRule))
      {
        myLogger.Trace("ICSharpTypeConversionRule is null, return");
        return false;
      }
      
      // A declaration such as `int x;`, or one whose initializer is not an expression initializer,
      // adds nothing after its children.
      if (!(node.Initial is IExpressionInitializer initializer))
        return true;

      var operatorConversion =
        typeConversionRule.ClassifyImplicitConversionFromExpression(initializer.Value.GetExpressionType(), node.Type);
        
      if (operatorConversion.Kind == ConversionKind.LanguageDependent)
        list.Add(new CallSiteExpression(node, "op_Implicit", node));

      return true;
    }

    /// <summary>
    /// Visits the sub-expressions of a node before the node itself is classified. For a ternary,
    /// both branches are walked, and else-branch calls are listed before then-branch calls. Lambda
    /// bodies are skipped. For an object creation, the argument calls come first, then a ".ctor"
    /// entry whose main component is the type name, then the initializer's calls.
    /// </summary>
    private bool ProcessExpressionChildren(IExpression node, [NotNull] List<CallSiteExpression> list)
    {
      if (node is IConditionalTernaryExpression conditionalTernaryExpression)
      {
        if (!ProcessTreeNode(conditionalTernaryExpression.ConditionOperand, list))
        {
          myLogger.Trace($"{node}'s child {conditionalTernaryExpression.ConditionOperand} failed to get expressions list, return");
          return false;
        }

        if (!ProcessTreeNode(conditionalTernaryExpression.ElseResult, list))
        {
          myLogger.Trace($"{node}'s child {conditionalTernaryExpression.ElseResult} failed to get expressions list, return");
          return false;
        }

        return ProcessTreeNode(conditionalTernaryExpression.ThenResult, list);
      }

      if (node is ILambdaExpression)
      {
        // It should be callable but its closure parameter can have several steps in initial parameters setup so we just stop here for now
        return true;
      }

      if (node is IObjectCreationExpression objectCreationExpression)
      {
        foreach (var argument in objectCreationExpression.Arguments)
        {
          if (!ProcessTreeNode(argument, list))
          {
            myLogger.Trace("Breaking expression call sites list building during constructor arguments list processing");
            return false;
          }
        }

        // We just call a constructor so this call should maybe be considered as a safe one to evaluate
        list.Add(new CallSiteExpression(node, ".ctor", objectCreationExpression.TypeName));

        var cel = objectCreationExpression.Initializer;
        if (cel != null && !ProcessTreeNode(cel, list))
        {
          myLogger.Trace("Breaking expression call sites list building during initializer processing");
          return false;
        }

        return true;
      }

      // Every other expression kind walks all of its children in tree order.
      foreach (var child in node.Children())
      {
        if (!ProcessTreeNode(child, list))
        {
          myLogger.Trace($"{node}'s child {child} failed to get expressions list, return");
          return false;
        }
      }

      return true;
    }
    
    private bool ProcessExpressionNode(IExpression node, [NotNull] List<CallSiteExpression> list)
    {
      // Moves the setter entry to the end of the list so that it follows the calls on the
      // right-hand side. For `obj.P = Compute();` the children walk gives [set_P, Compute], and
      // the move gives [Compute, set_P]. With a user-defined conversion it gives [Compute,
      // op_Implicit, set_P].
      void PostProcessSetter(CallSiteExpression setterExpression)
      {
        list.Remove(setterExpression);
        list.Add(setterExpression);
      }

      if (!ProcessExpressionChildren(node, list))
      {
        myLogger.Trace($"{node} failed to get expressions list, return");
        return false;
      }
      if (node is ISuppressNullableWarningExpression) // "Expression!" as IUnaryExpression
        return true;

      if (node is IConditionalTernaryExpression) // IConditionalOperand has no operator functions to call
        return true;

      if (node is IIsExpression) // "Expression is Type", is generally safe and the logic is currently not supported
        return true;

      // Nodes such as `x!`, ternaries, `is` tests and `out var` declarations add no entry of their
      // own; their children were already walked.
      if (node is IDeclarationExpression)
        return true;

      if (node is IAssignmentExpression assignmentExpression)
      {
        var destinationExpression = assignmentExpression.Dest;
        // The setter is taken to be the last entry whose node lies inside the destination's
        // navigation range.
        var setterExpression = list.LastOrDefault(target =>
          destinationExpression.GetNavigationRange().Contains(target.Node.GetNavigationRange()));

        // The entry is moved only when its node is an expression whose access type includes Write.
        var isInProperty = setterExpression?.Node is IExpression setterNode && (setterNode.GetAccessType() & ExpressionAccessType.Write) != 0;

        if (!(node.Language.TypeConversionRule(node) is ICSharpTypeConversionRule typeConversionRule))
        {
          if (isInProperty)
            PostProcessSetter(setterExpression);
          
          myLogger.Trace($"{node} type conversion rule is not {nameof(ICSharpTypeConversionRule)}, return");
          return false;
        }

        var operatorConversion =
          typeConversionRule.ClassifyImplicitConversionFromExpression(assignmentExpression.Source.GetExpressionType(),
            destinationExpression.Type());
        
        // op_Implicit is recorded before the setter is moved, so the conversion is listed ahead of
        // the property write.
        if (operatorConversion.Kind == ConversionKind.LanguageDependent)
          list.Add(new CallSiteExpression(node, "op_Implicit", node));

        if (isInProperty)
          PostProcessSetter(setterExpression);
        
        return true;
      }

      // For `||`, `&&` and `??`, only their operand calls are listed. Every other binary node must
      // resolve to an ISignOperator, or the walk fails. A user-defined operator is always recorded
      // under its ShortName. A predefined operator is recorded only for string or decimal
      // operands, so `int + int` adds nothing.
      if (node is IBinaryExpression)
      {
        switch (node)
        {
          // This class can have no operands if children elements are constants but we don't want to support these cases
          case IConditionalOrExpression or IConditionalAndExpression:
            return true;
          case INullCoalescingExpression:
            myLogger.Trace($"{node} is {nameof(INullCoalescingExpression)}, returning...");
            return true;
          case IBinaryExpression binaryExpression:
          {
            var reference = binaryExpression.Reference;
            if (reference == null)
            {
              myLogger.Trace($"{node} is {nameof(IBinaryExpression)}, but there is no {nameof(IBinaryExpression.Reference)}, return");
              return false;
            }

            var resolve = reference.Resolve().DeclaredElement;

            if (resolve is ISignOperator signOperator)
            {
              if (signOperator.IsPredefined)
              {
                if (signOperator.Parameters.All(parameter => parameter.Type.IsString())) // string == || string !=
                {
                  if (signOperator is not PredefinedOperator predefinedSignedOperator)
                  {
                    myLogger.Trace($"Unknown predefined signed operator: {signOperator}, return");
                    return false;
                  }

                  // The sign text chooses the entry: comparisons use the predefined operator's
                  // ShortName, and `+` on strings is recorded as Concat. Any other string operator
                  // fails the walk.
                  var operatorSign = binaryExpression.OperatorSign.GetText();

                  switch (operatorSign)
                  {
                    case "<":
                    case "<=":
                    case ">":
                    case ">=":
                    case "==":
                    case "!=":
                      list.Add(new CallSiteExpression(node, predefinedSignedOperator.ShortName,
                        binaryExpression.OperatorSign));
                      break;
                    case "+":
                      list.Add(new CallSiteExpression(node, "Concat", binaryExpression.OperatorSign)); // Warning: for more than 2 arguments
                      break;
                    default:
                      myLogger.Trace($"Unknown string operator: {operatorSign}, return");
                      return false;
                  }

                  return true;
                }

                if (signOperator.Parameters.All(parameter => parameter.Type.IsDecimal()))
                {
                  list.Add(new CallSiteExpression(node, signOperator.ShortName, binaryExpression.OperatorSign));
                  return true;
                }

                return true;
              }

              list.Add(new CallSiteExpression(node, signOperator.ShortName, binaryExpression.OperatorSign));
              return true;
            }

            myLogger.Trace($"Unknown binary expression: {node}, return");
            return false;
          }
        }
      }

      if (node is IUnaryExpression)
      {
        // An await fails the whole walk, so any range containing one gives null from the public
        // methods.
        if (node is IAwaitExpression)
        {
          // Currently not supported
          myLogger.Trace($"{node} is {nameof(IAwaitExpression)}, return");
          return false;
        }
        
        switch (node)
        {
          // Checked and ok
          case ICastExpression castExpression:
            if (!(node.Language.TypeConversionRule(node) is ICSharpTypeConversionRule typeConversionRule))
            {
              myLogger.Trace($"{node}'s type conversion rule is null, return");
              return false;
            }
            
            // The conversion from the operand's type to the target type picks the entry:
            // LanguageDependent gives op_Implicit and ExplicitlyConvertible gives op_Explicit.
            // Boxing and unboxing add an entry only when decimal is on either side, for example
            // `(object)1m` gives op_Implicit. Other kinds, such as identity or numeric
            // conversions, add nothing.
            var operatorConversion = typeConversionRule.ClassifyConversionFromExpression(castExpression.Op.GetExpressionType(),
              castExpression.Type(), false);

            switch (operatorConversion.Kind)
            {
              case ConversionKind.LanguageDependent:
                list.Add(new CallSiteExpression(node, "op_Implicit", node));
                return true;
              case ConversionKind.ExplicitlyConvertible:
                list.Add(new CallSiteExpression(node, "op_Explicit", node));
                return true;
              case ConversionKind.Boxing:
                if (castExpression.Type().IsDecimal() || castExpression.Op.Type().IsDecimal())
                  list.Add(new CallSiteExpression(node, "op_Implicit", node));
                return true;
              case ConversionKind.Unboxing:
                if (castExpression.Type().IsDecimal() || castExpression.Op.Type().IsDecimal())
                  list.Add(new CallSiteExpression(node, "op_Explicit", node));
                return true;
              default: // Prevent producing pointless property getter calls
                return true;
            }
          // Checked and ok
          case IPostfixOperatorExpression postfixExpression:
            // Increment and decrement are recorded whatever the operand type, so `i++` on an int
            // also yields an op_Increment entry, with the operator sign as its main component.
            switch (postfixExpression.PostfixOperatorType)
            {
              case PostfixOperatorType.INCREMENT:
                list.Add(new CallSiteExpression(postfixExpression, "op_Increment", postfixExpression.OperatorSign));
                return true;
              case PostfixOperatorType.DECREMENT:
                list.Add(new CallSiteExpression(postfixExpression, "op_Decrement", postfixExpression.OperatorSign));
                return true;
              default:
                myLogger.Warn($"Unknown postfix operator type: {postfixExpression.PostfixOperatorType}");
                return false;
            }
          // Checked and ok
          case IPrefixOperatorExpression prefixExpression:
            // Prefix forms are handled the same way as postfix ones.
            switch (prefixExpression.PrefixOperatorType)
            {
              case PrefixOperatorType.INCREMENT:
                list.Add(new CallSiteExpression(prefixExpression, "op_Increment", prefixExpression.OperatorSign));
                break;
              case PrefixOperatorType.DECREMENT:
                list.Add(new CallSiteExpression(prefixExpression, "op_Decrement", prefixExpression.OperatorSign));
                break;
              default:
                myLogger.Warn($"Unknown postfix operator type: {prefixExpression.PrefixOperatorType}");
                return false;

            }
            // A prefix operator is fully handled here.
            return true;
        }

        // Object and array creations return here with no entry, because ProcessExpressionChildren
        // has already listed their constructor and sub-expression calls.
        if (node is IPrimaryExpression)
        {
          switch (node)
          {
            // Checked and ok
            case ICSharpLiteralExpression:
            case IParenthesizedExpression:
            case IThisExpression:
              return true;
            // We just call a constructor 
            case IObjectCreationExpression:
              // Done before since it can contain some more sub-expressions
              return true;
            case ICreationExpression:
              // This expression returns array of any size
              // Done before since it can contain some more sub-expressions
              return true;
            // Checked and ok
            case ITypeofExpression typeofExpression:
              // typeof is recorded as GetTypeFromHandle, with the typeof keyword as its main
              // component.
              list.Add(new CallSiteExpression(node, "GetTypeFromHandle", typeofExpression.TypeofKeyword));
              return true;
            case IInvocationExpression invocationExpression:
            {
              // nameof is a compile-time construct and records nothing.
              if (invocationExpression.IsNameofOperator())
                return true;
              
              // An invocation whose target does not resolve fails the walk. Otherwise the entry
              // uses the resolved element's ShortName and points its main component at the invoked
              // expression, so `list.Add(x)` gives "Add" with the range of `list.Add`.
              var invokedExpression = ((IInvocationExpression)node).Reference.Resolve().DeclaredElement;
              if (invokedExpression == null)
              {
                myLogger.Trace($"{invocationExpression} declared element is null, return");
                return false;
              }

              list.Add(new CallSiteExpression(node, invokedExpression.ShortName, invocationExpression.InvokedExpression));
              return true;
            }
            // Checked and ok
            case IReferenceExpression:
            {
              var referenceExpression = (IReferenceExpression)node;
              var containingExpression = referenceExpression.GetContainingExpression();
              // A name inside nameof adds no getter call.
              if (containingExpression is IInvocationExpression containingInvocation && containingInvocation.IsNameofOperator())
                return true;
              
              var resolveResult = referenceExpression.Reference.Resolve();
              if (!resolveResult.ResolveErrorType.IsAcceptable)
              {
                myLogger.Trace($"{resolveResult.ResolveErrorType} is not acceptable, return");
                return false;
              }
              
              var unknown = resolveResult.DeclaredElement;
              if (unknown == null)
              {
                myLogger.Trace($"{resolveResult} declared element is null, return");
                return false;
              }

              // These elements need no call of their own; for a method group, the enclosing
              // invocation records the call.
              if (unknown is IField or ILocalVariable or IParameter or IMethod or ILocalFunctionDeclaration or ITypeElement or INamespace)
                return true;
              
              if (unknown is IProperty)
              {
                // A plain read gives get_Name and a pure write gives set_Name. ReadWrite access,
                // as in `P++` or `P += 1`, adds nothing here.
                switch (referenceExpression.GetAccessType())
                {
                  case ExpressionAccessType.Read:
                  case ExpressionAccessType.Other: // default
                    list.Add(new CallSiteExpression(node, $"get_{unknown.ShortName}",
                      node)); // getter names conversion could be more refined
                    return true;
                  case ExpressionAccessType.Write:
                    list.Add(new CallSiteExpression(node, $"set_{unknown.ShortName}", node));
                    return true;
                  case ExpressionAccessType.ReadWrite:
                    return true;
                }
                
                myLogger.Trace($"{unknown} is unpredictable, return");
                return false;
              }
              
              // Any other resolved element, such as an event, stops the walk.
              myLogger.Trace($"{node} is unknown, return");
              return false;
            }
            // Checked and ok
            case IElementAccessExpression elementAccessExpression:
            {
              var unknown = elementAccessExpression.Reference.Resolve().DeclaredElement;
              if (unknown == null)
              {
                myLogger.Trace($"{node} declared element is null, return");
                return false;
              }

              // SpecialIndexer elements add no entry; any other resolved indexer gets a "get_"
              // entry covering the whole access.
              if (unknown is SpecialIndexer)
                return true;

              list.Add(new CallSiteExpression(node, $"get_{unknown.ShortName}",
                node)); // getter names conversion could be more refined
              
              return true;
            }
            // Checked and ok
            case ILambdaExpression:
              return true;
            // Checked and ok
            case ITupleExpression:
              return true;
            // Any primary expression not listed above stops the walk.
            default: // Unsupported nodes -- null forgiving, switch default, discard pattern, "this" and "base" typeof
              myLogger.Trace($"{node} is unknown {nameof(IPrimaryExpression)}, return");
              return false;
          }
        }

        if (node is IUnaryOperatorExpression unaryOperatorExpression)
        {
          // A unary operator node without a reference, or one that does not resolve to an
          // IOperator, fails the walk.
          if (unaryOperatorExpression.Reference == null)
          {
            myLogger.Trace($"{node}'s reference is null, return");
            return false;
          }

          var unknown = unaryOperatorExpression.Reference.Resolve().DeclaredElement;

          if (!(unknown is IOperator operatorElement))
          {
            myLogger.Trace($"{unaryOperatorExpression.Reference} is not a {nameof(IOperator)}, return");
            return false;
          }
            
          // Only user-defined unary operators are recorded here. A unary operator resolved to a
          // predefined operator adds no entry.
          if (!operatorElement.IsPredefined)
          {
            list.Add(new CallSiteExpression(node, operatorElement.ShortName,
              unaryOperatorExpression.OperatorSign));
          }

          return true;
        }

        // Pointer address-of and pointer indirection are not handled and end the walk.
        if (node is IUnsafeCodeAddressOfExpression)
        {
          myLogger.Trace($"{node} is {nameof(IUnsafeCodeAddressOfExpression)}, return");
          return false;
        }
        
        if (node is IUnsafeCodePointerIndirectionExpression)
        {
          myLogger.Trace($"{node} is {nameof(IUnsafeCodePointerIndirectionExpression)}, return");
          return false;
        }
      }

      // Reached by any expression kind not handled above, including unary expressions that matched
      // no branch.
      myLogger.Trace($"{node} is unknown {nameof(IExpression)}, return");
      return false;
    }

    /// <summary>
    /// One call site: Node is the whole expression whose text and range are reported, and
    /// CallableName is the member name the call would use, such as get_P, op_Implicit or .ctor.
    /// MainComponentNode is the narrower node whose range is reported separately, such as the
    /// operator sign, the invoked expression, the type name or the typeof keyword.
    /// </summary>
    private class CallSiteExpression
    {
      public ITreeNode MainComponentNode { get; }
      public ITreeNode Node { get; }
      public string CallableName { get; }

      public CallSiteExpression(ITreeNode node, string callableName, ITreeNode mainComponentNode)
      {
        MainComponentNode = mainComponentNode;
        Node = node;
        CallableName = callableName;
      }
    }
  }
}
