/*
 * Runs methods by interpreting IL on the interpreter's own value objects. Execute first offers the
 * call to the method hooks and skips Object's constructor. Otherwise it builds a Frame for the
 * method body and runs it. Every call a frame makes goes through Call to a fresh interpreter one
 * level deeper. That interpreter shares the static-field holder, lifetime and diagnostics, so
 * static state and instruction counting span the whole evaluation. A Frame executes one
 * instruction per step, chosen by opcode name, over its own stack, arguments and locals. It
 * returns at ret, or as soon as an exception arises, which becomes a ThrownExceptionStackValue
 * that passes up through every caller.
 */
using JetBrains.Metadata.Access;
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.Metadata.Reader.API;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues;
using Mono.Debugging.Evaluation.NewGen.VirtualExecution.InterpreterStackValues.Interfaces;

namespace Mono.Debugging.Evaluation.NewGen.VirtualExecution
{
  /// <summary>
  /// Runs methods by interpreting their IL on the interpreter's own values (see
  /// <see cref="IInterpreterStackValue"/>), so an evaluation need not run code in the debuggee.
  /// Calls go to the method hooks when one emulates the method (the runtime's intrinsics and
  /// internal calls), else are interpreted too. An exception the interpreted code throws ends the
  /// interpretation (the method gives a <see cref="ThrownExceptionStackValue"/>): catch and finally
  /// blocks are not run.
  /// </summary>
  public partial class ILCodeInterpreter
  {
    /// <summary>
    /// Execute refuses to run once the level passes this, so levels 0 to 64 run and level 65 fails.
    /// </summary>
    private const int MaxRecursionLevel = 64;

    private readonly IInterpreterContext myInterpreterContext;
    private readonly InterpreterStaticMembersHolder myStaticMembersHolder;
    private readonly Lifetime myLifetime;
    private readonly InterpreterDiagnostics myDiagnostics;
    /// <summary>
    /// Fixed for each instance: a nested call builds a new interpreter with this level plus one
    /// rather than changing this one.
    /// </summary>
    private readonly int myCurrentRecursionLevel;
    private readonly MethodHooks myHooks;

    public ILCodeInterpreter([NotNull] IInterpreterContext context, [NotNull] InterpreterStaticMembersHolder staticMembersHolder,
      Lifetime lifetime, [NotNull] InterpreterDiagnostics diagnostics, int recursionLevel = 0)
    {
      myInterpreterContext = context;
      myStaticMembersHolder = staticMembersHolder;
      myLifetime = lifetime;
      myDiagnostics = diagnostics;
      myCurrentRecursionLevel = recursionLevel;
      myHooks = new MethodHooks(this, context);
    }

    [NotNull] public IInterpreterKnownTypesProvider KnownTypesProvider => myInterpreterContext.KnownTypesProvider;

    /// <summary>The arrays and objects the hooks changed in place (the caller may need to write them back to the debuggee).</summary>
    [NotNull] public IReadOnlyCollection<IInterpreterStackValue> MutatedValues => myHooks.MutatedValues;

    /// <summary>Interprets the method in a new interpreter one level deeper, sharing the static fields, lifetime and counters.</summary>
    /// <returns>The method's result; null for a void method; a <see cref="ThrownExceptionStackValue"/> when it threw.</returns>
    [CanBeNull]
    public static IInterpreterStackValue ExecuteMethodViaInterpreter([NotNull] MethodInstantiation method, [NotNull] IInterpreterStackValue[] arguments,
      [NotNull] IInterpreterContext context, [NotNull] InterpreterStaticMembersHolder staticMembersHolder, Lifetime lifetime,
      [NotNull] InterpreterDiagnostics diagnostics, int recursionLevel) =>
      new ILCodeInterpreter(context, staticMembersHolder, lifetime, diagnostics, recursionLevel + 1).Execute(method, arguments);

    /// <summary>Runs the method with the arguments (<c>this</c> first for an instance method).</summary>
    /// <returns>The method's result; null for a void method; a <see cref="ThrownExceptionStackValue"/> when it threw.</returns>
    [CanBeNull]
    public IInterpreterStackValue Execute([NotNull] MethodInstantiation method, [NotNull] IInterpreterStackValue[] arguments)
    {
      // Checked before the hooks, so even an emulated method fails when it is reached too deep.
      if (myCurrentRecursionLevel > MaxRecursionLevel)
        throw new InterpreterException($"The evaluation nests calls deeper than {MaxRecursionLevel} levels");
      if (myHooks.TryInvoke(method, arguments, out var hooked))
        return hooked;

      var metadataMethod = method.MethodSpecification.Method;
      // Object's constructor does nothing, so it is skipped instead of needing its body; it
      // returns null, as void methods do.
      if (metadataMethod.Name == ".ctor" && method.MethodSpecification.OwnerType.Type.FullyQualifiedName == "System.Object")
        return null;
      // A method without an IL body fails the evaluation unless a hook matched above.
      var body = metadataMethod.DeclaringType.Assembly.Internals.GetMethodBody(metadataMethod)
                 ?? throw new InterpreterException($"The interpreter cannot run {method}: it has no IL body");
      // A fresh frame per call: it copies value-type arguments, so the callee's writes to them do
      // not reach the caller's values.
      return new Frame(this, method, body, arguments).Run();
    }

    /// <summary>
    /// Every call, static constructors included, goes through the static entry point and so runs in
    /// a new interpreter one level deeper.
    /// </summary>
    [CanBeNull]
    private IInterpreterStackValue Call(MethodInstantiation method, IInterpreterStackValue[] arguments) =>
      ExecuteMethodViaInterpreter(method, arguments, myInterpreterContext, myStaticMembersHolder, myLifetime, myDiagnostics, myCurrentRecursionLevel);

