using System;
using System.Collections.Generic;
using System.Text;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Client.CallStacks
{
  /// <summary>
  /// Stack frame's declaring members.
  /// Designed to be straightforward and generic as much as possible.
  /// The <b><see cref="NamespaceName"/></b> option ideally should be normalized as such:
  /// <br/>'MyNamespace.MyNested.Namespaces' where each subpart is dot-separated <br/>
  /// Examples: 'System', 'System.IO', 'System.Drawing.ImageStuff'
  /// </summary>
  public sealed class MethodSignaturePresentation
  {
    /// <summary>
    /// Arguments are stored as given, with no null or format checks; callers pass string.Empty for
    /// unknown parts so ToString and the name properties can skip them.
    /// </summary>
    public MethodSignaturePresentation([NotNull] IReadOnlyList<Modifier> modifiers, [NotNull] string returnValue,
      [NotNull] string typeName, [NotNull] string namespaceName, [NotNull] string methodName,
      [NotNull] string genericArguments, [NotNull] string methodParameters)
    {
      Modifiers = modifiers;
      ReturnValue = returnValue;
      TypeName = typeName;
      NamespaceName = namespaceName;
      MethodName = methodName;
      GenericArguments = genericArguments;
      MethodParameters = methodParameters;
    }

    /// <summary>
    /// Useful when backend can only provide method name.
    /// </summary>
    [NotNull]
    public static MethodSignaturePresentation ForMethod([NotNull] string methodName)
    {
      return new MethodSignaturePresentation(Array.Empty<Modifier>(), string.Empty, string.Empty, string.Empty, methodName, string.Empty, string.Empty);
    }

    /// <summary>
    /// Useful when backend can only provide type + method name.
    /// </summary>
    [NotNull]
    public static MethodSignaturePresentation ForTypeAndMethod([NotNull] string typeName, [NotNull] string methodName)
    {
      return new MethodSignaturePresentation(Array.Empty<Modifier>(), string.Empty, typeName, string.Empty, methodName, string.Empty, string.Empty);
    }

    /// <summary>
    /// A mutable static field, so reassigning it changes what every later caller sees;
    /// MethodSignaturePresentations.Empty captures the instance present at its own initialization.
    /// </summary>
    public static MethodSignaturePresentation Empty = ForMethod("[Unknown]");

    [NotNull]
    public IReadOnlyList<Modifier> Modifiers { get; }

    [NotNull]
    public string ReturnValue { get; }

    [NotNull]
    public string TypeName { get; }

    [NotNull]
    public string NamespaceName { get; }

    [NotNull]
    public string MethodName { get; }

    /// <summary>
    /// Full sign with generic arguments: 'SampleMethod<string, bool, List<int>>'
    /// </summary>
    [NotNull]
    public string MethodNameWithGenericParameters => GenericArguments.IsNullOrWhitespace() ? this.MethodName : this.MethodName + "<" + this.GenericArguments + ">";

    /// <summary>
    /// e.g. 'string, bool, List<int>'.
    /// </summary>
    [NotNull]
    public string GenericArguments { get; }

    [NotNull]
    public string MethodParameters { get; }

    /// <summary>
    /// Parts that are empty or whitespace are skipped, but the parentheses are always written.
    /// Example: modifiers [static], return "int", type "Foo", method "Bar", generics "T",
    /// parameters "int x" give "static int Foo.Bar&lt;T&gt;(int x)"; ForMethod("Run") gives
    /// "Run()".
    /// </summary>
    public override string ToString()
    {
      var builder = new StringBuilder();
      // Each modifier is followed by a space, so the space before the return value or name never
      // needs a separate check.
      foreach (var modifier in this.Modifiers) {
        builder.Append(modifier);
        builder.Append(' ');
      }

      if (!ReturnValue.IsNullOrWhitespace())
        builder.Append(ReturnValue + " ");
      if (!TypeName.IsNullOrWhitespace())
        builder.Append(TypeName ?? "");

      // The dot is written only when a type name precedes the method, so a method-only signature
      // has no leading dot.
      if (!MethodName.IsNullOrWhitespace()) {
        if (!TypeName.IsNullOrWhitespace())
          builder.Append(".");
        builder.Append(this.MethodName);
      }

      // Generic arguments are appended even when the method name is empty, which yields output
      // such as "<T>()".
      if (!GenericArguments.IsNullOrWhitespace())
        builder.Append("<" + this.GenericArguments + ">");

      builder.Append('(');
      if (!MethodParameters.IsNullOrWhitespace())
        builder.Append(this.MethodParameters);
      builder.Append(')');

      return builder.ToString();
    }
  }
}
