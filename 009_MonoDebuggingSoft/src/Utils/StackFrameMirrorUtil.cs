/*
 * Extension methods that derive display and classification data for a soft-debugger stack frame.
 * Checks against the target VM version (2.12, 2.15, 2.21) gate reading custom attributes and
 * generic arguments. On older runtimes the helpers fall back to plainer results instead of
 * failing. GetSourceLocation and GetPresentationMethodName build the frame text shown to the user.
 * GetExternalCodeInfo combines the hidden-attribute check, the session's provider and the
 * project-assemblies-only option to decide whether a frame counts as external.
 */
using System;
using System.Linq;
using System.Text;
using JetBrains.Annotations;
using Mono.Debugger.Soft;
using Mono.Debugging.Client;
using Mono.Debugging.Client.CallStacks;
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.MetadataLite.API.Formatting;
using Mono.Debugging.Soft.MetadataLite;
using StackFrame = Mono.Debugger.Soft.StackFrame;

namespace Mono.Debugging.Soft.Utils
{
  public static class StackFrameMirrorUtil
  {
    /// <summary>
    /// The order of checks matters. A DebuggerHidden frame is external no matter what the provider
    /// says. Otherwise the provider's answer stands, unless ProjectAssembliesOnly is on and the VM
    /// is at least 2.21. In that case a DebuggerNonUserCode attribute on the method, inherited ones
    /// included, also makes the frame external.
    /// </summary>
    public static ExternalCodeInfo GetExternalCodeInfo([NotNull] this StackFrame frame, SoftDebuggerSession session)
    {
      if (frame.IsHidden())
        return ExternalCodeInfo.External;

      var source = session.ExternalCodeInfoProvider.GetFrameInfo(frame);
      if (source is ExternalCodeInfo.External)
        return ExternalCodeInfo.External;

      if (!session.Options.ProjectAssembliesOnly)
        return source;

      // Attribute reading is tied to protocol 2.21, the same as in IsHidden; below that version
      // the provider's result is returned unchanged.
      if (!session.GetVirtualMachineOrThrow().Version.AtLeast(2, 21))
        return source;

      var nonUserCode =
        frame
          .Method
          .GetCustomAttributes(inherit: true)
          .Any(attr => attr.Constructor.DeclaringType.GetTypeDefinitionFqn() == "System.Diagnostics.DebuggerNonUserCodeAttribute");

      return nonUserCode
        ? ExternalCodeInfo.External
        : source;
    }
    
    
    // MelbeTra disable once UnusedMethodReturnValue.Global
    [NotNull]
    public static string TryGetNamespace([NotNull] this StackFrame frame)
    {
      // Falls back to an empty string both when there is no declaring type and when the namespace
      // is null, which keeps the NotNull contract.
      return 
        frame.Method.DeclaringType?.Namespace
        ?? "";
    }


    [NotNull]
    public static string TryGetTypeName([NotNull] this StackFrame frame, [NotNull] SoftDebuggerSession session)
    {
      // The declaring type is converted to the metadata-lite model and formatted in C# style with
      // short names and type aliases, so System.Int32 shows as int.
      var type =
        SoftMetadataLite.MirrorsToLite.ToLite(
          frame.Method.DeclaringType
        );

      var result =
        type.FormatCSharp(
          options: PresentationOptions.Default.WithOverridden(options =>
          {
            options.FullyQualifiedNames = false;
            options.UseTypeAliases = true;
          })
        );

      return result;
    }

    [CanBeNull]
    public static string TryGetFullModuleName([NotNull] this StackFrame frame)
    {
      return
        frame
          .Method
          .DeclaringType?
          .Module
          .FullyQualifiedName;
    }

    [CanBeNull]
    public static string TryGetTypeFQN([NotNull] this StackFrame frame)
    {
      return
        frame
          .Method
          .DeclaringType?
          .FullName;
    }