    /// <summary>
    /// Runs the type's static constructor the first time the interpreted code uses one of its static
    /// fields (as for a type marked beforefieldinit); the exception it threw, if it did.
    /// </summary>
    [CanBeNull]
    private ThrownExceptionStackValue EnsureInitialized(IMetadataClassType type)
    {
      // An unresolved type is never initialized. The holder is marked before the constructor runs,
      // so a static constructor that touches its own static fields does not start itself again.
      if (!type.Type.IsResolved || !myStaticMembersHolder.MarkInitialized(type))
        return null;
      var initializer = type.Type.GetMethods().FirstOrDefault(method => method.Name == ".cctor");
      if (initializer == null)
        return null;
      // Only a thrown exception is kept; a type without a .cctor still counts as initialized once
      // marked.
      return Call(new MethodInstantiation(new MethodSpecification(initializer, type)), Array.Empty<IInterpreterStackValue>()) as ThrownExceptionStackValue;
    }

    /// <summary>One running method: its arguments, locals and evaluation stack.</summary>
    private sealed class Frame
    {
      private readonly ILCodeInterpreter myInterpreter;
      private readonly MethodInstantiation myMethod;
      private readonly IMethodBody myBody;
      private readonly IInterpreterStackValue[] myArguments;
      /// <summary>
      /// The type of each argument slot, with the owner type first for an instance method; stores
      /// to a slot are coerced to it.
      /// </summary>
      private readonly IMetadataType[] myArgumentTypes;
      private readonly IInterpreterStackValue[] myLocals;
      private readonly IMetadataType[] myLocalTypes;
      /// <summary>
      /// Values left on the stack at ret are dropped with the frame.
      /// </summary>
      private readonly Stack<IInterpreterStackValue> myStack = new();
      /// <summary>
      /// Branch operands are byte offsets; this map turns them into instruction indices for Jump.
      /// </summary>
      private readonly Dictionary<int, int> myIndexByOffset;
      private readonly IMetadataAssemblyInternals myMetadata;
      /// <summary>
      /// Set by a constrained. prefix and read and cleared by the call that follows.
      /// </summary>
      private IMetadataType myConstrainedType;
      /// <summary>
      /// Index of the next instruction; branches overwrite it.
      /// </summary>
      private int myNext;

      public Frame(ILCodeInterpreter interpreter, MethodInstantiation method, IMethodBody body, IInterpreterStackValue[] arguments)
      {
        myInterpreter = interpreter;
        myMethod = method;
        myBody = body;
        var metadataMethod = method.MethodSpecification.Method;
        myMetadata = metadataMethod.DeclaringType.Assembly.Internals;
        var parameterTypes = metadataMethod.Parameters.Select(p => p.Type.SubstituteGenericArguments(method));
        // An instance method gets its receiver as argument 0, typed as the owner type. Generic
        // arguments are substituted, so a method of List<int> sees int where it declared T.
        myArgumentTypes = (metadataMethod.IsStatic ? parameterTypes : parameterTypes.Prepend(method.MethodSpecification.OwnerType)).ToArray();
        if (arguments.Length != myArgumentTypes.Length)
          throw new InterpreterException($"{method} takes {myArgumentTypes.Length} arguments, not {arguments.Length}");
        // Value-type arguments are copied, and numbers are cut to the parameter type; for example
        // an int 300 passed to a byte parameter becomes 44.
        myArguments = arguments.Select((argument, i) => Coerce(Copy(argument), myArgumentTypes[i])).ToArray();
        myLocalTypes = body.LocalVariables.Select(type => type.SubstituteGenericArguments(method)).ToArray();
        // A local of by-ref or pointer type starts as null; every other local starts at its type's
        // default value.
        myLocals = myLocalTypes.Select(type => type.UnwrapFromReferenceAndPointer() == type ? type.CreateDefaultValue() : NullStackValue.Instance).ToArray();
        myIndexByOffset = body.Instructions.Select((instruction, index) => (instruction.Offset, index)).ToDictionary(x => x.Offset, x => x.index);
      }

      private IInterpreterKnownTypesProvider KnownTypes => myInterpreter.KnownTypesProvider;

      public IInterpreterStackValue Run()
      {
        var instructions = myBody.Instructions;
        for (var iteration = 0;; iteration++)
        {
          // On every instruction, backward branches included, the iteration count goes to the
          // lifetime check and the diagnostics counter.
          ILCodeInterpreterUtils.CheckLifetimeInLoop(iteration, myInterpreter.myLifetime);
          myInterpreter.myDiagnostics.OnInstruction();
          // Running off the end without ret is an interpreter error, not an exception of the
          // interpreted code.
          if (myNext >= instructions.Count)
            throw new InterpreterException($"{myMethod} ran past the end of its body");
          // The index advances before the step, so a branch inside Step replaces the fall-through
          // position.
          var instruction = instructions[myNext++];
          ThrownExceptionStackValue thrown;
          try
          {
            if (Step(instruction, out var result, out thrown))
              return result;
          }
          catch (Exception e) when (e is ArithmeticException or IndexOutOfRangeException or InvalidCastException or NullReferenceException)
          {
            thrown = IInterpreterStackValueEx.CreateInterpreterThrownException(e, KnownTypes);
          }

          // No handler is searched: the first exception ends this frame, and ExecuteCall in the
          // caller's frame returns it again, so it passes up to the top.
          if (thrown != null)
            return thrown;
        }
      }

