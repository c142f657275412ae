/*
 * Abstract base for data breakpoints that watch a memory range, holding its address, size, last
 * known bytes and offset, plus a presentation of the watched value. EvaluateAndUpdatePresentation
 * finds the parent user object by label, binds it to the current top frame and asks the subclass
 * for a fresh presentation, which replaces ObjectPresentation. Subclasses decide how the value is
 * presented and which values they belong to.
 */
using JetBrains.Annotations;
using JetBrains.Util;
using Mono.Debugging.Backend;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.DebuggerOptions;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using MetadataLite.API;
using Mono.Debugging.Backend.ObjectId;
using Mono.Debugging.Backend.Values;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Client;

namespace Mono.Debugging.Win32.Breakpoints.DataBreakpoints
{
  public abstract class CorDataBreakpoint : DataBreakpoint
  {
    /// <summary>
    /// A single static logger shared by every subclass instance.
    /// </summary>
    protected static readonly ILogger Logger = JetBrains.Util.Logging.Logger.GetLogger<CorDataBreakpoint>();

    /// <summary>
    /// Settable, unlike MemorySize and Offset, so the watched address can be moved after
    /// construction.
    /// </summary>
    public ulong Address
    {
      get;
      set;
    }

    public uint MemorySize
    {
      get;
    }
    
    /// <summary>
    /// The byte contents of the watched range, replaceable so a newer snapshot can be stored.
    /// </summary>
    [NotNull]
    public byte[] MemoryContent
    {
      get;
      set;
    }

    public ulong Offset
    {
      get;
    }
    
    [NotNull]
    public IValuePresentation ObjectPresentation
    {
      get;
      set;
    }

    protected CorDataBreakpoint(int index, ulong address, uint memorySize, byte[] memoryContent, ulong offset,
      [NotNull] string parentLabel, [NotNull] string objectName, [NotNull] IValuePresentation objectPresentation,
      [NotNull] IMetadataTypeLite parentType)
      : base(index, objectName, parentLabel, parentType)
    {
      Address = address;
      MemorySize = memorySize;
      MemoryContent = memoryContent;
      Offset = offset;
      ObjectPresentation = objectPresentation;
    }

    /// <summary>
    /// Returns null without touching ObjectPresentation when there is no top frame, when
    /// ParentLabel does not resolve to a user variable reference, or when the subclass yields no
    /// presentation. Only a non-null result is stored and returned.
    /// </summary>
    [CanBeNull]
    public IValuePresentation EvaluateAndUpdatePresentation(ICallStack callStack, IUserObjects<ICorValue> userObjects, IEvaluationOptions evaluationOptions,
      IValueServicesFacade<ICorValue> valueServices)
    {
      IStackFrame topFrame = callStack.TopFrame;
      if (topFrame == null)
      {
        Logger.Warn("Top frame is null, can't evaluate required expression");
        return null;
      }

      var parentUserVariable = userObjects.GetObject(ParentLabel) as IUserVariableReference<ICorValue>;
      if (parentUserVariable == null)
      {
        Logger.Warn("Can't get parent object by its label: " + ParentLabel);
        return null;
      }

      // Binding to the top frame makes the evaluation use the current stop's context.
      FrameBoundValueReference<ICorValue> parentFrameValueReference = parentUserVariable.ToFrameBound(topFrame);

      IValuePresentation result = GetValuePresentation(parentFrameValueReference, evaluationOptions, valueServices);
      if (result == null)
      {
        Logger.Warn("Failed to evaluate new presentation for data breakpoint");
        return null;
      }

      ObjectPresentation = result;
      return result;
    }

    /// <summary>
    /// Subclasses receive the parent reference and produce the presentation of their own watched
    /// value, or null on failure.
    /// </summary>
    [CanBeNull]
    protected abstract IValuePresentation GetValuePresentation(IValueReference<ICorValue> parentReference,
      IPresentationOptions presentationOptions, IValueServicesFacade<ICorValue> valueServices);

    /// <summary>
    /// Lets callers match an evaluated value to the breakpoint that watches it.
    /// </summary>
    public abstract bool IsFor(IValue<ICorValue> value);
  }
}
