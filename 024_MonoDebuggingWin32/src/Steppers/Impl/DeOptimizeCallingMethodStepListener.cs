/*
 * Before a step-into, this forces the runtime to deoptimize the methods that the current sequence
 * point is about to call, so the step can land in their code. BeforeStepInto decodes the IL of the
 * current sequence point range, which is cached per frame and range. It resolves each call,
 * callvirt or newobj target through the calling module's metadata and passes at most two targets
 * to the function deoptimizer. For a virtual callvirt it first asks the data-flow analysis which
 * concrete method ran, and it falls back to the referenced method when that gives nothing. Targets
 * are mapped to runtime functions through FindModuleInfo and GetCorFunction, and other step kinds
 * do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Debugger.CorApi.ComInterop;
using JetBrains.Diagnostics;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.IL;
using JetBrains.Metadata.Reader.API;
using JetBrains.Util;
using JetBrains.Util.Collections;
using Mono.Debugging.Autofac;
using Mono.Debugging.Backend.DFA;
using Mono.Debugging.Client;
using Mono.Debugging.Client.Steppers;
using Mono.Debugging.Utils;
using Mono.Debugging.Win32.CorAppDomainsInfo;
using Mono.Debugging.Win32.CorFunctionDeOptimizer;
using Mono.Debugging.Win32.Frames;
using Mono.Debugging.Win32.Threads;
using Mono.Debugging.Win32.Utils;

// MelbeTra disable PossibleMultipleEnumeration

namespace Mono.Debugging.Win32.Steppers.Impl
{
  [DebuggerSessionComponent]
  public partial class DeOptimizeCallingMethodStepListener :
    IStepListener<ICorThread, CorStepContext>
  {
    [NotNull]
    private readonly CorDebuggerSession myCorDebuggerSession;

    [NotNull]
    private readonly ICorFunctionDeOptimizer myCorFunctionDeOptimizer;

    [NotNull]
    private readonly ILogger myLogger;

    /// <summary>
    /// Caches the IL instructions of the sequence point range per frame
    /// </summary>
    [NotNull]
    private readonly CachedValue<IEnumerable<Instruction>, CorStepContext>
      myCachedSPInstructions;

    private bool? myIsApplicable;

    public DeOptimizeCallingMethodStepListener(
      [NotNull] CorDebuggerSession corDebuggerSession,
      [NotNull] ICorFunctionDeOptimizer corFunctionDeOptimizer,
      [NotNull] ILogger logger)
    {
      myCorDebuggerSession = corDebuggerSession;
      myCorFunctionDeOptimizer = corFunctionDeOptimizer;
      myLogger = logger;

      // The factory decodes the IL between the start and end offsets of the sequence point range
      // and copies it with ToArray, so enumerating a cached result again does not decode the IL
      // again. Two contexts share an entry only when both Frame and SequencePointRange are
      // non-null and equal, so a context with a null frame never matches another one. The hash
      // adds the two hash codes and uses 0 for a null part.
      myCachedSPInstructions =
        new CachedValue<IEnumerable<Instruction>, CorStepContext>(
          stepContext => CorDebugFunctionUtil
                         .EnumerateILInstructions(
                           stepContext.Function,
                           Assertion
                             .NotNull(
                               stepContext.SequencePointRange,
                               "stepContext.SequencePointRange")
                             .StartOffset,
                           Assertion
                             .NotNull(
                               stepContext.SequencePointRange,
                               "stepContext.SequencePointRange")
                             .EndOffset)
                         .ToArray(),
          EqualityComparer.Create<CorStepContext>(
            (a, b) => a.Frame?.Equals(b.Frame) == true &&
                      a.SequencePointRange?.Equals(b.SequencePointRange) == true,
            a => (a.Frame?.GetHashCode() ?? 0) +
                 (a.SequencePointRange
                   ?.GetHashCode() ?? 0)));
    }

    public void BeforeStepInto(CorStepContext stepContext)
    {
      if (!IsApplicable(stepContext))
      {
        return;
      }

      // The stepping thread's app domain is used both to read the deoptimization setting and to
      // resolve target modules further down.
      ICorDebugAppDomain corAppDomain =
        ICorDebugThreadEx.GetAppDomain(stepContext.Thread.CorDebugThread);

      // The domain is expected to be registered already, and Assertion.NotNull reports the given
      // message when the lookup returns null.
      ulong appDomainId =
        Assertion
          .NotNull(
            myCorDebuggerSession.AppDomainsManager.TryGetAppDomainInfo(
              corAppDomain),
            "We must have already loaded this domain")
          .Id;

      // Deoptimization can be switched off per app domain, keyed by the Id taken from the domain
      // info.
      if (!myCorFunctionDeOptimizer.IsDeOptimizationIsEnabled(appDomainId))
      {
        return;
      }

      // This check must come before myCachedSPInstructions.Get, whose factory asserts that the
      // range is non-null; a missing range here only logs a warning.
      if (stepContext.SequencePointRange == null)
      {
        myLogger.Warn(
          "Can't do deoptimization because sequence point we stay in is null. Exiting");
        return;
      }

      // Module metadata is resolved lazily, only once a call-like instruction is reached, so
      // ranges without calls never touch it. The lambda yields null when the module has no
      // metadata, and that null is asserted at first use.
      var assemblyInternalsLazy =
        new Lazy<IMetadataAssemblyInternals>(
          () =>
            myCorDebuggerSession.AppDomainsManager
                                .GetOrCreateModuleInfo(
                                  Assertion
                                    .NotNull(
                                      stepContext.Module,
                                      "Step context module is expected to be not null"))
                                .Metadata?.MetadataAssembly?.Internals);

      // The decode context of the stepping method is built once and reused for every call token in
      // the range.
      var decodeContext =
        new Lazy<TypeDecodeContext>(
          () => CorSmartStepIntoProvider.GetDecodeContext(
            assemblyInternalsLazy.Value,
            (MetadataToken)stepContext.MethodToken,
            myLogger));

      IEnumerable<Instruction> spInstructions =
        myCachedSPInstructions.Get(stepContext);

      // Example: for a range with call A, callvirt B and call C, A and B are considered and the
      // method returns before C. Only resolved targets decrement the counter.
      int targetMethodsLimit =
        2; // After first two methods (usually we have propertyGet call in the debugger), we don't deoptimize anything more

      foreach (Instruction instruction in spInstructions)
      {
        // This also keeps calls that already ran earlier in the same sequence point out of the
        // two-target count.
        if (instruction.Offset < stepContext.CurrentIlOffset)
        {
          // While method calls can't be before the sp range, there's a bug in coreclr - https://github.com/dotnet/coreclr/issues/13582
          // In this case we just neglect this instruction
          continue;
        }

        switch (instruction.Code.Value)
        {
          case OpcodeValue.Call:
          case OpcodeValue.Callvirt:
          case OpcodeValue.Newobj:
            // For these three opcodes the operand is a method token.
            var token = (MetadataToken)instruction.Operand;

            // The token is resolved in the calling module's metadata using the stepping method's
            // decode context.
            MethodSpecification? methodSpec =
              Assertion
                .NotNull(
                  assemblyInternalsLazy.Value,
                  "IMetadataAssemblyInternals is expected to be not null")
                .GetMethodFromToken(
                  token,
                  decodeContext.Value);

            if (methodSpec == null)
            {
              // assembly is unresolved (metadata not found or corrupted)
              continue;
            }

            // In case the value is virtual, we cannot get predict which instruction will be actually called.
            // We need to figure it out in runtime.
            // Abstract methods cannot be step into
            if (!DeOptimizeAccordingToDFAIfNeeded(
                  stepContext.Frame,
                  instruction,
                  methodSpec.Method,
                  corAppDomain)
                && !Assertion
                  .NotNull(
                    methodSpec.Method,
                    "IMetadataMethod is expected to be not null")
                  .IsAbstract)
            {
              // This is reached when the DFA path deoptimized nothing and the target is not
              // abstract. The referenced method is looked up in its own module within this app
              // domain, and an InvalidOperationException is thrown if that module is not found
              // there.
              ICorDebugFunction correspondingFunction =
                GetCorFunction(
                  methodSpec.Method.Assembly,
                  methodSpec.Method.Token,
                  corAppDomain,
                  out var corModuleInfo);

              myCorFunctionDeOptimizer.DeOptimizeIfNeededSafe(
                correspondingFunction,
                corModuleInfo);
            }

            // The counter drops for each resolved target, whether or not anything was deoptimized
            // for it.
            if (--targetMethodsLimit == 0)
            {
              return;
            }

            break;

          default:
            break;
        }
      }
    }

    public void BeforeStepOver(CorStepContext stepContext)
    {
      // DeOptimize before stepping is needed only during CorStepIn
    }

    public void BeforeStepOut(CorStepContext stepContext)
    {
      // DeOptimize before stepping is needed only during CorStepIn
    }

    public void BeforeSmartStepInto(SmartStepIntoInfo smartStepIntoInfo)
    {
      // Not supported as this class works with raw IL intructions
    }

    public void OnDebuggerBreak()
    {
    }

    /// <summary>
    /// Handles a callvirt to a virtual method by finding which method the data-flow analysis saw
    /// being called at that site and deoptimizing that one. It returns true only when such a method
    /// was found and the deoptimizer reported success. Any false result, including a failed
    /// deoptimization, makes the caller fall back to the referenced method.
    /// </summary>
    private bool DeOptimizeAccordingToDFAIfNeeded(
      [NotNull] ICorFrame stepContextFrame,
      [NotNull] Instruction methodCallInstruction,
      [CanBeNull] IMetadataMethod method,
      [NotNull] ICorDebugAppDomain appDomain)
    {
      if (methodCallInstruction.Code.Value != OpcodeValue.Callvirt)
      {
        return false;
      }

      // Only virtual methods need the runtime information
      if (!method.IsVirtual)
      {
        return false;
      }

      myLogger.WhenTrace()
              ?.Log(
                "The method we're going to step into is virtual. Checking which methods to execute");

      // The source location comes from the top frame of the session's active thread, not from
      // stepContextFrame.
      var stepContextStackFrame =
        Assertion
          .NotNull(
            myCorDebuggerSession.ActiveThread.CallStack.TopFrame,
            "We can't step on not existed frame");

      var dfaTrackerResults =
        myCorDebuggerSession.IDFAManager.GetDFATrackerResults(
          stepContextStackFrame.Properties.SourceLocation);

      // Without DFA results for this location the runtime target is unknown.
      if (dfaTrackerResults == null)
      {
        return false;
      }

      foreach ((Instruction instruction, IMetadataMethod calledMethod) in
        dfaTrackerResults.FirstLevelCalledMethods)
      {
        IMetadataMethod instructionReferencedMethod =
          Assertion
            .NotNull(
              instruction.TryGetMethodSpecificationOperand(),
              "It's expected to have MethodToken in this instruction")
            .Method;

        // The first callvirt entry whose referenced method equals the stepped method is used, so
        // if several call sites in the location reference the same virtual method, only the first
        // one counts.
        if (instruction.Code.Value == OpcodeValue.Callvirt
            && Assertion
              .NotNull(
                instructionReferencedMethod,
                "Method is expected to be not null")
              .Equals(method))
        {
          myLogger.WhenTrace()
                  ?.Log(
                    $"According to DFA {calledMethod} was called in runtime");

          ICorDebugFunction correspondingFunction =
            GetCorFunction(
              calledMethod.Assembly,
              calledMethod.Token,
              appDomain,
              out var corModuleInfo);

          return myCorFunctionDeOptimizer.DeOptimizeIfNeededSafe(
            correspondingFunction,
            corModuleInfo);
        }
      }

      return false;
    }

    [NotNull]
    private ICorDebugFunction GetCorFunction(
      [NotNull] IMetadataAssembly assembly,
      [NotNull] MetadataToken functionToken,
      [NotNull] ICorDebugAppDomain appDomain,
      out CorModuleInfo corModuleInfo)
    {
      // Here a missing module is an error rather than a null result.
      corModuleInfo
        = FindModuleInfo(assembly, appDomain)
          ?? throw new InvalidOperationException(
            "We didn't manage to find the module for the function");

      // The function is fetched from the module by the raw token value, so the token must belong
      // to the assembly that was used to find the module.
      ICorDebugFunction correspondingFunction =
        ICorDebugModuleEx.GetFunctionFromToken(
          corModuleInfo.Module,
          functionToken.Value);
      return correspondingFunction;
    }

    /// <summary>
    /// Picks the loaded module for an assembly in three tiers. The same assembly object returns at
    /// once; otherwise the result is a module with an equal assembly Id, and failing that one with
    /// an equal Mvid. Later matches overwrite earlier ones, so when two modules share the Mvid and
    /// nothing matches by reference or Id, the second is returned. The result is null when nothing
    /// matches.
    /// </summary>
    [CanBeNull]
    private CorModuleInfo FindModuleInfo(
      [NotNull] IMetadataAssembly assembly,
      [NotNull] ICorDebugAppDomain appDomain)
    {
      IEnumerable<CorModuleInfo> modules = Assertion
        .NotNull(
          myCorDebuggerSession.AppDomainsManager.TryGetAppDomainInfo(
            appDomain),
          "Expected to have app domain here")
        .GetAllModules();

      CorModuleInfo? candidateByID = null;
      CorModuleInfo? candidateByMvid = null;

      foreach (CorModuleInfo module in modules)
      {
        IMetadataAssembly? moduleAssembly =
          module.Metadata?.MetadataAssembly; // Checked for null

        // Modules without loaded metadata are skipped and never become candidates.
        if (moduleAssembly != null)
        {
          if (assembly == moduleAssembly)
          {
            return module;
          }

          if (assembly.Id == moduleAssembly.Id)
          {
            candidateByID = module;
          }

          if (assembly.Id.Mvid == moduleAssembly.Id.Mvid)
          {
            candidateByMvid = module;
          }
        }
      }

      return candidateByID ?? candidateByMvid;
    }
  }
}