      /// <summary>Executes one instruction; true when the method returns (with the result).</summary>
      private bool Step(JetBrains.Metadata.IL.Instruction instruction, out IInterpreterStackValue result, out ThrownExceptionStackValue thrown)
      {
        result = null;
        thrown = null;
        var name = instruction.Code.Name;
        var operand = instruction.Operand;
        // Short forms are folded into their long forms, so br.s shares the br case and ldloc.s
        // shares ldloc.
        var op = name.EndsWith(".s") ? name.Substring(0, name.Length - 2) : name;
        switch (op)
        {
          case "nop":
          case "break":
          case "readonly.":
          case "volatile.":
          case "tail.":
          case "unaligned.":
            return false;
          case "constrained.":
            // Remembered for the next call, which uses it to decide how to pass the receiver.
            myConstrainedType = ResolveType(operand);
            return false;

          case "ldarg.0": case "ldarg.1": case "ldarg.2": case "ldarg.3":
            // The last character of the name is the slot; for example ldarg.2 reads
            // myArguments[2].
            Push(Copy(myArguments[op[^1] - '0']));
            return false;
          case "ldarg":
            Push(Copy(myArguments[(int)operand]));
            return false;
          case "starg":
            // Stores are cut to the slot's declared type, as in Coerce.
            myArguments[(int)operand] = Coerce(Pop(), myArgumentTypes[(int)operand]);
            return false;
          case "ldarga":
            Push(SlotAddress(myArguments, myArgumentTypes, (int)operand));
            return false;
          case "ldloc.0": case "ldloc.1": case "ldloc.2": case "ldloc.3":
            Push(Copy(myLocals[op[^1] - '0']));
            return false;
          case "ldloc":
            Push(Copy(myLocals[(int)operand]));
            return false;
          case "stloc.0": case "stloc.1": case "stloc.2": case "stloc.3":
            myLocals[op[^1] - '0'] = Coerce(Pop(), myLocalTypes[op[^1] - '0']);
            return false;
          case "stloc":
            myLocals[(int)operand] = Coerce(Pop(), myLocalTypes[(int)operand]);
            return false;
          case "ldloca":
            Push(SlotAddress(myLocals, myLocalTypes, (int)operand));
            return false;

          case "ldnull":
            Push(NullStackValue.Instance);
            return false;
          case "ldstr":
            Push(new StringStackValue((string)operand, KnownTypes.GetKnownType(ElementType.String)));
            return false;
          case "ldc.i4.m1":
            Push(Int32(-1));
            return false;
          case "ldc.i4.0": case "ldc.i4.1": case "ldc.i4.2": case "ldc.i4.3": case "ldc.i4.4":
          case "ldc.i4.5": case "ldc.i4.6": case "ldc.i4.7": case "ldc.i4.8":
            Push(Int32(op[^1] - '0'));
            return false;
          case "ldc.i4":
            Push(Int32((int)operand));
            return false;
          case "ldc.i8":
            Push(new PrimitiveStackValue((long)operand, KnownTypes.GetKnownType(ElementType.I8)));
            return false;
          case "ldc.r4":
            Push(new PrimitiveStackValue((float)operand, KnownTypes.GetKnownType(ElementType.R4)));
            return false;
          case "ldc.r8":
            Push(new PrimitiveStackValue((double)operand, KnownTypes.GetKnownType(ElementType.R8)));
            return false;
          case "dup":
            Push(Copy(myStack.Peek()));
            return false;
          case "pop":
            Pop();
            return false;
          case "ret":
          {
            var returnType = myMethod.MethodSpecification.Method.ReturnValue.Type.SubstituteGenericArguments(myMethod);
            // A void method pops nothing. Otherwise the top value is coerced to the return type;
            // for example an int 300 returned from a method returning byte becomes 44.
            result = returnType.ToElementType() == ElementType.Void ? null : Coerce(Pop(), returnType);
            return true;
          }

          case "br":
            Jump((int)operand);
            return false;
          case "leave":
            // leave empties the stack. A leave out of a try guarded by a finally is refused,
            // because finally blocks are never run.
            CheckNoFinally(instruction.Offset, (int)operand);
            myStack.Clear();
            Jump((int)operand);
            return false;
          case "brfalse":
            if (!IsTrue(Pop())) Jump((int)operand);
            return false;
          case "brtrue":
            if (IsTrue(Pop())) Jump((int)operand);
            return false;
          case "beq": case "bne.un": case "blt": case "blt.un": case "bgt": case "bgt.un": case "ble": case "ble.un": case "bge": case "bge.un":
          {
            var right = Pop();
            var left = Pop();
            // The name without its leading b is the comparison; for example blt.un hands lt.un to
            // Compare.
            if (Compare(op.Substring(1), left, right)) Jump((int)operand);
            return false;
          }
          case "switch":
          {
            var targets = (int[])operand;
            // An index outside the table, negative ones included, falls through to the next
            // instruction.
            var index = Widen(Numeric(Pop())).Bits;
            if (index >= 0 && index < targets.Length) Jump(targets[index]);
            return false;
          }
          case "ceq": case "cgt": case "cgt.un": case "clt": case "clt.un":
          {
            var right = Pop();
            var left = Pop();
            // Comparison results are pushed as int32 0 or 1.
            Push(Int32(Compare(op.Substring(1), left, right) ? 1 : 0));
            return false;
          }

          case "add": case "sub": case "mul": case "div": case "div.un": case "rem": case "rem.un":
          case "and": case "or": case "xor": case "shl": case "shr": case "shr.un":
          {
            var right = Pop();
            var left = Pop();
            Push(Arithmetic(op, left, right));
            return false;
          }
          case "neg":
          case "not":
            Push(Unary(op, Pop()));
            return false;
          case "conv.i1": case "conv.u1": case "conv.i2": case "conv.u2": case "conv.i4": case "conv.u4": case "conv.i8": case "conv.u8":
          case "conv.i": case "conv.u": case "conv.r4": case "conv.r8": case "conv.r.un":
            Push(Convert(op, Pop()));
            return false;

          case "ldfld":
          {
            var field = ResolveField(operand);
            // A struct read out of a field is copied, so later changes to the copy leave the
            // object unchanged.
            Push(Copy(ObjectOf(Pop()).GetField(field)));
            return false;
          }
          case "stfld":
          {
            var field = ResolveField(operand);
            var value = Pop();
            // The value is popped before the instance because it was pushed last. ObjectOf also
            // follows an address, so stfld through a reference to a struct writes that struct.
            ObjectOf(Pop()).SetField(field, Coerce(value, FieldType(field)));
            return false;
          }
          case "ldflda":
          {
            var field = ResolveField(operand);
            var instance = ObjectOf(Pop());
            // The address holds getter and setter closures over the instance, so writes through it
            // change the field itself.
            Push(new AddressStackValue(ByRef(FieldType(field)), instance, field.ToString(), () => instance.GetField(field), value => instance.SetField(field, value)));
            return false;
          }
          case "ldsfld":
          case "stsfld":
          case "ldsflda":
          {
            var field = ResolveField(operand);
            // The static constructor runs before the first access of any of these three kinds. If
            // it throws, the access is skipped and the exception ends the frame.
            thrown = myInterpreter.EnsureInitialized(field.OwnerType);
            if (thrown != null)
              return false;
            var statics = myInterpreter.myStaticMembersHolder;
            if (op == "ldsfld")
              Push(Copy(statics.GetField(field)));
            else if (op == "stsfld")
              statics.SetField(field, Coerce(Pop(), FieldType(field)));
            else
              Push(new AddressStackValue(ByRef(FieldType(field)), statics, field.ToString(), () => statics.GetField(field), value => statics.SetField(field, value)));
            return false;
          }

          case "call":
          case "callvirt":
            // ExecuteCall pops the arguments and pushes a result only when the callee is not void.
            thrown = ExecuteCall(ResolveMethod(operand), op == "callvirt");
            return false;
          case "newobj":
            thrown = ExecuteNewObject(ResolveMethod(operand));
            return false;
          case "ldtoken":
          {
            var type = ResolveType(operand);
            // A type token is pushed as a type object labelled RuntimeTypeHandle; the
            // GetTypeFromHandle hook relabels it as a RuntimeType.
            Push(new TypeObjectStackValue(type, KnownTypes.GetKnownType("System.RuntimeTypeHandle")));
            return false;
          }

          case "newarr":
          {
            var elementType = ResolveType(operand);
            // A negative length throws OverflowException, which Run turns into an exception of the
            // interpreted code.
            var length = Widen(Numeric(Pop())).Bits;
            if (length < 0)
              throw new OverflowException("Arithmetic operation resulted in an overflow.");
            Push(new SZArrayStackValue(elementType, (uint)length));
            return false;
          }
          case "ldlen":
            // The length is pushed as a native unsigned int.
            Push(new PrimitiveStackValue((UIntPtr)ArrayOf(Pop()).Length, KnownTypes.GetKnownType(ElementType.U)));
            return false;
          case "ldelema":
          {
            // The index is popped before the array because the array was pushed first.
            var index = Index(Pop());
            var array = ArrayOf(Pop());
            var elementType = array.ElementType;
            Push(new AddressStackValue(ByRef(elementType), array, index, () => array.GetElementValue(index), value => array.SetElementValue(index, value)));
            return false;
          }
          case "ldelem": case "ldelem.i1": case "ldelem.u1": case "ldelem.i2": case "ldelem.u2": case "ldelem.i4": case "ldelem.u4":
          case "ldelem.i8": case "ldelem.i": case "ldelem.r4": case "ldelem.r8": case "ldelem.ref":
          {
            var index = Index(Pop());
            Push(Copy(ArrayOf(Pop()).GetElementValue(index)));
            return false;
          }
          case "stelem": case "stelem.i1": case "stelem.i2": case "stelem.i4": case "stelem.i8": case "stelem.i":
          case "stelem.r4": case "stelem.r8": case "stelem.ref":
          {
            var value = Pop();
            var index = Index(Pop());
            var array = ArrayOf(Pop());
            // The value is cut to the element type; for example storing 200 into an sbyte[] stores
            // -56.
            array.SetElementValue(index, Coerce(value, array.ElementType));
            return false;
          }

          case "ldind.i1": case "ldind.u1": case "ldind.i2": case "ldind.u2": case "ldind.i4": case "ldind.u4": case "ldind.i8":
          case "ldind.i": case "ldind.r4": case "ldind.r8": case "ldind.ref":
            // The typed forms read whatever the address holds, with no conversion to the width the
            // instruction names.
            Push(Copy(AddressOf(Pop()).Dereference(null)));
            return false;
          case "ldobj":
            Push(Copy(AddressOf(Pop()).Dereference(ResolveType(operand))));
            return false;
          case "stind.i1": case "stind.i2": case "stind.i4": case "stind.i8": case "stind.i": case "stind.r4": case "stind.r8": case "stind.ref":
          {
            var value = Pop();
            var address = AddressOf(Pop());
            // Through a by-ref address the value is cut to the referenced type; other addresses
            // store it unchanged.
            address.SetByRef(address.Type is IMetadataReferenceType reference ? Coerce(value, reference.Type) : value);
            return false;
          }
          case "stobj":
          {
            var type = ResolveType(operand);
            var value = Pop();
            AddressOf(Pop()).SetByRef(Coerce(value, type));
            return false;
          }
          case "initobj":
            // Replaces the target with a fresh default value rather than clearing the existing one
            // in place.
            AddressOf(Pop()).SetByRef(ResolveType(operand).CreateDefaultValue());
            return false;

          case "box":
          {
            var type = ResolveType(operand);
            var value = Pop();
            // Only value types are boxed, after being cut to the type; boxing a reference type
            // passes the value through unchanged.
            Push(type.IsValueType() ? ObjectStackValue.Box(Coerce(value, type)) : value);
            return false;
          }
          case "unbox.any":
          {
            var type = ResolveType(operand);
            var value = Pop();
            if (!type.IsValueType())
            {
              Push(CastClass(value, type));
              return false;
            }

            // A value type is unboxed only from a boxed object of exactly that type, or of an enum
            // whose underlying type it is. Null throws NullReferenceException.
            if (value is not ObjectStackValue { IsBoxed: true } box)
              throw value is NullStackValue ? new NullReferenceException() : new InvalidCastException($"{value.Type?.FullName} is not a boxed {type.FullName}");
            if (!box.Type.IsEqualTo(type) && !(box.Type.IsEnum() && box.Type.GetUnderlyingEnumType().IsEqualTo(type)))
              throw new InvalidCastException($"Unable to cast a boxed {box.Type.FullName} to {type.FullName}");
            Push(box.UnBox(type));
            return false;
          }
          case "castclass":
            Push(CastClass(Pop(), ResolveType(operand)));
            return false;
          case "isinst":
          {
            var type = ResolveType(operand);
            var value = Pop();
            // Never throws: null, or a value that is not an instance of the type, yields null.
            Push(value is not NullStackValue && value.Type != null && MethodHooks.IsInstanceOf(value.Type, type) ? value : NullStackValue.Instance);
            return false;
          }
          case "throw":
            // Only records the exception; Run returns it, so no handler in this method or its
            // callers runs.
            thrown = new ThrownExceptionStackValue(Pop());
            return false;

          default:
            throw new InterpreterException($"The interpreter does not support the instruction {name} (in {myMethod})");
        }
      }

