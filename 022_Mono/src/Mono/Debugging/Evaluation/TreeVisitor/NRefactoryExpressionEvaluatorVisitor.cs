/*
 * Evaluates C# expressions against a paused stack frame by walking a Roslyn syntax tree and
 * turning each node into a result. A result is a runtime value (RoleResult), a type (TypeResult)
 * or a namespace prefix (NamespaceResult), and every result shares one ContextHelper holding the
 * frame, options and value services. Primitive arithmetic and conversions run locally on boxed
 * values. Operator overloads, equality fallbacks, method calls, enum construction and Nullable
 * unwrapping are resolved by the method resolver and executed in the debuggee through the runtime
 * invocator. Lambdas inside casts and calls are compiled first, and their values are stored in a
 * per-node cache before the enclosing expression is evaluated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Diagnostics;
using MetadataLite.API;
using MetadataLite.Services;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using Microsoft.CSharp.RuntimeBinder;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation.NewGen.Compilation;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution;
using Mono.Debugging.Evaluation.OverloadResolution;
using Mono.Debugging.Evaluation.RuntimeInvocation;
using Mono.Debugging.Evaluation.TreeVisitor.LambdaCompilation;
using TypeSystem;
using TypeSystem.KnownTypes;
using TypeSystem.KnownTypes.Predefined;

namespace Mono.Debugging.Evaluation.TreeVisitor
{
  /// <remarks>
  /// Follows visitor pattern.
  /// </remarks>
  internal class NRefactoryExpressionEvaluatorVisitor<TValue> : CSharpSyntaxVisitor<NRefactoryExpressionEvaluatorVisitor<TValue>.TreeVisitorResult>
    where TValue : class
  {
    private readonly IImportedNamespacesProvider myNamespacesProvider;
    private readonly IDebuggerMethodResolver myMethodResolver;
    private readonly IRuntimeInvocator<TValue> myRuntimeInvocator;
    private readonly IRoslynReferencesProvider myRoslynReferencesProvider;

    /// <summary>
    /// Built once per visitor and handed to every result object, so all results read the same
    /// frame, options and facade when they later resolve children or values.
    /// </summary>
    private readonly ContextHelper myContext;

    /// <summary>
    /// Keyed by syntax node instance. The lambda compilation path writes compiled lambda values
    /// here, and callers read it through TryGetValueFromCache.
    /// </summary>
    private readonly Dictionary<ExpressionSyntax, TreeVisitorResult> myCachedValues;

    public NRefactoryExpressionEvaluatorVisitor(IStackFrame stackFrame, IEvaluationOptions options,
      IValueServicesFacade<TValue> facade,
      IImportedNamespacesProvider namespacesProvider,
      IDebuggerMethodResolver methodResolver,
      IRuntimeInvocator<TValue> runtimeInvocator, IRoslynReferencesProvider roslynReferencesProvider)
    {
      // Every Create*Result helper goes through this context, so it must exist before any node is
      // visited.
      myContext = new ContextHelper(stackFrame, options, facade);
      
      myNamespacesProvider = namespacesProvider;
      myMethodResolver = methodResolver;
      myRuntimeInvocator = runtimeInvocator;
      myRoslynReferencesProvider = roslynReferencesProvider;

      myCachedValues = new Dictionary<ExpressionSyntax, TreeVisitorResult>();
    }

    /// <summary>
    /// Returns rather than throws, so call sites write "throw ParseError(...)". The format
    /// arguments are handed to EvaluatorException together with the message.
    /// </summary>
    private static Exception ParseError(string message, params object[] args)
    {
      return new EvaluatorException(message, args);
    }

    private static Exception NotSupported()
    {
      return new NotSupportedExpressionException();
    }

    [NotNull]
    private static string ResolveTypeName([NotNull] TypeSyntax type)
    {
      // Used for error text and namespace fallback names only, not for lookup. For example,
      // "global::System.String" becomes "System.String"; names without the prefix pass through
      // unchanged.
      var typeName = type.ToString();
      if (typeName.StartsWith("global::", StringComparison.Ordinal))
        typeName = typeName.Substring("global::".Length);
      return typeName;
    }

    /// <summary>
    /// Relies on dynamic dispatch, so the C# runtime binder picks the operator for the boxed
    /// value's real type. For example, ~ on a boxed int yields an int, and - on a boxed double
    /// yields a double. originChangedValue is non-null only for the four ++/-- forms, and the
    /// caller writes it back to the operand's storage.
    /// </summary>
    [CanBeNull]
    private static object EvaluateUnaryOperation(SyntaxKind syntaxKind, [CanBeNull] object v, out object originChangedValue)
    {
      originChangedValue = null;
      try
      {
        switch (syntaxKind)
        {
          case SyntaxKind.LogicalNotExpression:
            return !((dynamic)v);
          case SyntaxKind.BitwiseNotExpression:
            return ~((dynamic)v);
          case SyntaxKind.UnaryMinusExpression:
            return -((dynamic)v);
          case SyntaxKind.UnaryPlusExpression:
            return +((dynamic)v);
          // Prefix forms return the updated value and report the same value as the change. With v
          // = 5, ++ returns 6 and originChangedValue is 6.
          case SyntaxKind.PreIncrementExpression:
          {
            dynamic value = v;
            originChangedValue = v = ++value;
            return originChangedValue;
          }
          case SyntaxKind.PreDecrementExpression:
          {
            dynamic value = v;
            originChangedValue = v = --value;
            return originChangedValue;
          }
          // Postfix forms return the value before the change but report the updated one. With v =
          // 5, the result is 5 while originChangedValue is 6, so the variable ends up at 6.
          case SyntaxKind.PostIncrementExpression:
          {
            var originValue = v;
            dynamic value = v;
            v = ++value;
            originChangedValue = v;
            return originValue;
          }
          case SyntaxKind.PostDecrementExpression:
          {
            var originValue = v;
            dynamic value = v;
            v = --value;
            originChangedValue = v;
            return originValue;
          }
          case SyntaxKind.PointerIndirectionExpression:
            throw ParseError("Operator * is not supported");
          case SyntaxKind.AddressOfExpression:
            throw ParseError("Operator & is not supported");
          case SyntaxKind.AwaitExpression:
            throw ParseError("Operator 'await' is not supported");
          default:
            throw new ArgumentOutOfRangeException($"Unsupported unary operation '{syntaxKind}'");
        }
      }
      catch (RuntimeBinderException e)
      {
        throw ParseError(e.Message);
      }
    }

    /// <summary>
    /// Operands are boxed primitives already unwrapped from enums and nullables by the caller.
    /// Dynamic dispatch applies C#'s numeric promotion rules, so a byte plus an int produces an
    /// int. Both failures are reported as synthetic exceptions named after the CLR exception, so
    /// the user sees them as if thrown during evaluation. An integer 1 / 0 ends up as a
    /// "DivideByZeroException".
    /// </summary>
    [CanBeNull]
    private static object EvaluateBinaryOperation(SyntaxKind op, [CanBeNull] object v1, [CanBeNull] object v2)
    {
      try
      {
        switch (op)
        {
          case SyntaxKind.BitwiseAndExpression:
            return (dynamic)v1 & (dynamic)v2;
          case SyntaxKind.BitwiseOrExpression:
            return (dynamic)v1 | (dynamic)v2;
          case SyntaxKind.LogicalAndExpression:
            return (dynamic)v1 && (dynamic)v2;
          case SyntaxKind.LogicalOrExpression:
            return (dynamic)v1 || (dynamic)v2;
          case SyntaxKind.ExclusiveOrExpression:
            return (dynamic)v1 ^ (dynamic)v2;
          case SyntaxKind.GreaterThanExpression:
            return (dynamic)v1 > (dynamic)v2;
          case SyntaxKind.GreaterThanOrEqualExpression:
            return (dynamic)v1 >= (dynamic)v2;
          case SyntaxKind.EqualsExpression:
            return (dynamic)v1 == (dynamic)v2;
          case SyntaxKind.NotEqualsExpression:
            return (dynamic)v1 != (dynamic)v2;
          case SyntaxKind.LessThanExpression:
            return (dynamic)v1 < (dynamic)v2;
          case SyntaxKind.LessThanOrEqualExpression:
            return (dynamic)v1 <= (dynamic)v2;
          case SyntaxKind.AddExpression:
            return (dynamic)v1 + (dynamic)v2;
          case SyntaxKind.SubtractExpression:
            return (dynamic)v1 - (dynamic)v2;
          case SyntaxKind.MultiplyExpression:
            return (dynamic)v1 * (dynamic)v2;
          case SyntaxKind.DivideExpression:
            return (dynamic)v1 / (dynamic)v2;
          case SyntaxKind.ModuloExpression:
            return (dynamic)v1 % (dynamic)v2;
          case SyntaxKind.LeftShiftExpression:
            return (dynamic)v1 << (dynamic)v2;
          case SyntaxKind.RightShiftExpression:
            return (dynamic)v1 >> (dynamic)v2;
          case SyntaxKind.CoalesceExpression:
            // Coalescing is decided on the local boxed objects: v2 is returned only when v1 is a
            // null reference.
            return v1 ?? v2;
          default:
            throw new ArgumentOutOfRangeException($"Unsupported binary operation '{op}'");
        }
      }
      catch (RuntimeBinderException e)
      {
        throw new SyntheticEvaluatorExceptionThrownException("RuntimeBinderException", e.Message);
      }
      catch (DivideByZeroException e)
      {
        throw new SyntheticEvaluatorExceptionThrownException("DivideByZeroException", e.Message);
      }
    }

    /// <summary>
    /// Decides == (negate false) or != (negate true) for operands that are not primitives or enums.
    /// Two nulls are equal and a single null is unequal, without calling into the debuggee.
    /// Otherwise it looks for a user-defined op_Equality/op_Inequality on the left type, then on
    /// the right type. When none exists it falls back to the static Equals or ReferenceEquals on
    /// System.Object. The chosen method is then invoked in the debuggee.
    /// </summary>
    private bool CheckEquality(bool negate, RoleResult value1, RoleResult value2)
    {
      if (value1.IsNull && value2.IsNull)
      {
        return !negate;
      }

      if (value1.IsNull || value2.IsNull)
      {
        return negate;
      }

      var methodName = negate ? "op_Inequality" : "op_Equality";
      IReifiedType[] signature = {value1.ReifiedType, value2.ReifiedType};
      var arguments = new[] {value1.Value, value2.Value};

      var ownMethod = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, methodName, value1.ReifiedType,
        EmptyArray<IReifiedType>.Instance, signature, BindingFlags.Static | BindingFlags.Public);

      // A user-defined operator already computes the requested sense (op_Inequality for !=), so
      // negate is cleared to stop the result being inverted a second time.
      if (ownMethod.IsSuccess())
      {
        negate = false;
      }
      else
      {
        ownMethod = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, methodName, value2.ReifiedType,
          EmptyArray<IReifiedType>.Instance, signature, BindingFlags.Static | BindingFlags.Public);

        if (ownMethod.IsSuccess())
        {
          negate = false;
        }
        else
        {
          // Value types are compared by value through Equals and reference types by identity
          // through ReferenceEquals. The method is resolved on System.Object of the frame's app
          // domain. negate is kept here, so for != on two distinct objects without operators
          // ReferenceEquals returns false and the method returns true.
          methodName = value1.ReifiedType.MetadataType.IsRuntimeValueType() ? "Equals" : "ReferenceEquals";
          IReifiedType<TValue> objectType = myContext.Facade.KnownTypes.ForDomain(myContext.StackFrame.GetAppDomainId()).Object.ReifiedType;
          ownMethod = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, methodName, objectType,
            EmptyArray<IReifiedType>.Instance, signature, BindingFlags.Static | BindingFlags.Public);
        }
      }

      TValue result = myRuntimeInvocator.RuntimeInvoke(myContext.StackFrame, myContext.Options, ownMethod.ToStaticCallInfo(arguments)).Result;

      // The raw debuggee result is wrapped in a simple reference only to read it back as a local
      // bool.
      var resultBool = myContext.CreateSimpleValueReference(result).AsPrimitive(myContext.Options).GetPrimitive<bool>();
      return !negate ? resultBool : !resultBool;
    }

    /// <summary>
    /// Maps the syntax kind to the CLR special name of a user-defined operator and invokes it as a
    /// static call with both operand values. The search tries the left operand's runtime type
    /// first, then the right's, with the signature (left type, right type). For example, a + b on
    /// two Vector values resolves op_Addition(Vector, Vector) on Vector. Kinds with no entry
    /// (&amp;&amp;, ||, ??) and a failed search both give "Invalid operands".
    /// </summary>
    private TreeVisitorResult EvaluateOverloadedOperator(SyntaxKind op, RoleResult value1, RoleResult value2)
    {
      var args = new[] {value1.Value, value2.Value};
      IReifiedType[] sig = new[] {value1.ReifiedType, value2.ReifiedType};

      string operatorMethodName = op switch
        {
          SyntaxKind.BitwiseAndExpression => "op_BitwiseAnd",
          SyntaxKind.BitwiseOrExpression => "op_BitwiseOr",
          SyntaxKind.ExclusiveOrExpression => "op_ExclusiveOr",
          SyntaxKind.GreaterThanExpression => "op_GreaterThan",
          SyntaxKind.GreaterThanOrEqualExpression => "op_GreaterThanOrEqual",
          SyntaxKind.EqualsExpression => "op_Equality",
          SyntaxKind.NotEqualsExpression => "op_Inequality",
          SyntaxKind.LessThanExpression => "op_LessThan",
          SyntaxKind.LessThanOrEqualExpression => "op_LessThanOrEqual",
          SyntaxKind.AddExpression => "op_Addition",
          SyntaxKind.SubtractExpression => "op_Subtraction",
          SyntaxKind.MultiplyExpression => "op_Multiply",
          SyntaxKind.DivideExpression => "op_Division",
          SyntaxKind.ModuloExpression => "op_Modulus",
          SyntaxKind.LeftShiftExpression => "op_LeftShift",
          SyntaxKind.RightShiftExpression => "op_RightShift",
          _ => null
        };

      if (operatorMethodName == null)
      {
        throw ParseError("Invalid operands in binary operator.");
      }

      var resolveResult = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, operatorMethodName,
        value1.ReifiedType, EmptyArray<IReifiedType>.Instance, sig, BindingFlags.Static | BindingFlags.Public);
      if (!resolveResult.IsSuccess())
      {
        resolveResult = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, operatorMethodName,
          value2.ReifiedType, EmptyArray<IReifiedType>.Instance, sig, BindingFlags.Static | BindingFlags.Public);
      }

      if (!resolveResult.IsSuccess())
      {
        throw ParseError("Invalid operands in binary operator.");
      }

      TValue result = myRuntimeInvocator.RuntimeInvoke(myContext.StackFrame, myContext.Options, resolveResult.ToStaticCallInfo(args)).Result;
      return myContext.CreateRoleResult(result);
    }

    /// <summary>
    /// Central binary dispatcher, also used by compound assignment. The right side arrives as
    /// syntax rather than a value so &amp;&amp; and || can skip evaluating it. Checks run in a
    /// fixed order: short-circuit logic, Nullable unwrapping, string rules, object equality and
    /// overloads, bool-only operators, then enum and primitive arithmetic. Reordering them changes
    /// which rule claims mixed operands, such as a string compared with null.
    /// </summary>
    private TreeVisitorResult EvaluateBinaryOperatorExpression(SyntaxKind op, TreeVisitorResult left, [NotNull] ExpressionSyntax rightExp)
    {
      var leftRole = left.AsRole;

      if (op == SyntaxKind.LogicalAndExpression)
      {
        // The left operand must read as a bool primitive; any other value yields null here and is
        // reported as an error.
        bool? condition = leftRole.Reference.AsPrimitiveSafe(myContext.Options)?.GetPrimitiveSafe<bool>();
        if (condition is null)
        {
          throw ParseError("Left operand of logical And must be a boolean.");
        }

        // When the left side is false the right expression is never visited, so calls or
        // assignments in it do not run. With x = null, "x != null && x.Foo()" never invokes Foo.
        if (!condition.Value)
        {
          return myContext.CreateBoolRoleResult(false);
        }

        // The right value is returned itself rather than a fresh bool, after checking that its
        // metadata type is Boolean. A type or namespace result gives null from AsRole and is
        // rejected.
        var rightValue = rightExp.AcceptVisitorIfNeeded(this).AsRole;
        if (rightValue is null || !rightValue.ReifiedType.MetadataType.IsBoolean())
        {
          throw ParseError("Right operand of logical And must be a boolean.");
        }

        return rightValue;
      }

      // Mirror of the And branch: a true left side returns true without visiting the right
      // expression.
      if (op == SyntaxKind.LogicalOrExpression)
      {
        bool? condition = leftRole.Reference.AsPrimitiveSafe(myContext.Options)?.GetPrimitiveSafe<bool>();
        if (condition is null)
        {
          throw ParseError("Left operand of logical Or must be a boolean.");
        }

        if (condition.Value)
        {
          return myContext.CreateBoolRoleResult(true);
        }

        var rightValue = rightExp.AcceptVisitorIfNeeded(this).AsRole;
        if (rightValue is null || !rightValue.ReifiedType.MetadataType.IsBoolean())
        {
          throw ParseError("Right operand of logical Or must be a boolean.");
        }

        return rightValue;
      }

      RoleResult right = rightExp.AcceptVisitorIfNeeded(this).AsRole;

      // handle nullable comparison
      if (leftRole.IsNullable && leftRole.IsNotNull)
      {
        if (right.IsNull)
        {
          switch (op)
          {
            case SyntaxKind.EqualsExpression:
              return myContext.CreateBoolRoleResult(false);
            case SyntaxKind.NotEqualsExpression:
              return myContext.CreateBoolRoleResult(true);
          }
        }

        leftRole = myContext.GetNullableValue(leftRole);
      }

      // Same handling with the sides swapped, so "null == x" behaves like "x == null".
      if (right.IsNullable && right.IsNotNull)
      {
        if (leftRole.IsNull)
        {
          switch (op)
          {
            case SyntaxKind.EqualsExpression:
              return myContext.CreateBoolRoleResult(false);
            case SyntaxKind.NotEqualsExpression:
              return myContext.CreateBoolRoleResult(true);
          }
        }

        right = myContext.GetNullableValue(right);
      }

      // String rules apply when either side is a string. For +, AsString is used on both sides: a
      // primitive contributes its ToString text and any other object its type's full name, so "a"
      // + 5 gives "a5". A null side is skipped, and with both sides null the result is a null
      // string.
      if (leftRole.IsString || right.IsString)
      {
        string value = null;
        switch (op)
        {
          case SyntaxKind.AddExpression:
            if (!leftRole.IsNull && !right.IsNull)
            {
              string v1 = leftRole.AsString, v2 = right.AsString;
              value = v1 + v2;
            }
            else if (!leftRole.IsNull)
            {
              value = leftRole.AsString;
            }
            else if (!right.IsNull)
            {
              value = right.AsString;
            }

            return myContext.CreateStringRoleResult(value);
          case SyntaxKind.EqualsExpression:
          {
            // Strings are compared by content here, not by reference, but only when both sides are
            // strings or null. A string compared with another object falls through to the object
            // equality path below.
            if ((leftRole.IsNull || leftRole.IsString) && (right.IsNull || right.IsString))
            {
              return myContext.CreateBoolRoleResult(leftRole.AsString == right.AsString);
            }

            break;
          }
          case SyntaxKind.NotEqualsExpression:
          {
            if ((leftRole.IsNull || leftRole.IsString) && (right.IsNull || right.IsString))
            {
              return myContext.CreateBoolRoleResult(leftRole.AsString != right.AsString);
            }

            break;
          }
        }
      }

      // Covers a null left side or a left object that is neither primitive nor enum. == and != go
      // through CheckEquality. Any other operator uses a user-defined overload when both sides are
      // non-null. Otherwise the null operand falls through and is rejected at the bool/null check
      // further down.
      if (leftRole.IsNull || (!leftRole.IsPrimitive && !leftRole.IsEnum))
      {
        switch (op)
        {
          case SyntaxKind.EqualsExpression:
            return myContext.CreateBoolRoleResult(CheckEquality(false, leftRole, right));

          case SyntaxKind.NotEqualsExpression:
            return myContext.CreateBoolRoleResult(CheckEquality(true, leftRole, right));
          default:
          {
            if (!leftRole.IsNull && !right.IsNull)
            {
              return EvaluateOverloadedOperator(op, leftRole, right);
            }

            break;
          }
        }
      }

      // Both sides readable as bool: ^, == and != are computed locally. & and | on bools are not
      // handled here and fall through to the check that rejects bool operands.
      var cond1 = leftRole.Reference.AsPrimitiveSafe(myContext.Options)?.GetPrimitiveSafe<bool>();
      var cond2 = right.Reference.AsPrimitiveSafe(myContext.Options)?.GetPrimitiveSafe<bool>();
      if (cond1.HasValue && cond2.HasValue)
      {
        switch (op)
        {
          case SyntaxKind.ExclusiveOrExpression:
            return myContext.CreateBoolRoleResult(cond1.Value ^ cond2.Value);
          case SyntaxKind.EqualsExpression:
            return myContext.CreateBoolRoleResult(cond1.Value == cond2.Value);
          case SyntaxKind.NotEqualsExpression:
            return myContext.CreateBoolRoleResult(cond1.Value != cond2.Value);
        }
      }

      // Anything still null or bool at this point has no arithmetic meaning, so it is rejected
      // before dynamic dispatch could produce a binder error.
      if (leftRole.IsNull || right.IsNull || leftRole.FullName == typeof(bool).FullName || right.FullName == typeof(bool).FullName)
      {
        throw ParseError("Invalid operands in binary operator.");
      }

      // Only & and | between two enums keep an enum result. Every other operator on enums works on
      // their underlying numbers and returns a plain primitive.
      bool isBinaryLogicalOperator = leftRole.IsEnum && right.IsEnum && (op == SyntaxKind.BitwiseAndExpression || op == SyntaxKind.BitwiseOrExpression);

      RoleResult leftPrimitive = leftRole;
      RoleResult rightPrimitive = right;

      // Enums are replaced by their underlying value as a long. Comparing Color.Red with Color.Red
      // therefore becomes a long == long comparison, giving true.
      if (leftRole.IsEnum)
      {
        leftPrimitive = myContext.CreatePrimitiveRoleResult(leftRole.EnumValue);
      }

      if (right.IsEnum)
      {
        rightPrimitive = myContext.CreatePrimitiveRoleResult(right.EnumValue);
      }

      if (leftPrimitive.IsPrimitive && rightPrimitive.IsPrimitive)
      {
        var v1 = leftPrimitive.Reference.AsPrimitive(myContext.Options).GetPrimitive();
        var v2 = rightPrimitive.Reference.AsPrimitive(myContext.Options).GetPrimitive();

        var resultOfOperation = EvaluateBinaryOperation(op, v1, v2);

        // For example, Access.Read (1) | Access.Write (2) computes 3L locally and rebuilds it as
        // an enum of the left operand's type through Enum.ToObject in the debuggee.
        if (isBinaryLogicalOperator)
        {
          var longValue = Convert.ToInt64(resultOfOperation);
          return myContext.CreateEnumRoleResult(leftRole.ReifiedType, longValue);
        }

        return myContext.CreatePrimitiveRoleResult(resultOfOperation);
      }

      // Reached when a primitive meets an object that is not primitive, such as 5 + someObject.
      throw ParseError("Invalid operands in binary operator");
    }

    /// <summary>
    /// Builds a dotted type name from nested member accesses and fills args with resolved type
    /// arguments in order. A generic member name appends its CLR arity suffix to the combined name.
    /// null means the expression is not a plain name chain or a type argument could not be
    /// resolved.
    /// </summary>
    private string ResolveType(MemberAccessExpressionSyntax mre, List<IReifiedType> args)
    {
      string typeName;
      // Recursion walks to the leftmost name first, so type arguments are appended to args in the
      // order they appear. For System.Collections.Generic.List<int> the inner levels build
      // "System.Collections.Generic". The last level adds "List`1" and puts the resolved int type
      // into args.
      if (mre.Expression is MemberAccessExpressionSyntax leftMre)
      {
        typeName = ResolveType(leftMre, args);
      }
      else if (mre.Expression is SimpleNameSyntax name)
      {
        typeName = name.Identifier.Text;
      }
      else
      {
        return null;
      }

      var nameWithoutGenerics = typeName + "." + mre.Name.Identifier.Text;

      if (mre.Name is GenericNameSyntax lgs)
      {
        var generics = lgs.TypeArgumentList.Arguments;
        if (generics.Count > 0)
        {
          nameWithoutGenerics = nameWithoutGenerics + "`" + generics.Count;
          foreach (TypeSyntax generic in generics)
          {
            var type = generic.Resolve<TValue>(myContext.StackFrame);
            // One unresolvable type argument aborts the whole name, so the caller reports the full
            // expression as unresolved.
            if (type == null)
              return null;

            args.Add(type);
          }
        }
      }

      return nameWithoutGenerics;
    }

    /// <summary>
    /// Resolves the combined name and its type arguments through the frame's type lookup. null
    /// means either the chain shape was unsupported or no type matched.
    /// </summary>
    private IReifiedType ResolveType(MemberAccessExpressionSyntax mre)
    {
      var list = new List<IReifiedType>();
      var typeName = ResolveType(mre, list);

      if (typeName is null)
      {
        return null;
      }

      return myContext.StackFrame.GetType(typeName, list.ToArray());
    }

    public bool TryGetValueFromCache(ExpressionSyntax expr, out TreeVisitorResult value)
    {
      return myCachedValues.TryGetValue(expr, out value);
    }

    /// <summary>
    /// Overwrites any earlier entry for the same node, so recompiling a lambda replaces its cached
    /// value.
    /// </summary>
    public void AddOrUpdateValueToCache(ExpressionSyntax expr, TreeVisitorResult value)
    {
      myCachedValues[expr] = value;
    }

    /// <summary>
    /// Drops every cached node value, including compiled lambdas, so they are evaluated again on
    /// the next visit.
    /// </summary>
    public void ClearCache()
    {
      myCachedValues.Clear();
    }

    /// <summary>
    /// The right side must resolve to a type. If the left value's type, or any of its base types or
    /// interfaces, has the same full name as the target, the value is returned unchanged. Otherwise
    /// the result is a null reference typed as the target, matching the C# rule that a failed "as"
    /// yields null.
    /// </summary>
    public TreeVisitorResult VisitAsExpression(BinaryExpressionSyntax asExpression)
    {
      var typeResult = asExpression.Right.AcceptVisitorIfNeeded(this).AsType;

      if (typeResult == null)
      {
        throw ParseError("Invalid type in cast.");
      }

      var role = asExpression.Left.AcceptVisitorIfNeeded(this).AsRole;

      if (role.IsNull)
      {
        myContext.Facade.ValueFactory.CreateNullReference(myContext.StackFrame, myContext.Options, typeResult.ReifiedType.MetadataType);
      }

      if (role.IsInstanceOf(typeResult))
      {
        return role;
      }

      var nullValue = myContext.Facade.ValueFactory.CreateNullReference(myContext.StackFrame, myContext.Options, typeResult.ReifiedType.MetadataType);
      return myContext.CreateRoleResult(nullValue);
    }

    public override TreeVisitorResult VisitBinaryExpression(BinaryExpressionSyntax binaryOperatorExpression)
    {
      // 'as' and 'is' are also BinaryExpressionSyntax, but their right side is a type rather than
      // a value, so they are split off before the generic operator path.
      if (binaryOperatorExpression.Kind() == SyntaxKind.AsExpression)
      {
        return VisitAsExpression(binaryOperatorExpression);
      }

      if (binaryOperatorExpression.Kind() == SyntaxKind.IsExpression)
      {
        return VisitIsExpression(binaryOperatorExpression);
      }

      // The left side is evaluated before the right, which the short-circuit rules in
      // EvaluateBinaryOperatorExpression depend on.
      var left = binaryOperatorExpression.Left.AcceptVisitorIfNeeded(this);
      return EvaluateBinaryOperatorExpression(binaryOperatorExpression.Kind(), left, binaryOperatorExpression.Right);
    }

    /// <summary>
    /// Converts a primitive or enum value to the target type. null means no conversion was made:
    /// the source is not a primitive or enum, or already has exactly the target metadata type.
    /// Callers then use the original value. With implicitAllowedOnly set (plain assignment), only
    /// conversions involving an enum on either side are refused. For example, assigning the int 5
    /// to a long field converts it with Conv(5, I8) to 5L.
    /// </summary>
    [CanBeNull]
    private RoleResult TryConvert(TreeVisitorResult sourceValueResult, [NotNull] IReifiedType<TValue> targetType, bool implicitAllowedOnly)
    {
      RoleResult roleResult = sourceValueResult.AsRole;

      if (roleResult != null)
      {
        if (roleResult.IsPrimitive || roleResult.IsEnum)
        {
          var reifiedType = roleResult.ReifiedType;
          var sourceType = reifiedType.MetadataType;

          if (sourceType.Equals(targetType.MetadataType))
          {
            return null;
          }

          if (sourceType.IsEnum || targetType.MetadataType.IsEnum)
          {
            if (implicitAllowedOnly)
            {
              throw ParseError("Cannot implicitly convert " + sourceType.FullName + " to " + targetType.MetadataType.FullName);
            }
          }

          var primitive = GetPrimitiveValue(roleResult);

          if (targetType.MetadataType.IsEnum)
          {
            try
            {
              // Enum targets go through a 64-bit intermediate and are then built with
              // Enum.ToObject in the debuggee. Conversion failures keep the CLR exception type
              // name, such as an overflow, in the synthetic exception.
              var value = (long)ClrArithmetic.Instance.Conv(primitive, ElementType.I8);
              return myContext.CreateEnumRoleResult(targetType, value);
            }
            catch (Exception e)
            {
              throw new SyntheticEvaluatorExceptionThrownException(e.GetType().FullName, e.Message);
            }
          }

          try
          {
            // Non-enum targets are converted by the CLR element type of the target, such as I4 for
            // int or R8 for double, using the local arithmetic helper.
            var elementType = targetType.MetadataType.GetMetadataElementType();
            var value = ClrArithmetic.Instance.Conv(primitive, elementType);
            return myContext.CreatePrimitiveRoleResult(value);
          }
          catch (Exception e)
          {
            throw new SyntheticEvaluatorExceptionThrownException(e.GetType().FullName, e.Message);
          }
        }
      }

      return null;
    }

    /// <summary>
    /// Steps run in order: resolve the target type; precompile a lambda operand so its value is
    /// cached; evaluate the operand; then try identity, enum construction and numeric conversion.
    /// Anything left over becomes an InvalidCastException reported as thrown by the evaluation.
    /// </summary>
    public override TreeVisitorResult VisitCastExpression(CastExpressionSyntax castExpression)
    {
      // Reads a primitive or enum as a long. Convert.ToInt64 can throw for values out of range,
      // such as a large ulong.
      long GetValueAsLong(RoleResult roleResult)
      {
        var v = GetPrimitiveValue(roleResult);
        return Convert.ToInt64(v);
      }

      var typeResult = castExpression.Type.AcceptVisitorIfNeeded(this).AsType;
      if (typeResult == null)
      {
        throw ParseError("Invalid type in cast.");
      }

      // Explicit lambda conversion.
      if (ExpressionHelper.IsLambda(castExpression.Expression))
      {
        // The compiler evaluates the lambda with the cast's target type and stores the resulting
        // values in this visitor's cache through ProcessLambdaCompilationResult before the operand
        // is visited.
        CompilationResult<TValue> compilationResult = CastExpressionLambdaCompiler<TValue>.Compile(myContext.StackFrame, myContext.Options, this, 
          castExpression, myContext.Facade, myRoslynReferencesProvider, myNamespacesProvider);
        ProcessLambdaCompilationResult(compilationResult);
      }

      var exprResult = castExpression.Expression.AcceptVisitorIfNeeded(this);

      // A value already of the target type, or of a subtype matched by full name, is returned
      // unchanged, as a reference cast would do.
      if (exprResult.AsRole.IsInstanceOf(typeResult))
      {
        return exprResult;
      }

      // For example, (Color)2 takes the primitive 2 as a long and asks the debuggee's
      // Enum.ToObject for the matching Color value.
      if (typeResult.IsEnum)
      {
        if (exprResult.AsRole.IsEnum || exprResult.AsRole.IsPrimitive)
        {
          // Assigning an enum to another type - make sure to access the actual enum value rather than simply ToString()-ing the mirror.
          var val = GetValueAsLong(exprResult.AsRole);
          return myContext.CreateEnumRoleResult(typeResult.ReifiedType, val);
        }
      }

      // implicitAllowedOnly is false here, so explicit casts such as (int)someLong or between
      // enums are permitted.
      var convertedRole = TryConvert(exprResult, typeResult.ReifiedType, false);
      if (convertedRole != null)
      {
        return convertedRole;
      }

      throw new SyntheticEvaluatorExceptionThrownException("InvalidCastException", new InvalidCastException().Message);
    }

    /// <summary>
    /// Turns a primitive or enum role into a local boxed value: primitives as their own type, and
    /// enums as their underlying value as a long. Any other role raises a synthetic
    /// InvalidCastException.
    /// </summary>
    private object GetPrimitiveValue(RoleResult roleResult)
    {
      if (roleResult.IsPrimitive)
      {
        return roleResult.Reference.AsPrimitive(myContext.Options).GetPrimitive();
      }
      else if (roleResult.IsEnum)
      {
        return ((IMutableToObjectValueRole<TValue>)roleResult.Role).ToObject().GetEnumValueAsLong(myContext.Options);
      }
      else
      {
        throw new SyntheticEvaluatorExceptionThrownException("InvalidCastException", new InvalidCastException().Message);
      }
    }

    /// <summary>
    /// Only the selected branch is visited, so side effects in the other branch do not happen. The
    /// condition must be a value; a type or namespace is rejected as unsupported.
    /// </summary>
    public override TreeVisitorResult VisitConditionalExpression(ConditionalExpressionSyntax conditionalExpression)
    {
      var conditionResult = conditionalExpression.Condition.AcceptVisitorIfNeeded(this).AsRole;
      if (conditionResult == null)
      {
        throw NotSupported();
      }

      if (conditionResult.Reference.AsPrimitive(myContext.Options).GetPrimitive<bool>())
      {
        return conditionalExpression.WhenTrue.AcceptVisitorIfNeeded(this);
      }
      else
      {
        return conditionalExpression.WhenFalse.AcceptVisitorIfNeeded(this);
      }
    }

    /// <summary>
    /// Handles a?.b and similar. A null left value is returned as the result of the whole
    /// expression. A member binding (.b) is resolved directly on the left value through GetChild.
    /// Other WhenNotNull forms are visited as separate expressions.
    /// </summary>
    public override TreeVisitorResult VisitConditionalAccessExpression(ConditionalAccessExpressionSyntax conditionalExpression)
    {
      var leftResult = conditionalExpression.Expression.AcceptVisitorIfNeeded(this).AsRole;
      if (leftResult == null)
      {
        throw NotSupported();
      }

      if (leftResult.IsNull)
      {
        return leftResult;
      }

      if (conditionalExpression.WhenNotNull is MemberBindingExpressionSyntax mbes)
      {
        var memberName = mbes.Name;
        var member = leftResult.GetChild(memberName.ToString());
        if (member is null)
        {
          throw ParseError("Unknown member: {0}", memberName.ToString());
        }

        return member;
      }
      else
      {
        return conditionalExpression.WhenNotNull.AcceptVisitorIfNeeded(this);
      }
    }

    /// <summary>
    /// Resolves a bare name, and the first match wins. The order is: the active exception
    /// identifier, locals, arguments, instance members of this, static fields then static
    /// properties up the containing type's base chain, then a type by that exact name, then the
    /// name under each imported namespace. Locals therefore shadow arguments, which shadow fields.
    /// An unmatched name produces the usual C# "does not exist in the current context" message.
    /// </summary>
    public override TreeVisitorResult VisitIdentifierName(IdentifierNameSyntax node)
    {
      var identifierName = node.Identifier.Text;

      //NOTE: it's hack. I'm not sure whether it works in all cases.
      if (identifierName == "__EXCEPTION_OBJECT__")
      {
        return myContext.CreateRoleResult(myContext.StackFrame.CallStack.Thread.ActiveException.GetPrimaryRole(myContext.Options));
      }

      // SingleOrDefault throws if the frame reports more than one local with the same simple name.
      var localVariable = myContext.StackFrame.GetLocalVariables2(myContext.Options).SingleOrDefault(x => x.SimpleName == identifierName);
      if (localVariable != null)
      {
        return myContext.CreateRoleResult(localVariable);
      }

      var argument = myContext.StackFrame.GetArguments2(myContext.Options).SingleOrDefault(x => x.SimpleName == identifierName);
      if (argument != null)
      {
        return myContext.CreateRoleResult(argument);
      }

      var thisReference = myContext.GetThis();
      if (thisReference != null)
      {
        var potentialInstanceMemberResult = myContext.CreateRoleResult(thisReference).GetChild(identifierName);

        if (potentialInstanceMemberResult != null)
        {
          return potentialInstanceMemberResult;
        }
      }

      // Walks Base until it becomes null, so static members declared on base classes are found. At
      // each level fields are checked before properties.
      for (IReifiedType containingReifiedType = myContext.StackFrame.GetContainingReifiedType(); containingReifiedType != null; containingReifiedType = containingReifiedType.Base)
      {
        var vr = containingReifiedType.GetStaticFields(myContext.StackFrame, lite => lite.Name == identifierName).SingleOrDefault();
        if (vr != null)
        {
          return myContext.CreateRoleResult(vr);
        }

        vr = containingReifiedType.GetStaticProperties(myContext.StackFrame, lite => lite.Name == identifierName).SingleOrDefault();
        if (vr != null)
        {
          return myContext.CreateRoleResult(vr);
        }
      }

      {
        var nameAsType = myContext.StackFrame.GetType(identifierName);
        if (nameAsType != null)
        {
          return myContext.CreateTypeResult(nameAsType);
        }

        // For example, with System.Text imported, "StringBuilder" is tried as
        // "System.Text.StringBuilder".
        foreach (var currentNamespace in myNamespacesProvider.GetImports(myContext.StackFrame, myContext.Options))
        {
          IReifiedType<TValue> currentName = myContext.StackFrame.GetType(currentNamespace + "." + identifierName);
          if (currentName != null)
          {
            return myContext.CreateTypeResult(currentName);
          }
        }
      }

      throw ParseError("The name '{0}' does not exist in the current context", identifierName);
    }

    /// <summary>
    /// Handles a generic name such as List&lt;int&gt; used on its own, for example as a static call
    /// target. It always yields a type, never a value.
    /// </summary>
    public override TreeVisitorResult VisitGenericName(GenericNameSyntax node)
    {
      var reifiedType = node.Resolve<TValue>(myContext.StackFrame);
      if (reifiedType != null)
      {
        return myContext.CreateTypeResult(reifiedType);
      }

      throw ParseError("Could not resolve generic name: {0}", node);
    }

    /// <summary>
    /// Returns the plain identifier without an arity suffix and fills typeArgs from explicit type
    /// arguments. Each argument is visited, and AsTypeOwner accepts a value result too, in which
    /// case that value's reified type is used. Without explicit arguments typeArgs is empty, which
    /// lets the resolver infer or pick non-generic overloads.
    /// </summary>
    [CanBeNull]
    private string ResolveMethodName([NotNull] SimpleNameSyntax simpleNameSyntax, out IReifiedType[] typeArgs)
    {
      if (simpleNameSyntax is GenericNameSyntax generic)
      {
        var generics = generic.TypeArgumentList.Arguments;
        if (generics.Count > 0)
        {
          List<IReifiedType> myTypeArgs = new List<IReifiedType>();
          foreach (var typeSyntax in generics)
          {
            TypeOwnerResult result = typeSyntax.AcceptVisitorIfNeeded(this).AsTypeOwner;
            myTypeArgs.Add(result.ReifiedType);
          }

          typeArgs = myTypeArgs.ToArray();
        }
        else
        {
          typeArgs = EmptyArray<IReifiedType>.Instance;
        }
      }
      else
      {
        typeArgs = EmptyArray<IReifiedType>.Instance;
      }

      return simpleNameSyntax.Identifier.Text;
    }

    private void ValidateLambdaCompilationResult(CompilationResult<TValue> result)
    {
      if (result.HasErrors)
      {
        // Only the first compiler error is reported. It is passed as a format argument so braces
        // in the message are not read as format items.
        throw new EvaluatorException("{0}", result.Errors.First());
      }
    }

    private void AddRangeToCache(Dictionary<LambdaExpressionSyntax, TValue> calculatedLambdas)
    {
      foreach (var node in calculatedLambdas)
      {
        AddOrUpdateValueToCache(node.Key, myContext.CreateRoleResult(node.Value));
      }
    }

    /// <summary>
    /// Validation runs before caching, so a failed compilation leaves no lambda values in the
    /// cache.
    /// </summary>
    private void ProcessLambdaCompilationResult(CompilationResult<TValue> result)
    {
      ValidateLambdaCompilationResult(result);
      AddRangeToCache(result.CalculatedLambdas);
    }

    /// <summary>
    /// Builds the call without executing it. Arguments are evaluated first, left to right, and
    /// their runtime reified types drive overload resolution, so a string stored in an object
    /// variable matches string overloads. A member access on a type produces a static call. On a
    /// value it produces an instance call, falling back to an extension method. A bare name is
    /// searched in the containing type and in the runtime type of this.
    /// </summary>
    private InvocationInfo<TValue> GetInvocationInfo(InvocationExpressionSyntax invocationExpression)
    {
      var types = new IReifiedType[invocationExpression.ArgumentList.Arguments.Count];
      var args = new TValue[invocationExpression.ArgumentList.Arguments.Count];
      int i = 0;

      foreach (var argument in invocationExpression.ArgumentList.Arguments)
      {
        var t = argument.Expression.AcceptVisitorIfNeeded(this).AsRole;
        args[i] = t.Value;
        types[i] = t.ReifiedType;
        i++;
      }

      string methodName;
      if (invocationExpression.Expression is MemberAccessExpressionSyntax mre)
      {
        var left = mre.Expression.AcceptVisitorIfNeeded(this);
        methodName = ResolveMethodName(mre.Name, out IReifiedType[] typeArgs);
        var mt = left.AsType;
        if (mt != null)
        {
          // Static method
          var staticResult = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, methodName, mt.ReifiedType, typeArgs, types,
            BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).ThrowIfFailed();
          return staticResult.ToStaticCallInfo(args);
        }

        var role = left.AsRole;
        if (role != null)
        {
          var instanceResult = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, methodName,
            role.ReifiedType, typeArgs, types,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
          if (instanceResult.IsSuccess())
          {
            // Resolution happens before the null check so an unknown method still reports a
            // resolution failure. A null receiver is reported only once a real instance method
            // matches.
            if (role.IsNull)
            {
              throw SyntheticEvaluatorExceptionThrownException.FromException(new NullReferenceException());
            }

            return instanceResult.ToInstanceCallInfo(role.Value, args);
          }

          // Extension methods are tried only after instance lookup fails and receive the receiver
          // value as their first argument; a null receiver is not rejected here.
          var extensionMethodResult = myMethodResolver.ResolveExtensionMethod(myContext.StackFrame,
            methodName,
            role.ReifiedType,
            typeArgs,
            types).ThrowIfFailed();
          return extensionMethodResult.ToExtensionCallInfo(role.Value, args);
        }

        NotSupported();
      }

      if (invocationExpression.Expression is SimpleNameSyntax simpleNameSyntax)
      {
        methodName = ResolveMethodName(simpleNameSyntax, out IReifiedType[] typeArgs);
        var containingType = myContext.StackFrame.GetContainingReifiedType();

        // Static method, able to resolve methods in the derived types.
        var thisReference = myContext.GetThis();
        // In a static frame there is no this, so only static methods of the containing type are
        // considered.
        if (thisReference is null)
        {
          return myMethodResolver.ResolveOwnMethod(myContext.StackFrame, methodName, containingType,
            typeArgs, types, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).ThrowIfFailed().ToStaticCallInfo(args);
        }

        var result = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, methodName, containingType,
          typeArgs,
          types,
          BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        var thisValue = thisReference.GetValue(myContext.Options);
        if (result.IsSuccess())
        {
          if (thisReference.IsNull(myContext.Options))
          {
            throw SyntheticEvaluatorExceptionThrownException.FromException(new NullReferenceException());
          }

          return result.ToInstanceCallInfo(thisValue, args);
        }

        // Local method, able to resolve methods in derived types.
        var thisReifiedType = myContext.Facade.ValueMetadataProvider.GetReifiedType(thisValue, myContext.StackFrame);
        result = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, methodName, thisReifiedType, typeArgs, types,
          BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        if (result.IsSuccess())
        {
          if (thisReference.IsNull(myContext.Options))
          {
            throw SyntheticEvaluatorExceptionThrownException.FromException(new NullReferenceException());
          }

          return result.ToInstanceCallInfo(thisValue, args);
        }

        // Last fallback: a static method of the containing type called from an instance frame. A
        // failure here throws the resolver's error.
        result = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, methodName, containingType,
            typeArgs, types, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
         .ThrowIfFailed();

        return result.ToStaticCallInfo(args);
      }

      throw NotSupported();
    }

    public override TreeVisitorResult VisitInvocationExpression(InvocationExpressionSyntax invocationExpression)
    {
      // Calls run code in the debuggee, so the options are checked first; disallowed invocation
      // stops evaluation before any argument is visited.
      myContext.Options.AssertTargetInvokeAllowed();

      if (ExpressionHelper.ContainsLambda(invocationExpression.ArgumentList.Arguments.Select(syntax => syntax.Expression)))
      {
        CompilationResult<TValue> result = InvocationExpressionLambdaCompiler<TValue>.Compile(myContext.StackFrame, myContext.Options, this, 
          invocationExpression, myContext.Facade, myRoslynReferencesProvider, myNamespacesProvider);

        var errors = result.Errors;
        // A compiler error about the missing System.Linq namespace triggers loading Linq into the
        // debuggee and exactly one recompilation. Any error from the second attempt is then
        // reported by ProcessLambdaCompilationResult.
        if (result.HasErrors && errors.Contains("The type or namespace name 'Linq' does not exist in the namespace 'System' (are you missing an assembly reference?)"))
        {
          myContext.StackFrame.GetSessionInternal<TValue>().DebuggingHelper.LoadLinq(myContext.StackFrame);
          result = InvocationExpressionLambdaCompiler<TValue>.Compile(myContext.StackFrame, myContext.Options, this,
            invocationExpression, myContext.Facade, myRoslynReferencesProvider, myNamespacesProvider);
        }

        ProcessLambdaCompilationResult(result);
      }

      InvocationInfo<TValue> invocationInfo = GetInvocationInfo(invocationExpression);

      TValue invocationResult = myRuntimeInvocator.RuntimeInvoke(myContext.StackFrame, myContext.Options, invocationInfo).Result;
      // A void method yields no value. It is represented by a void role typed as System.Void, so
      // callers always receive a RoleResult.
      if (!(invocationResult is null))
      {
        return myContext.CreateRoleResult(invocationResult);
      }

      return myContext.CreateRoleResult(new VoidValueRole<TValue>(
        myContext.Facade.KnownTypes.ForDomain(myContext.StackFrame.GetAppDomainId()).Void.ReifiedType));
    }

    /// <summary>
    /// A null left value is never an instance, as in C#. Otherwise the type test matches the
    /// value's type, base types and interfaces by full name.
    /// </summary>
    public TreeVisitorResult VisitIsExpression(BinaryExpressionSyntax isExpression)
    {
      var typeResult = isExpression.Right.AcceptVisitorIfNeeded(this).AsType ?? throw ParseError("Invalid type in 'is' expression.");
      var role = isExpression.Left.AcceptVisitorIfNeeded(this).AsRole;

      var isInstance = !role.IsNull && role.IsInstanceOf(typeResult);
      return myContext.CreateBoolRoleResult(isInstance);
    }

    /// <summary>
    /// Arguments are visited with Accept directly rather than through AcceptVisitorIfNeeded. A type
    /// or namespace argument contributes a null. The value factory decides which constructor
    /// matches the argument values.
    /// </summary>
    public override TreeVisitorResult VisitObjectCreationExpression(ObjectCreationExpressionSyntax objectCreateExpression)
    {
      var typeResult = objectCreateExpression.Type.AcceptVisitorIfNeeded(this).AsType;

      var arguments = new List<TValue>();
      foreach (var argument in objectCreateExpression.ArgumentList.Arguments)
      {
        var argVal = argument.Accept(this).AsRole;
        arguments.Add(argVal?.Value);
      }

      return myContext.CreateRoleResult(myContext.Facade.ValueFactory.CreateObjectWithConstructorIfNeeded(myContext.StackFrame, myContext.Options, typeResult.ReifiedType.MetadataType, arguments.ToArray()));
    }

    public override TreeVisitorResult VisitParenthesizedExpression(ParenthesizedExpressionSyntax node)
    {
      return node.Expression.AcceptVisitorIfNeeded(this);
    }

    public override TreeVisitorResult VisitThisExpression(ThisExpressionSyntax node)
    {
      // The managed pointer received in struct methods is already dereferenced by
      // ContextHelper.GetThis, so the result refers to the struct itself.
      var valueReference = myContext.GetThis();
      if (valueReference == null)
      {
        throw ParseError("'this' reference not available in the current evaluation context.");
      }

      return myContext.CreateRoleResult(valueReference);
    }

    public override TreeVisitorResult VisitTypeOfExpression(TypeOfExpressionSyntax typeOfExpression)
    {
      // The cleaned name is used only in the error message; the lookup itself uses the syntax
      // node.
      var typeName = ResolveTypeName(typeOfExpression.Type);
      var type = typeOfExpression.Type.Resolve<TValue>(myContext.StackFrame);
      if (type == null)
      {
        throw ParseError("Could not load type: {0}", typeName);
      }

      // The result is the debuggee's System.Type object, not a local description of the type.
      var typeObj = type.GetTypeObjectValue(myContext.StackFrame);

      if (typeObj == null)
      {
        throw NotSupported();
      }

      return myContext.CreateRoleResult(typeObj);
    }

    public override TreeVisitorResult VisitSimpleBaseType(SimpleBaseTypeSyntax typeReferenceExpression)
    {
      var reifiedType = typeReferenceExpression.Type.Resolve<TValue>(myContext.StackFrame);
      if (reifiedType != null)
      {
        // The type's static initializer is run before the type is returned, so static members read
        // afterwards see initialized values. An unresolved name is treated as a namespace prefix
        // instead of failing.
        myContext.StackFrame.DebuggerSession.TypeUniverse.RunClassInitializer(reifiedType, myContext.StackFrame, myContext.Options);
        return myContext.CreateTypeResult(reifiedType);
      }

      var typeName = ResolveTypeName(typeReferenceExpression.Type);
      return myContext.CreateNamespaceResult(typeName);
    }

    public override TreeVisitorResult VisitPrefixUnaryExpression(PrefixUnaryExpressionSyntax node)
    {
      return VisitUnaryOperatorExpression(node.Operand, node.Kind());
    }

    public override TreeVisitorResult VisitPostfixUnaryExpression(PostfixUnaryExpressionSyntax node)
    {
      return VisitUnaryOperatorExpression(node.Operand, node.Kind());
    }

    /// <summary>
    /// Only primitive operands are accepted, so enums, strings and objects are rejected before
    /// dynamic dispatch. For ++ and -- the new value is written back through the operand's
    /// reference. With i = 5, "i++" returns 5 and leaves i at 6. Every other operator computes a
    /// result without changing the operand.
    /// </summary>
    private TreeVisitorResult VisitUnaryOperatorExpression([NotNull] ExpressionSyntax operand, SyntaxKind syntaxKind)
    {
      var roleResult = operand.AcceptVisitorIfNeeded(this).AsRole;
      if (!roleResult.IsPrimitive)
      {
        throw ParseError("Cannot apply unary operator to non-primitive value");
      }

      var v = roleResult.Reference.AsPrimitive(myContext.Options).GetPrimitive();

      var result = EvaluateUnaryOperation(syntaxKind, v, out var originChangedValue);

      // effects return values
      if (!object.Equals(originChangedValue, null))
      {
        var newVal = myContext.Facade.ValueFactory.CreateSimple(myContext.StackFrame, myContext.Options, originChangedValue);
        SetValue(roleResult, newVal);
      }

      return myContext.CreatePrimitiveRoleResult(result);
    }

    /// <summary>
    /// Any failure from the reference, such as a read-only target, is rewrapped as an
    /// EvaluatorException whose message includes the original cause.
    /// </summary>
    private void SetValue([NotNull] RoleResult role, TValue newVal)
    {
      try
      {
        role.Reference.SetValue(newVal, myContext.Options);
      }
      catch (Exception e)
      {
        throw new EvaluatorException("Value modification failed: {0}", e.Message);
      }
    }

    /// <summary>
    /// Arrays use every argument as an int index, so m[1, 2] reads element [1, 2]. Strings take a
    /// single index, and the character is picked from the string read locally. Other objects use
    /// their indexer properties: a single indexer is used directly, and otherwise the first one
    /// whose getter resolves against the arguments' runtime types wins.
    /// </summary>
    public override TreeVisitorResult VisitElementAccessExpression(ElementAccessExpressionSyntax elementAccessExpression)
    {
      int i = 0;
      RoleResult result = elementAccessExpression.Expression.AcceptVisitorIfNeeded(this).AsRole;
      if (result == null)
      {
        throw NotSupported();
      }

      SeparatedSyntaxList<ArgumentSyntax> arguments = elementAccessExpression.ArgumentList.Arguments;

      if (result.Role is IArrayValueRole<TValue> array)
      {
        var indices = new int[arguments.Count];
        foreach (ArgumentSyntax argumentSyntax in arguments)
        {
          IValueReference<TValue> reference = argumentSyntax.Accept(this).AsRole.Reference;
          indices[i++] = reference.AsPrimitive(myContext.Options).GetPrimitive<int>();
        }

        return myContext.CreateRoleResult(array.GetElementReference(indices));
      }

      if (result.Role is IStringValueRole<TValue> stringValueRole)
      {
        // Single throws when the string is indexed with more or fewer than one argument.
        var index = arguments.Single().Accept(this).AsRole.Reference.AsPrimitive(myContext.Options).GetPrimitive<int>();
        return myContext.CreatePrimitiveRoleResult(stringValueRole.GetString()[index]);
      }

      if (result.Role is IMutableToObjectValueRole<TValue> mutableToObject)
      {
        IObjectValueRole<TValue> obj = mutableToObject.ToObject();
        IPropertyValueReference<TValue>[] indexers = obj.GetInstancePropertyReferences(x => x.IsIndexer()).ToArray();

        if (indexers.IsNullOrEmpty())
        {
          throw NotSupported();
        }

        TValue[] indices = arguments.Select(x => x.Accept(this).AsRole.Reference.GetValue(myContext.Options)).ToArray();
        if (indexers.IsSingle())
        {
          return myContext.CreateRoleResult(new IndexerValueReference<TValue>(obj.ValueReference, indexers.Single().Property, myContext.Facade.RoleFactory, indices));
        }

        var indicesTypes = indices.Select(x => myContext.Facade.ValueMetadataProvider.GetReifiedType(x, myContext.StackFrame)).ToArray();
        foreach (IPropertyValueReference<TValue> propertyValueReference in indexers)
        {
          var getter = propertyValueReference.Property.Getter;

          // Indexers without a getter are skipped because matching is done by resolving the getter
          // method.
          if (getter is null)
          {
            continue;
          }

          IReifiedType[] typeArgs = getter.IsGenericMethod
            ? getter.GenericArguments.Select(x => myContext.Facade.TypeUniverse.GetReifiedType(myContext.StackFrame.GetAppDomainId(), x)).ToArray()
            : EmptyArray<IReifiedType>.Instance;

          var resolvedGetter = myMethodResolver.ResolveOwnMethod(myContext.StackFrame, getter.Name, result.ReifiedType, typeArgs, indicesTypes, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
          if (resolvedGetter.IsSuccess())
          {
            return myContext.CreateRoleResult(new IndexerValueReference<TValue>(obj.ValueReference, propertyValueReference.Property, myContext.Facade.RoleFactory, indices));
          }
        }
      }

      throw NotSupported();
    }

    public override TreeVisitorResult VisitLiteralExpression(LiteralExpressionSyntax node)
    {
      // Roslyn supplies the typed constant, so 1L becomes a long, 'a' a char and 1.5f a float. A
      // null token value, as for the null literal, becomes an untyped null reference.
      var value = node.Token.Value;
      if (!(value is null))
      {
        switch (value)
        {
          case string s:
            return myContext.CreateStringRoleResult(s);
          default:
            return myContext.CreatePrimitiveRoleResult(value);
        }
      }

      var nullVal = myContext.Facade.ValueFactory.CreateNullReference(myContext.StackFrame, myContext.Options);
      return myContext.CreateRoleResult(nullVal);
    }

    /// <summary>
    /// The left side is evaluated once and its result is returned, so the assigned value is read
    /// back through the same reference. For plain =, the right value is converted implicitly to the
    /// left side's type, so assigning 5 to a long field stores 5L. Compound forms compute "left op
    /// right" through the binary dispatcher and store the result. &amp;=, |= and ??= are not mapped
    /// and are rejected.
    /// </summary>
    public override TreeVisitorResult VisitAssignmentExpression(AssignmentExpressionSyntax assignmentExpression)
    {
      // Assignments can run property setters in the debuggee, so they are gated like invocations.
      myContext.Options.AssertTargetInvokeAllowed();

      var leftValue = assignmentExpression.Left.AcceptVisitorIfNeeded(this);
      var assignmentOperator = assignmentExpression.OperatorToken.Kind();
      var role = leftValue.AsRole;

      if (assignmentOperator == SyntaxKind.EqualsToken)
      {
        var rightValue = assignmentExpression.Right.AcceptVisitorIfNeeded(this);
        var targetType = role?.ReifiedType ?? throw ParseError("Could not determine type of assignment left side");
        var convertedValue = TryConvert(rightValue, targetType, true);
        // A null from TryConvert means no conversion was needed, so the right value is stored as
        // it is.
        SetValue(role, convertedValue != null ? convertedValue.AsRole.Value : rightValue.AsRole.Value);
        return leftValue;
      }

      switch (assignmentExpression.Kind())
      {
        case SyntaxKind.AddAssignmentExpression:
          assignmentOperator = SyntaxKind.AddExpression;
          break;
        case SyntaxKind.SubtractAssignmentExpression:
          assignmentOperator = SyntaxKind.SubtractExpression;
          break;
        case SyntaxKind.MultiplyAssignmentExpression:
          assignmentOperator = SyntaxKind.MultiplyExpression;
          break;
        case SyntaxKind.DivideAssignmentExpression:
          assignmentOperator = SyntaxKind.DivideExpression;
          break;
        case SyntaxKind.ModuloAssignmentExpression:
          assignmentOperator = SyntaxKind.ModuloExpression;
          break;
        case SyntaxKind.LeftShiftAssignmentExpression:
          assignmentOperator = SyntaxKind.LeftShiftExpression;
          break;
        case SyntaxKind.RightShiftAssignmentExpression:
          assignmentOperator = SyntaxKind.RightShiftExpression;
          break;
        case SyntaxKind.ExclusiveOrAssignmentExpression:
          assignmentOperator = SyntaxKind.ExclusiveOrExpression;
          break;
        default:
          throw ParseError("Invalid operator in assignment.");
      }

      // The already-evaluated left result is reused as the left operand, so with x = 3, "x += 2"
      // computes 3 + 2 and stores 5 without visiting x again.
      var result = EvaluateBinaryOperatorExpression(assignmentOperator, leftValue, assignmentExpression.Right);
      SetValue(role, result.AsRole.Value);
      return leftValue;
    }

    public override TreeVisitorResult VisitArgument(ArgumentSyntax node)
    {
      return node.Expression.AcceptVisitorIfNeeded(this);
    }

    /// <summary>
    /// A member name with type arguments is treated as a whole generic type path, such as
    /// System.Collections.Generic.List&lt;int&gt;. Otherwise the target is evaluated and asked for
    /// the child by name. Values give fields or properties, types give static members or nested
    /// types, and namespaces extend the name.
    /// </summary>
    public override TreeVisitorResult VisitMemberAccessExpression(MemberAccessExpressionSyntax memberReferenceExpression)
    {
      SimpleNameSyntax memberName = memberReferenceExpression.Name;
      if (memberName is GenericNameSyntax generic)
      {
        if (generic.TypeArgumentList.Arguments.Count > 0)
        {
          return ResolveTypeValueReference(memberReferenceExpression);
        }
      }

      var targetResult = memberReferenceExpression.Expression.AcceptVisitorIfNeeded(this);
      var roleResult = targetResult.AsRole;

      // Accessing a member of a null value is reported as a NullReferenceException thrown by the
      // evaluation.
      if (roleResult != null && roleResult.IsNull)
      {
        throw SyntheticEvaluatorExceptionThrownException.FromException(new NullReferenceException());
      }

      var member = targetResult.GetChild(memberName.ToString());
      if (member is null)
      {
        throw ParseError("Unknown member: " + memberName.ToString());
      }

      return member;
    }

    private TreeVisitorResult ResolveTypeValueReference(MemberAccessExpressionSyntax mre)
    {
      var reifiedType = (IReifiedType<TValue>)ResolveType(mre);
      if (reifiedType != null)
      {
        // The type's static initializer is run so that static members read from the type are
        // initialized.
        myContext.StackFrame.DebuggerSession.TypeUniverse.RunClassInitializer(reifiedType, myContext.StackFrame, myContext.Options);
        return myContext.CreateTypeResult(reifiedType);
      }

      throw ParseError("Could not resolve type: {0}", mre);
    }

    /// <summary>
    /// Only the right-hand name is resolved, so the alias part is ignored. For example,
    /// global::System.IO.File resolves through "System.IO.File" alone.
    /// </summary>
    public override TreeVisitorResult VisitAliasQualifiedName(AliasQualifiedNameSyntax node)
    {
      var t = node.Name.Resolve<TValue>(myContext.StackFrame);
      if (t != null)
      {
        return myContext.CreateTypeResult(t);
      }

      return myContext.CreateNamespaceResult(node.Name.ToString());
    }

    public override TreeVisitorResult VisitQualifiedName(QualifiedNameSyntax node)
    {
      TreeVisitorResult left;
      // A plain identifier on the left is taken as a type if it resolves and as a namespace
      // otherwise. Qualified names are type syntax, so locals and fields are not looked up here.
      if (node.Left is IdentifierNameSyntax i)
      {
        var r = i.Resolve<TValue>(myContext.StackFrame);
        if (r != null)
        {
          left = myContext.CreateTypeResult(r);
        }
        else
        {
          left = myContext.CreateNamespaceResult(node.Left.ToString());
        }
      }
      else
      {
        left = node.Left.AcceptVisitorIfNeeded(this);
      }

      var name = node.Right.ToString();

      if (node.Right is GenericNameSyntax)
      {
        string compiledName = "";
        var typeName = node.Right.Resolve<TValue>(myContext.StackFrame, out var args);
        if (left.AsNamespace is NamespaceResult nr)
        {
          // Namespace members are joined with ".", while nested types use the CLR "+" separator,
          // as in "Outer+Inner".
          compiledName = nr.Name + "." + typeName;
        }
        else if (left.AsType is TypeResult tr)
        {
          compiledName = tr.FullName + "+" + typeName;
        }

        var typeWithGenerics = myContext.StackFrame.GetType(compiledName, args.ToArray());
        if (typeWithGenerics != null)
        {
          return myContext.CreateTypeResult(typeWithGenerics);
        }
      }

      // Used for non-generic right names and as the fallback when the generic lookup finds
      // nothing.
      var child = left.GetChild(name);
      if (child == null)
      {
        throw ParseError("Unknown member: {0}", name);
      }

      return child;
    }

    /// <summary>
    /// Keywords such as int or string resolve to their System types, for example System.Int32.
    /// </summary>
    public override TreeVisitorResult VisitPredefinedType(PredefinedTypeSyntax node)
    {
      var type = node.Resolve<TValue>(myContext.StackFrame);
      if (type != null)
      {
        return myContext.CreateTypeResult(type);
      }

      throw ParseError("Could not resolve predefined type: " + node.ToString());
    }

    /// <summary>
    /// Returns the same reference as this, so later member lookups look at fields and properties of
    /// the runtime object rather than binding to the base class. In a static frame it fails.
    /// </summary>
    public override TreeVisitorResult VisitBaseExpression(BaseExpressionSyntax node)
    {
      var currentObject = myContext.GetThis();

      if (currentObject != null)
      {
        return myContext.CreateRoleResult(currentObject);
      }

      throw ParseError("'base' reference not available in static methods.");
    }

    /// <summary>
    /// Any node kind without an override, such as a query expression, ends up here with the node's
    /// CLR type name as the message.
    /// </summary>
    public override TreeVisitorResult DefaultVisit(SyntaxNode node)
    {
      throw new NotSupportedException(node.GetType().ToString());
    }

    /// <summary>
    /// Represents root interface for all visitors result
    /// </summary>
    internal abstract class TreeVisitorResult
    {
      /// <summary>
      /// Resolves ".name" on this result. null means no such member, and callers turn it into an
      /// "Unknown member" error.
      /// </summary>
      public abstract TreeVisitorResult GetChild(string name);

      [CanBeNull]
      public RoleResult AsRole
      {
        get
        {
          return this as RoleResult;
        }
      }

      [CanBeNull]
      public TypeResult AsType
      {
        get
        {
          return this as TypeResult;
        }
      }

      /// <summary>
      /// Matches both values and types, for callers that only need a reified type.
      /// </summary>
      [CanBeNull]
      public TypeOwnerResult AsTypeOwner
      {
        get
        {
          return this as TypeOwnerResult;
        }
      }
      
      [CanBeNull]
      public NamespaceResult AsNamespace
      {
        get
        {
          return this as NamespaceResult;
        }
      }

      [NotNull]
      protected ContextHelper Context { get; }

      public TreeVisitorResult([NotNull]ContextHelper context)
      {
        Context = context;
      }
    }

    /// <summary>
    /// Type-derived facts read from the metadata type. For a RoleResult this is the value's runtime
    /// reified type, not the declared type of the expression.
    /// </summary>
    internal abstract class TypeOwnerResult : TreeVisitorResult
    {
      public abstract IReifiedType<TValue> ReifiedType { get; }

      public bool IsNullable
      {
        get { return ReifiedType.MetadataType.IsNullable(); }
      }

      public bool IsString
      {
        get { return ReifiedType.MetadataType.IsString(); }
      }

      public bool IsEnum
      {
        get { return ReifiedType.MetadataType.IsEnum; }
      }

      public string FullName
      {
        get { return ReifiedType.MetadataType.FullName; }
      }

      public string Name
      {
        get { return ReifiedType.MetadataType.Name; }
      }

      public TypeOwnerResult([NotNull]ContextHelper context)
        : base(context)
      {
      }
    }

    /// <summary>
    /// Wraps a value role from the debuggee. The reference is kept so assignments and ++/-- can
    /// write back through it.
    /// </summary>
    internal class RoleResult : TypeOwnerResult
    {
      [NotNull]
      public IValueRole<TValue> Role { get; }

      public IValueReference<TValue> Reference
      {
        get { return Role.ValueReference; }
      }

      /// <summary>
      /// Each access reads the value again through the reference with the current options, so reads
      /// after a SetValue see the stored value.
      /// </summary>
      public TValue Value
      {
        get { return Role.ValueReference.GetValue(Context.Options); }
      }

      public override IReifiedType<TValue> ReifiedType
      {
        // The "as" cast yields null for a role whose type is not an IReifiedType of the same
        // TValue.
        get { return Role.ReifiedType as IReifiedType<TValue>; }
      }

      public bool IsNull
      {
        get { return Reference.IsNull(Context.Options); }
      }

      public bool IsNotNull
      {
        get { return !IsNull; }
      }

      /// <summary>
      /// Casts the role to an object role, so it is only meaningful for enum values.
      /// </summary>
      public long EnumValue
      {
        get { return ((IObjectValueRole<TValue>)Role).GetEnumValueAsLong(Context.Options); }
      }

      [CanBeNull]
      public string AsString
      {
        get
        {
          IValueRole<TValue> role = Role;
          if (role is IStringValueRole stringValueRole)
          {
            return stringValueRole.GetString();
          }

          if (role is IPrimitiveValueRole primitiveValueRole)
          {
            return primitiveValueRole.GetPrimitive().ToString();
          }

          // Objects that are neither strings nor primitives render as their type's full name,
          // which is what string concatenation with such an object produces here.
          return FullName;
        }
      }

      public bool IsPrimitive
      {
        get { return Role is IPrimitiveValueRole; }
      }

      public RoleResult([NotNull] IValueRole<TValue> role, [NotNull] ContextHelper context)
        : base(context)
      {
        Role = role;
      }

      /// <summary>
      /// Compares full names against the value's own type, then against its base types and
      /// interfaces recursively. For example, a FileStream value matches System.IO.Stream through
      /// its base chain.
      /// </summary>
      public bool IsInstanceOf([NotNull] TypeResult typeResult)
      {
        if (ReifiedType.MetadataType.FullName == typeResult.ReifiedType.MetadataType.FullName)
        {
          return true;
        }

        foreach (var baseTypeOrInterface in ReifiedType.MetadataType.GetBaseTypesAndInterfacesRecursively())
        {
          if (baseTypeOrInterface.FullName == typeResult.ReifiedType.MetadataType.FullName)
          {
            return true;
          }
        }

        return false;
      }

      [CanBeNull]
      public override TreeVisitorResult GetChild(string name)
      {
        // Member access on a null value raises a NullReferenceException reported as thrown by the
        // evaluation, before any lookup.
        if (IsNull)
        {
          throw new SyntheticEvaluatorExceptionThrownException("NullReferenceException", new NullReferenceException().Message);
        }

        // Fields are tried before properties. Roles that cannot be viewed as objects give null,
        // which callers report as an unknown member.
        if (Role is IMutableToObjectValueRole<TValue> mutable)
        {
          IObjectValueRole<TValue> value = mutable.ToObject();
          IFieldValueReference<TValue> field = value.GetInstanceFieldReference(name, true);
          if (field != null)
          {
            return Context.CreateRoleResult(field);
          }

          IPropertyValueReference<TValue> prop = value.GetInstancePropertyReference(name, true);
          if (prop != null)
          {
            return Context.CreateRoleResult(prop);
          }
        }

        return null;
      }
    }

    internal class TypeResult : TypeOwnerResult
    {
      public override IReifiedType<TValue> ReifiedType { get; }

      public TypeResult(IReifiedType<TValue> reifiedType, ContextHelper context)
        : base(context)
      {
        ReifiedType = reifiedType;
      }

      public override TreeVisitorResult GetChild(string name)
      {
        // Static fields are tried first, then static properties, then nested types built as
        // "FullName+name".
        var value = ReifiedType.GetStaticFields(Context.StackFrame, lite => lite.Name == name).SingleOrDefault();

        if (value != null)
        {
          // For an enum type, a matching field is returned as an enum value created by name
          // through Enum.ToObject. For example, Color.Red becomes a Color value rather than the
          // raw field reference.
          if (IsEnum)
            return Context.CreateEnumRoleResult(ReifiedType, name);

          return Context.CreateRoleResult(value);
        }

        value = ReifiedType.GetStaticProperties(Context.StackFrame, lite => lite.Name == name).SingleOrDefault();

        if (value != null)
        {
          return Context.CreateRoleResult(value);
        }
        
        var nestedTypeResult = Context.StackFrame.GetType(FullName + "+" + name);
        if (nestedTypeResult is null)
        {
          return null;
        }

        return Context.CreateTypeResult(nestedTypeResult);
      }
    }

    internal class NamespaceResult : TreeVisitorResult
    {
      public string Name { get; }

      public NamespaceResult(string name, [NotNull] ContextHelper context)
        : base(context)
      {
        Name = name;
      }

      /// <summary>
      /// Never returns null: a name that is not a type extends the namespace, so "System" plus "IO"
      /// gives the namespace "System.IO", and then "File" gives the type System.IO.File. An unknown
      /// name therefore fails only at a later step.
      /// </summary>
      public override TreeVisitorResult GetChild(string name)
      {
        string fullName = Name + "." + name;
        var type = Context.StackFrame.GetType(fullName);

        if (type != null)
        {
          return Context.CreateTypeResult(type);
        }

        return Context.CreateNamespaceResult(fullName);
      }
    }

    /// <summary>
    /// Carries the frame, options and value services shared by the visitor and all its results, and
    /// creates each kind of result.
    /// </summary>
    internal class ContextHelper
    {
      [NotNull]
      public IEvaluationOptions Options { get; }

      [NotNull]
      public IStackFrame StackFrame { get; }

      [NotNull]
      public IValueServicesFacade<TValue> Facade { get; }

      public ContextHelper(IStackFrame stackFrame, IEvaluationOptions options, IValueServicesFacade<TValue> facade)
      {
        StackFrame = stackFrame;
        Options = options;
        Facade = facade;
      }

      [CanBeNull]
      public IValueReference<TValue> GetThis()
      {
        IValue thisValue = StackFrame.GetThis(Options);
        if (thisValue is null)
        {
          return null;
        }

        IValueRole<TValue> role = (IValueRole<TValue>)thisValue.GetPrimaryRole(Options);
        // In value-type instance methods this arrives as a managed pointer. It is dereferenced so
        // member reads and writes work on the struct itself.
        if (role is IPointerLikeValueRole<TValue> pointer)
        {
          if (pointer.IsManagedPointer)
          {
            return pointer.UnderlyingValueReference;
          }
        }

        return role.ValueReference;
      }

      [NotNull]
      public TypeResult CreateTypeResult(IReifiedType<TValue> type)
      {
        return new TypeResult(type, this);
      }

      [NotNull]
      public NamespaceResult CreateNamespaceResult(string name)
      {
        return new NamespaceResult(name, this);
      }

      /// <summary>
      /// The CreateRoleResult overloads chain together: a raw value becomes a simple reference, a
      /// reference gives its primary role, and the role is wrapped. The casts throw if the value or
      /// role was not produced for the same TValue.
      /// </summary>
      [NotNull]
      public RoleResult CreateRoleResult(IValueRole role)
      {
        return new RoleResult((IValueRole<TValue>)role, this);
      }

      public RoleResult CreateRoleResult(IValue value)
      {
        return CreateRoleResult(((IValue<TValue>)value).ValueReference);
      }

      public RoleResult CreateRoleResult(IValueReference reference)
      {
        return CreateRoleResult(reference.GetPrimaryRole(Options));
      }

      public RoleResult CreateRoleResult(TValue value)
      {
        return CreateRoleResult(CreateSimpleValueReference(value));
      }

      [NotNull]
      public RoleResult CreateBoolRoleResult(bool value)
      {
        return CreatePrimitiveRoleResult(value);
      }

      [NotNull]
      public RoleResult CreatePrimitiveRoleResult(object value)
      {
        return CreateRoleResult(Facade.ValueFactory.CreatePrimitive(StackFrame, Options, value));
      }

      [NotNull]
      public RoleResult CreateEnumRoleResult(IReifiedType<TValue> reifiedType, long value)
      {
        // The enum value is created in the debuggee through Enum.ToObject, so it has the real enum
        // type rather than a local long.
        var enumVal = Facade.KnownTypes.ForFrame(StackFrame).Enum.ToObject(reifiedType, value).Call(StackFrame, Options);
        return CreateRoleResult(enumVal);
      }

      [NotNull]
      public RoleResult CreateEnumRoleResult(IReifiedType<TValue> reifiedType, string name)
      {
        var enumVal = Facade.KnownTypes.ForFrame(StackFrame).Enum.ToObject(reifiedType, name).Call(StackFrame, Options);
        return CreateRoleResult(enumVal);
      }

      [NotNull]
      public RoleResult CreateStringRoleResult(string value)
      {
        return CreateRoleResult(Facade.ValueFactory.CreateString(StackFrame, Options, value));
      }

      [NotNull]
      public SimpleValueReference<TValue> CreateSimpleValueReference(TValue value)
      {
        return new SimpleValueReference<TValue>(value, StackFrame, Facade.RoleFactory);
      }

      [NotNull]
      public RoleResult GetNullableValue([NotNull] RoleResult roleResult)
      {
        // Calls the Nullable Value getter in the debuggee and wraps the underlying value. Callers
        // check IsNotNull first.
        var value = new SystemNullableType<TValue>(roleResult.ReifiedType, Facade.KnownTypes.ForDomain(StackFrame.GetAppDomainId())).Instance(StackFrame, Options, roleResult.Value).GetValue().Call(StackFrame, Options);
        return CreateRoleResult(value);
      }
    }
  }
}
