/*
 * Wraps System.Threading.Tasks.Task or Task<T> in one app domain. It also gives a task object from
 * the debuggee an object role, built on a plain value reference to it, through which
 * SetNotificationForWaitCompletion can be called.
 */
using JetBrains.Annotations;
using Mono.Debugging.Backend.Values.ValueReferences;
using Mono.Debugging.Backend.Values.ValueRoles;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Marshallable;

namespace TypeSystem.KnownTypes.Predefined
{
  /// <summary><c>System.Threading.Tasks.Task</c> (or <c>Task&lt;T&gt;</c>) in one app domain.</summary>
  public sealed class SystemTaskType<TValue> : KnownTypeBase<TValue> where TValue : class
  {
    /// <summary>
    /// DomainKnownTypes finds Task&lt;T&gt; by appending `1 to this name.
    /// </summary>
    public const string FullName = "System.Threading.Tasks.Task";

    public SystemTaskType([NotNull] IReifiedType<TValue> reifiedType, [NotNull] IDomainKnownTypes<TValue> domain) : base(reifiedType, domain)
    {
    }

    /// <summary>A task object of the debuggee seen as this type.</summary>
    [NotNull]
    public TaskInstance Instance([NotNull] IStackFrame frame, [NotNull] IValueFetchOptions options, [NotNull] TValue task) =>
      new(this, Domain.KnownTypes.RoleFactory.CreateObjectRole(new SimpleValueReference<TValue>(task, frame, Domain.KnownTypes.RoleFactory), ReifiedType, options, false),
        frame, options);

    /// <summary>
    /// Binds the object role of one task value to its type. The frame and options are kept so the
    /// bool argument can be made as a primitive of that frame. The method is looked up by name with
    /// a single System.Boolean parameter.
    /// </summary>
    public sealed class TaskInstance
    {
      private readonly SystemTaskType<TValue> myType;
      private readonly IObjectValueRole<TValue> myRole;

      private readonly IStackFrame myFrame;
      private readonly IValueFetchOptions myOptions;

      internal TaskInstance(SystemTaskType<TValue> type, IObjectValueRole<TValue> role, IStackFrame frame, IValueFetchOptions options)
      {
        myType = type;
        myRole = role;
        myFrame = frame;
        myOptions = options;
      }

      /// <summary>Calls <c>SetNotificationForWaitCompletion(bool)</c>, which makes the debugger be told when the task completes.</summary>
      [NotNull]
      public ICallable<TValue> SetNotificationForWaitCompletion(bool isTrue) =>
        myType.GetMethod("SetNotificationForWaitCompletion", "System.Boolean")
          .ToInstanceCallable(myRole, ValueMarshallers.Value(myType.Domain.KnownTypes.ValueFactory.CreatePrimitive(myFrame, myOptions, isTrue)));
    }
  }
}