      private ThrownExceptionStackValue ExecuteCall(MethodSpecification specification, bool isVirtual)
      {
        var method = specification.Method;
        // Arguments are filled last to first, so arguments[0] is the receiver of an instance call.
        var arguments = PopArguments(method.Parameters.Length + (method.IsStatic ? 0 : 1));
        var constrained = myConstrainedType;
        // Cleared here so the prefix applies to this call alone.
        myConstrainedType = null;
        if (!method.IsStatic)
        {
          // With constrained., the receiver arrives as an address. A reference type passes the
          // referenced object. A value type calling a method declared on Object, ValueType or Enum
          // is boxed. A value type calling its own method passes the address itself.
          if (constrained != null && arguments[0] is AddressStackValue receiverAddress)
          {
            var receiver = receiverAddress.Dereference(constrained);
            arguments[0] = !constrained.IsValueType() ? receiver
              : method.DeclaringType.FullyQualifiedName is "System.Object" or "System.ValueType" or "System.Enum" ? ObjectStackValue.Box(receiver) : receiverAddress;
          }

          // Run turns this into a NullReferenceException of the interpreted code.
          if (arguments[0] is NullStackValue)
            throw new NullReferenceException($"{method.Name} was called on null");
          // Only object receivers are devirtualized; a receiver passed as an address calls the
          // named method directly.
          if (isVirtual && method.IsVirtual && arguments[0] is ObjectStackValue instance)
            specification = Devirtualize(specification, instance.ClassType);
        }

        var result = myInterpreter.Call(new MethodInstantiation(specification), arguments);
        if (result is ThrownExceptionStackValue thrown)
          return thrown;
        // A non-void callee's null result is pushed as the null value, so the stack stays
        // balanced.
        if (specification.Method.ReturnValue.Type.ToElementType() != ElementType.Void)
          Push(result ?? NullStackValue.Instance);
        return null;
      }