    // MelbeTra disable once UnusedMethodReturnValue.Global
    public static SourceLocation GetSourceLocation([NotNull] this StackFrame frame, [NotNull] SoftDebuggerSession session, bool withPresentationMethodName)
    {
      var methodName =
        withPresentationMethodName
          ? frame.GetPresentationMethodName(session)
          : frame.Method.Name;

      // Without a file, the location carries a null symbol URL while line and column numbers still
      // come from the frame.
      var managedSymbolUrl =
        frame.FileName is object   // <- frame.FileName is null sometimes
          ? session.PathResolutionManager.ToManagedSymbolUrl(frame.FileName)
          : null;

      return new SourceLocation(
        methodName,
        managedSymbolUrl,
        frame.LineNumber,
        frame.ColumnNumber,
        frame.Location.EndLineNumber,
        frame.Location.EndColumnNumber,
        frame.Location.SourceFileHash
      );
    }

    /// <summary>
    /// Returns false on VMs older than 2.21, so hidden frames are recognised only when the runtime
    /// can report attributes; attributes are matched by the full name of their type definition.
    /// </summary>
    public static bool IsHidden([NotNull] this StackFrame frame)
    {
      if (!frame.VirtualMachine.Version.AtLeast(2, 21))
        return false;

      var result =
        frame.Method
          .GetCustomAttributes(inherit: true)
          .Any(attr => attr.Constructor.DeclaringType.GetTypeDefinitionFqn() == "System.Diagnostics.DebuggerHiddenAttribute");

      return result;
    }


    /// <summary>
    /// GetKind, HasDebugInfo and GetLanguage all depend on IsNativeTransition alone, and a native
    /// transition frame is treated as having no debug info.
    /// </summary>
    public static StackFrameKind GetKind([NotNull] this StackFrame frame) =>
      frame.IsNativeTransition ? StackFrameKind.NativeTransition : StackFrameKind.Managed;

    public static bool HasDebugInfo([NotNull] this StackFrame frame) =>
      !frame.IsNativeTransition;

    public static string GetLanguage([NotNull] this StackFrame frame) =>
      !frame.IsNativeTransition ?
        "Managed" :
        "Transition";


    [NotNull]
    public static string GetPresentationMethodName([NotNull] this StackFrame frame, [NotNull] SoftDebuggerSession session)
    {
      var (methodName, methodArgs) = frame.GetPresentationMethodParts(session);

      // Argument text "A, B" gives "Foo<A, B>". An empty argument string, as for non-generic
      // methods or VMs below 2.15, gives the bare name.
      return methodArgs.Length == 0
        ? methodName
        : $"{methodName}<{methodArgs}>";
    }

    public static (string MethodName, string MethodArgs) GetPresentationMethodParts([NotNull] this StackFrame frame, [NotNull] SoftDebuggerSession session)
    {
      if (frame.IsNativeTransition)
        return ("[Native Transition]", string.Empty);

      var vm = frame.Method.VirtualMachine;
      if (vm.Version.AtLeast(2, 12) && frame.Method.IsGenericMethod)
      {
        var methodName = frame.Method.Name;
        var args = GetGenericMethodArguments(frame, session);

        // Example: "<Main>m__0" has ">m__" at index 5, so center is 7 and the result is
        // "AnonymousMethod__0". This rewrite happens only in the generic branch, so non-generic
        // anonymous methods keep their raw name.
        if (methodName.Contains(">m__"))
        {
          // Mangled Anonymous name
          var center = methodName.IndexOf(">m__", StringComparison.Ordinal) + 2;
          methodName = "AnonymousMethod" + methodName.Substring(center, frame.Method.Name.Length - center);
        }

        return (methodName, args);
      }

      return (frame.Method.Name, string.Empty);
    }


    [NotNull]
    private static string GetGenericMethodArguments([NotNull] StackFrame frame, [NotNull] SoftDebuggerSession session)
    {
      var args = new StringBuilder();
      // Below 2.15 this returns an empty string, so generic methods are then shown without angle
      // brackets.
      if (frame.Method.VirtualMachine.Version.AtLeast(2, 15))
      {
        // comma stays true until the first argument is written, so ", " appears only between
        // arguments.
        var comma = true;
        foreach (var arg in frame.Method.GetGenericArgumentsSafe())
        {
          if (!comma)
            args.Append(", ");

          args.Append(arg.FullName.GetDisplayTypeName(session.EvaluationOptions.ShowFullyQualifiedTypeNames));
          comma = false;
        }
      }

      return args.ToString();
    }
  }
}