      private ThrownExceptionStackValue ExecuteNewObject(MethodSpecification constructor)
      {
        var type = constructor.OwnerType;
        var arguments = PopArguments(constructor.Method.Parameters.Length);
        // Strings are not built through constructors here.
        if (type.Type.FullyQualifiedName == "System.String")
          throw new InterpreterException("The interpreter does not create strings with a constructor");

        if (type.IsValueType())
        {
          // A value type is built in a one-element array whose address is passed as this. The
          // constructor's field writes land in that slot, and the slot's final value is pushed.
          var slot = new[] { type.CreateDefaultValue() };
          var address = new AddressStackValue(ByRef(type), slot, 0, () => slot[0], value => slot[0] = value);
          var thrown = myInterpreter.Call(new MethodInstantiation(constructor), arguments.Prepend(address).ToArray()) as ThrownExceptionStackValue;
          if (thrown == null)
            Push(slot[0]);
          return thrown;
        }

        // A reference type is allocated first and passed as this; the constructor's null result is
        // ignored and the instance is pushed.
        var instance = new ObjectStackValue(type, false);
        var result = myInterpreter.Call(new MethodInstantiation(constructor), arguments.Prepend(instance).ToArray());
        if (result is ThrownExceptionStackValue constructorThrown)
          return constructorThrown;
        Push(instance);
        return null;
      }

      /// <summary>The override of the virtual method that the object's type (or its nearest base) declares.</summary>
      private static MethodSpecification Devirtualize(MethodSpecification declared, IMetadataClassType objectType)
      {
        var method = declared.Method;
        var isInterfaceMethod = method.DeclaringType.IsInterface;
        // Walks from the object's type up through its bases, substituting generic arguments at
        // each step. The first non-abstract virtual instance method with the same name and
        // parameter count wins. For an interface method, a name ending in "." plus the method's
        // name also matches, such as System.IDisposable.Dispose for Dispose.
        for (var type = objectType; type != null && type.Type.IsResolved; type = type.Type.Base?.SubstituteGenericArguments(type) as IMetadataClassType)
        {
          var candidate = type.Type.GetMethods().FirstOrDefault(m =>
            !m.IsStatic && m.IsVirtual && !m.IsAbstract && m.Parameters.Length == method.Parameters.Length &&
            (m.Name == method.Name || isInterfaceMethod && m.Name.EndsWith("." + method.Name)));
          if (candidate != null)
            return new MethodSpecification(candidate, type, declared.Arguments);
        }

        // With no override found, the declared method is called as it is.
        return declared;
      }

      private IInterpreterStackValue CastClass(IInterpreterStackValue value, IMetadataType type)
      {
        // Null always passes; otherwise IsInstanceOf decides.
        if (value is NullStackValue || value.Type != null && MethodHooks.IsInstanceOf(value.Type, type))
          return value;
        throw new InvalidCastException($"Unable to cast an object of type {value.Type?.FullName} to {type.FullName}");
      }

      /// <summary>A leave that would run finally blocks cannot be interpreted: they are not supported.</summary>
      private void CheckNoFinally(int offset, int target)
      {
        // A handler counts as a finally when its handler block lies after its try block and
        // contains endfinally. A leave from inside that try to a target outside it would have to
        // run the block.
        foreach (var handler in myBody.ExceptionHandlers)
        {
          var inTry = handler.TryOffset <= offset && offset < handler.TryOffset + handler.TryLength;
          var targetInTry = handler.TryOffset <= target && target < handler.TryOffset + handler.TryLength;
          var isFinally = handler.HandlerOffset >= handler.TryOffset + handler.TryLength &&
                          myBody.Instructions.Any(i => i.Offset >= handler.HandlerOffset && i.Offset < handler.HandlerOffset + handler.HandlerLength && i.Code.Name == "endfinally");
          if (inTry && !targetInTry && isFinally)
            throw new InterpreterException($"The interpreter does not run finally blocks (in {myMethod})");
        }
      }

      private MethodSpecification ResolveMethod(object operand)
      {
        // Tokens are resolved in the context of the running method, then rewritten with this
        // frame's generic arguments. For example a call to List<T>.Add made inside List<int>
        // becomes List<int>.Add.
        var specification = myMetadata.GetMethodFromToken((MetadataToken)operand, myMethod.MethodSpecification.Method)
                            ?? throw new InterpreterException($"The interpreter cannot find the method {operand} called from {myMethod}");
        return new MethodSpecification(specification.Method,
          specification.OwnerType.SubstituteGenericArguments(myMethod),
          specification.Arguments.Select(argument => argument.SubstituteGenericArguments(myMethod)).ToArray());
      }

      private FieldSpecification ResolveField(object operand)
      {
        var specification = myMetadata.GetFieldFromToken((MetadataToken)operand, myMethod.MethodSpecification.Method)
                            ?? throw new InterpreterException($"The interpreter cannot find the field {operand} used in {myMethod}");
        return new FieldSpecification(specification.Field, specification.OwnerType.SubstituteGenericArguments(myMethod));
      }

      private IMetadataType ResolveType(object operand) =>
        (myMetadata.GetTypeFromToken((MetadataToken)operand, myMethod.MethodSpecification.Method)
         ?? throw new InterpreterException($"The interpreter cannot find the type {operand} used in {myMethod}")).SubstituteGenericArguments(myMethod);

      /// <summary>
      /// A field's type is substituted with its owner's generic arguments; for example a field of
      /// type T in Box&lt;int&gt; is int.
      /// </summary>
      private static IMetadataType FieldType(FieldSpecification field) => field.Field.Type.SubstituteGenericArguments(field.OwnerType);

      private static IMetadataType ByRef(IMetadataType type) => new JetBrains.Metadata.Reader.Impl.MetadataReferenceType(type);

      /// <summary>
      /// The address of an argument or local; writes through it are coerced to the slot's type, as
      /// direct stores are.
      /// </summary>
      private AddressStackValue SlotAddress(IInterpreterStackValue[] slots, IMetadataType[] types, int index) =>
        new(ByRef(types[index]), slots, index, () => slots[index], value => slots[index] = Coerce(value, types[index]));

      /// <summary>
      /// Fields can be reached through an address, as when ldfld reads a struct passed by
      /// reference; null throws NullReferenceException.
      /// </summary>
      private static ObjectStackValue ObjectOf(IInterpreterStackValue value) => value switch
      {
        ObjectStackValue instance => instance,
        AddressStackValue address => ObjectOf(address.Dereference(null)),
        NullStackValue => throw new NullReferenceException(),
        _ => throw new InterpreterException($"The interpreter cannot read fields of {value}")
      };

      private static SZArrayStackValue ArrayOf(IInterpreterStackValue value) => value switch
      {
        SZArrayStackValue array => array,
        NullStackValue => throw new NullReferenceException(),
        _ => throw new InterpreterException($"{value} is not a one-dimensional array")
      };

      private static AddressStackValue AddressOf(IInterpreterStackValue value) =>
        value as AddressStackValue ?? throw new InterpreterException($"{value} is not an address");

      /// <summary>
      /// Checked, so an index outside the int range throws OverflowException, which Run converts.
      /// </summary>
      private static int Index(IInterpreterStackValue value) => checked((int)Widen(Numeric(value)).Bits);

      private void Jump(int offset) => myNext = myIndexByOffset[offset];

      private void Push(IInterpreterStackValue value) => myStack.Push(value);

      /// <summary>
      /// An empty stack means IL the interpreter cannot follow, and it aborts the evaluation.
      /// </summary>
      private IInterpreterStackValue Pop() => myStack.Count > 0 ? myStack.Pop() : throw new InterpreterException($"The evaluation stack of {myMethod} is empty");

      private IInterpreterStackValue[] PopArguments(int count)
      {
        var arguments = new IInterpreterStackValue[count];
        // Filled back to front because the last argument is on top of the stack.
        for (var i = count - 1; i >= 0; i--)
          arguments[i] = Pop();
        return arguments;
      }

      private PrimitiveStackValue Int32(int value) => new(value, KnownTypes.GetKnownType(ElementType.I4));

      /// <summary>A value-type instance is copied when it is read by value; other values are shared.</summary>
      private static IInterpreterStackValue Copy(IInterpreterStackValue value) =>
        value is ObjectStackValue { IsBoxed: false } instance && instance.ClassType.IsValueType() ? instance.CopyValue() : value;

      /// <summary>A number stored to a location of a primitive (or enum) type takes that type, as the store instructions truncate.</summary>
      private static IInterpreterStackValue Coerce(IInterpreterStackValue value, IMetadataType type)
      {
        // With no type there is nothing to coerce to.
        if (type == null)
          return value;
        // An enum is cut to its underlying primitive width, but the value keeps the enum as its
        // type.
        var elementType = (type.IsEnum() ? type.GetUnderlyingEnumType() : type).ToElementType();
        // Values stored to non-primitive types pass through unchanged.
        if (elementType.ToPrimitiveType() == null)
          return value;
        return value switch
        {
          PrimitiveStackValue primitive => new PrimitiveStackValue(ClrArithmetic.Instance.Conv(primitive.Value, elementType), type),
          AddressStackValue { NumericValue: { } number } => new PrimitiveStackValue(ClrArithmetic.Instance.Conv(number, elementType), type),
          _ => value
        };
      }

      /// <summary>
      /// An address that carries a number joins arithmetic as a native unsigned int.
      /// </summary>
      private static object Numeric(IInterpreterStackValue value) => value switch
      {
        PrimitiveStackValue primitive => primitive.Value,
        AddressStackValue { NumericValue: { } number } => (UIntPtr)number,
        _ => throw new InterpreterException($"{value} is not a number")
      };

      private static bool IsTrue(IInterpreterStackValue value) => value switch
      {
        NullStackValue => false,
        PrimitiveStackValue primitive => Widen(primitive.Value) is var (kind, bits, real) && (kind == NumberKind.F ? real != 0 : bits != 0),
        AddressStackValue { NumericValue: { } number } => number != 0,
        _ => true
      };

      /// <summary>
      /// The stack's number categories, which decide the kind of each arithmetic result.
      /// </summary>
      private enum NumberKind { I4, I8, I, F }

      /// <summary>The number as the evaluation stack holds it: a 32-bit, 64-bit or native integer (its bits), or a double.</summary>
      private static (NumberKind Kind, long Bits, double Real) Widen(object value) => value switch
      {
        bool b => (NumberKind.I4, b ? 1 : 0, 0),
        char c => (NumberKind.I4, c, 0),
        sbyte or byte or short or ushort or int => (NumberKind.I4, System.Convert.ToInt64(value), 0),
        uint u => (NumberKind.I4, unchecked((int)u), 0),
        long l => (NumberKind.I8, l, 0),
        ulong ul => (NumberKind.I8, unchecked((long)ul), 0),
        IntPtr p => (NumberKind.I, p.ToInt64(), 0),
        UIntPtr up => (NumberKind.I, unchecked((long)up.ToUInt64()), 0),
        float f => (NumberKind.F, 0, f),
        double d => (NumberKind.F, 0, d),
        _ => throw new InterpreterException($"{value} is not a number")
      };

      private IInterpreterStackValue Arithmetic(string op, IInterpreterStackValue leftValue, IInterpreterStackValue rightValue)
      {
        var left = Widen(Numeric(leftValue));
        var right = Widen(Numeric(rightValue));
        var isShift = op.StartsWith("sh");
        // A shift takes the left operand's kind. Otherwise the widest kind wins, in the order
        // float, int64, native int, int32; for example int32 plus int64 is computed in 64 bits.
        var kind = isShift ? left.Kind
          : left.Kind == NumberKind.F || right.Kind == NumberKind.F ? NumberKind.F
          : left.Kind == NumberKind.I8 || right.Kind == NumberKind.I8 ? NumberKind.I8
          : left.Kind == NumberKind.I || right.Kind == NumberKind.I ? NumberKind.I : NumberKind.I4;
        unchecked
        {
          switch (kind)
          {
            case NumberKind.F:
            {
              // An integer operand of a floating operation is converted from its bits, which Widen
              // has already sign-extended.
              var (a, b) = (left.Kind == NumberKind.F ? left.Real : left.Bits, right.Kind == NumberKind.F ? right.Real : right.Bits);
              double value = op switch
              {
                "add" => a + b, "sub" => a - b, "mul" => a * b, "div" => a / b, "rem" => a % b,
                _ => throw new InterpreterException($"{op} is not defined for floating-point numbers")
              };
              // Every floating result is pushed as R8, even when both operands were float32.
              return new PrimitiveStackValue(value, KnownTypes.GetKnownType(ElementType.R8));
            }
            case NumberKind.I4:
            {
              // Division by zero throws explicitly. The unsigned forms reinterpret the bits; for
              // example -1 div.un 2 gives 2147483647.
              int a = (int)left.Bits, b = (int)right.Bits;
              int value = op switch
              {
                "add" => a + b, "sub" => a - b, "mul" => a * b,
                "div" => b == 0 ? throw new DivideByZeroException() : a / b,
                "div.un" => b == 0 ? throw new DivideByZeroException() : (int)((uint)a / (uint)b),
                "rem" => b == 0 ? throw new DivideByZeroException() : a % b,
                "rem.un" => b == 0 ? throw new DivideByZeroException() : (int)((uint)a % (uint)b),
                "and" => a & b, "or" => a | b, "xor" => a ^ b,
                "shl" => a << (int)right.Bits, "shr" => a >> (int)right.Bits, "shr.un" => (int)((uint)a >> (int)right.Bits),
                _ => throw new InterpreterException($"Unknown operation {op}")
              };
              return Int32(value);
            }
            default:
            {
              long a = left.Bits, b = right.Bits;
              // An int32 operand mixed with int64 or native int is sign-extended; for example
              // int32 -1 plus int64 1 gives 0.
              if (left.Kind == NumberKind.I4) a = (int)a;
              if (right.Kind == NumberKind.I4) b = (int)b;
              long value = op switch
              {
                "add" => a + b, "sub" => a - b, "mul" => a * b,
                "div" => b == 0 ? throw new DivideByZeroException() : a / b,
                "div.un" => b == 0 ? throw new DivideByZeroException() : (long)((ulong)a / (ulong)b),
                "rem" => b == 0 ? throw new DivideByZeroException() : a % b,
                "rem.un" => b == 0 ? throw new DivideByZeroException() : (long)((ulong)a % (ulong)b),
                "and" => a & b, "or" => a | b, "xor" => a ^ b,
                "shl" => a << (int)right.Bits, "shr" => a >> (int)right.Bits, "shr.un" => (long)((ulong)a >> (int)right.Bits),
                _ => throw new InterpreterException($"Unknown operation {op}")
              };
              // Both 64-bit kinds compute in long; only the pushed type differs.
              return kind == NumberKind.I8
                ? new PrimitiveStackValue(value, KnownTypes.GetKnownType(ElementType.I8))
                : new PrimitiveStackValue((IntPtr)value, KnownTypes.GetKnownType(ElementType.I));
            }
          }
        }
      }

      private IInterpreterStackValue Unary(string op, IInterpreterStackValue operand)
      {
        // neg and not keep the operand's kind; a float is negated as a double, and not is refused
        // for it.
        var (kind, bits, real) = Widen(Numeric(operand));
        unchecked
        {
          return kind switch
          {
            NumberKind.F when op == "neg" => new PrimitiveStackValue(-real, KnownTypes.GetKnownType(ElementType.R8)),
            NumberKind.F => throw new InterpreterException("not is not defined for floating-point numbers"),
            NumberKind.I4 => Int32(op == "neg" ? -(int)bits : ~(int)bits),
            NumberKind.I8 => new PrimitiveStackValue(op == "neg" ? -bits : ~bits, KnownTypes.GetKnownType(ElementType.I8)),
            _ => new PrimitiveStackValue((IntPtr)(op == "neg" ? -bits : ~bits), KnownTypes.GetKnownType(ElementType.I))
          };
        }
      }

      private IInterpreterStackValue Convert(string op, IInterpreterStackValue operand)
      {
        var value = Numeric(operand);
        var target = op switch
        {
          "conv.i1" => ElementType.I1, "conv.u1" => ElementType.U1, "conv.i2" => ElementType.I2, "conv.u2" => ElementType.U2,
          "conv.i4" => ElementType.I4, "conv.u4" => ElementType.U4, "conv.i8" => ElementType.I8, "conv.u8" => ElementType.U8,
          "conv.i" => ElementType.I, "conv.u" => ElementType.U, "conv.r4" => ElementType.R4, _ => ElementType.R8
        };
        // conv.r.un reads an integer's widened 64-bit pattern as unsigned, so ClrArithmetic
        // converts it through its unsigned path.
        if (op == "conv.r.un" && value is not (float or double))
          value = unchecked((ulong)Widen(value).Bits);
        // The pushed type is the target's; for example conv.u1 of 300 pushes the byte 44.
        return new PrimitiveStackValue(ClrArithmetic.Instance.Conv(value, target), KnownTypes.GetKnownType(target));
      }

      /// <summary>The comparison (eq, ne.un, lt, gt, le, ge, with .un for unsigned or unordered) of two values.</summary>
      private static bool Compare(string comparison, IInterpreterStackValue left, IInterpreterStackValue right)
      {
        var unsigned = comparison.EndsWith(".un");
        var relation = unsigned ? comparison.Substring(0, comparison.Length - 3) : comparison;
        // eq and ne use the values' own equality, so references and non-numbers can be compared
        // too.
        if (relation == "eq")
          return left.IsEquals(right);
        if (relation == "ne")
          return !left.IsEquals(right);
        // Ordering needs numbers on both sides; for references, only cgt.un against null on the
        // right is accepted.
        if (left is not PrimitiveStackValue && left is not AddressStackValue { NumericValue: not null } ||
            right is not PrimitiveStackValue && right is not AddressStackValue { NumericValue: not null })
        {
          // Only "a != null" compiles to a comparison of references: cgt.un of the object and null.
          if (relation == "gt" && unsigned)
            return left is not NullStackValue && right is NullStackValue;
          throw new InterpreterException($"The interpreter cannot order {left} and {right}");
        }

        var a = Widen(Numeric(left));
        var b = Widen(Numeric(right));
        int order;
        if (a.Kind == NumberKind.F || b.Kind == NumberKind.F)
        {
          var x = a.Kind == NumberKind.F ? a.Real : a.Kind == NumberKind.I4 ? (int)a.Bits : a.Bits;
          var y = b.Kind == NumberKind.F ? b.Real : b.Kind == NumberKind.I4 ? (int)b.Bits : b.Bits;
          // With a NaN operand, every ordered comparison is false and every unordered (.un) one is
          // true.
          if (double.IsNaN(x) || double.IsNaN(y))
            return unsigned;
          order = x.CompareTo(y);
        }
        else
        {
          var x = a.Kind == NumberKind.I4 ? (int)a.Bits : a.Bits;
          var y = b.Kind == NumberKind.I4 ? (int)b.Bits : b.Bits;
          // Unsigned comparison zero-extends int32 values from 32 bits, so int32 -1 compares as
          // 4294967295 and is greater than 1.
          order = unsigned
            ? (a.Kind == NumberKind.I4 ? (ulong)(uint)x : (ulong)x).CompareTo(b.Kind == NumberKind.I4 ? (ulong)(uint)y : (ulong)y)
            : x.CompareTo(y);
        }

        // The sign of order answers the relation; for example order -1 makes lt and le true.
        return relation switch
        {
          "lt" => order < 0, "gt" => order > 0, "le" => order <= 0, "ge" => order >= 0,
          _ => throw new InterpreterException($"Unknown comparison {comparison}")
        };
      }
    }
  }
}
