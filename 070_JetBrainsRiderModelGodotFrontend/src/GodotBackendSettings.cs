/*
 * Defines five Godot backend settings, each a protocol-synchronised property, plus a Solution
 * extension that returns the extension stored under the key "godotFrontendBackendModel" and
 * creates a GodotFrontendBackendModel when none exists. A settings object is built in one of two
 * ways. The public constructor builds it empty. Read builds it from the wire and hands the
 * already-deserialised properties to the private constructor. Write and Read walk the same
 * sequence: the entity id first, then the five properties in declaration order. The two delegates
 * must stay in step, or every field after a mismatch is read with the wrong serializer.
 */
#pragma warning disable 1591 // Disable missing doc comment warnings

using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

// MelbeTra disable RedundantEmptyObjectCreationArgumentList
// MelbeTra disable ArrangeObjectCreationWhenTypeNotEvident
// MelbeTra disable ArrangeObjectCreationWhenTypeEvident
// MelbeTra disable ArrangeStaticMemberQualifier
// MelbeTra disable InconsistentNaming
// MelbeTra disable MergeConditionalExpression
// MelbeTra disable PartialTypeWithSinglePart
// MelbeTra disable PartialMethodWithSinglePart
// MelbeTra disable RedundantNameQualifier
// MelbeTra disable RedundantOverridenMember
// MelbeTra disable RedundantUsingDirective
// MelbeTra disable ConvertPropertyToExpressionBody
// MelbeTra disable RedundantAttributeUsageProperty
// MelbeTra disable UseNameofExpression
// MelbeTra disable SuggestVarOrType_BuiltInTypes
// MelbeTra disable SuggestVarOrType_SimpleTypes
// MelbeTra disable SuggestVarOrType_Elsewhere
// MelbeTra disable AccessToStaticMemberViaDerivedType
// MelbeTra disable GrammarMistakeInComment
// MelbeTra disable IdentifierTypo
// MelbeTra disable ArrangeNamespaceBody
#pragma warning disable CS0108 // Hides inherited member (CodeInsight bug)


namespace JetBrains.Rider.Model.Godot.FrontendBackend {
  public static class SolutionGodotFrontendBackendModelEx {
    /// <summary>
    /// The factory lambda runs only when no extension with this key exists yet, so repeated calls
    /// on the same solution get one shared model instance.
    /// </summary>
    public static GodotFrontendBackendModel GetGodotFrontendBackendModel(this JetBrains.Rider.Model.Solution solution) {
      return solution.GetOrCreateExtension("godotFrontendBackendModel", () => new GodotFrontendBackendModel());
    }
  }

  /// <summary>
  /// Settings container whose five properties are registered as bindable children, so binding the
  /// container also binds each property under its own string key.
  /// </summary>
  public sealed class GodotBackendSettings : RdBindableBase {
    [NotNull] private readonly RdProperty<bool> _EnableDebuggerExtensions;
    [NotNull] private readonly RdProperty<LanguageServerConnectionMode> _LspConnectionMode;
    [NotNull] private readonly RdProperty<int> _RemoteHostPort;
    [NotNull] private readonly RdProperty<bool> _UseDynamicPort;
    [NotNull] private readonly RdProperty<bool> _BuildAutomatically;

    [NotNull] public IViewableProperty<bool> EnableDebuggerExtensions { get { return _EnableDebuggerExtensions; } }
    [NotNull] public IViewableProperty<LanguageServerConnectionMode> LspConnectionMode { get { return _LspConnectionMode; } }
    [NotNull] public IViewableProperty<int> RemoteHostPort { get { return _RemoteHostPort; } }
    [NotNull] public IViewableProperty<bool> UseDynamicPort { get { return _UseDynamicPort; } }
    [NotNull] public IViewableProperty<bool> BuildAutomatically { get { return _BuildAutomatically; } }
    
    /// <summary>
    /// Shared by the public constructor and Read. It rejects any null property, marks each one
    /// OptimizeNested, and registers each in BindableChildren under the key that names it when the
    /// container is bound.
    /// </summary>
    private GodotBackendSettings([NotNull] RdProperty<bool> enableDebuggerExtensions, [NotNull] RdProperty<LanguageServerConnectionMode> lspConnectionMode, [NotNull] RdProperty<int> remoteHostPort, [NotNull] RdProperty<bool> useDynamicPort, [NotNull] RdProperty<bool> buildAutomatically)
    {
      if (enableDebuggerExtensions == null) throw new System.ArgumentNullException("enableDebuggerExtensions");
      if (lspConnectionMode == null) throw new System.ArgumentNullException("lspConnectionMode");
      if (remoteHostPort == null) throw new System.ArgumentNullException("remoteHostPort");
      if (useDynamicPort == null) throw new System.ArgumentNullException("useDynamicPort");
      if (buildAutomatically == null) throw new System.ArgumentNullException("buildAutomatically");
      _EnableDebuggerExtensions = enableDebuggerExtensions;
      _LspConnectionMode = lspConnectionMode;
      _RemoteHostPort = remoteHostPort;
      _UseDynamicPort = useDynamicPort;
      _BuildAutomatically = buildAutomatically;
      _EnableDebuggerExtensions.OptimizeNested = true;
      _LspConnectionMode.OptimizeNested = true;
      _RemoteHostPort.OptimizeNested = true;
      _UseDynamicPort.OptimizeNested = true;
      _BuildAutomatically.OptimizeNested = true;
      
      // Children are added in the same field order that Read, Write and Print use.
      BindableChildren.Add(new KeyValuePair<string, object>("enableDebuggerExtensions", _EnableDebuggerExtensions));
      BindableChildren.Add(new KeyValuePair<string, object>("lspConnectionMode", _LspConnectionMode));
      BindableChildren.Add(new KeyValuePair<string, object>("remoteHostPort", _RemoteHostPort));
      BindableChildren.Add(new KeyValuePair<string, object>("useDynamicPort", _UseDynamicPort));
      BindableChildren.Add(new KeyValuePair<string, object>("buildAutomatically", _BuildAutomatically));
    }
    /// <summary>
    /// Creates fresh, unbound properties with the same serializer pair that Read passes for each
    /// slot. This means a locally built instance and one read from the wire carry matching
    /// serializers. The two ints, bools and the enum each use their own pair.
    /// </summary>
    public GodotBackendSettings() : this(
      new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool),
      new RdProperty<LanguageServerConnectionMode>(ReadLanguageServerConnectionMode, WriteLanguageServerConnectionMode),
      new RdProperty<int>(Serializers.ReadInt, Serializers.WriteInt),
      new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool),
      new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool)
    ) {}
    /// <summary>
    /// Produces a multi-line block: the header line, then one indented line per property such as
    /// "remoteHostPort = " followed by that property's own rendering, then a closing parenthesis.
    /// </summary>
    public override void Print(PrettyPrinter printer) {
      printer.Println("GodotBackendSettings (");
      using (printer.IndentCookie()) {
        printer.Print("enableDebuggerExtensions = "); _EnableDebuggerExtensions.PrintEx(printer); printer.Println();
        printer.Print("lspConnectionMode = "); _LspConnectionMode.PrintEx(printer); printer.Println();
        printer.Print("remoteHostPort = "); _RemoteHostPort.PrintEx(printer); printer.Println();
        printer.Print("useDynamicPort = "); _UseDynamicPort.PrintEx(printer); printer.Println();
        printer.Print("buildAutomatically = "); _BuildAutomatically.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    /// <summary>
    /// Reuses Print with a single-line printer, so the same five fields in the same order come out
    /// on one line.
    /// </summary>
    public override string ToString() {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    /// <summary>
    /// Reads the id first, then each property with the serializers used by the public constructor,
    /// and attaches the id through WithId. It refers to ReadLanguageServerConnectionMode only
    /// inside the lambda body, so that static field being declared further down does not leave it
    /// null here.
    /// </summary>
    public static CtxReadDelegate<GodotBackendSettings> Read = (ctx, reader) => {
      var id = RdId.Read(reader);
      var enableDebuggerExtensions = RdProperty<bool>.Read(ctx, reader, Serializers.ReadBool, Serializers.WriteBool);
      var lspConnectionMode = RdProperty<LanguageServerConnectionMode>.Read(ctx, reader, ReadLanguageServerConnectionMode, WriteLanguageServerConnectionMode);
      var remoteHostPort = RdProperty<int>.Read(ctx, reader, Serializers.ReadInt, Serializers.WriteInt);
      var useDynamicPort = RdProperty<bool>.Read(ctx, reader, Serializers.ReadBool, Serializers.WriteBool);
      var buildAutomatically = RdProperty<bool>.Read(ctx, reader, Serializers.ReadBool, Serializers.WriteBool);
      return new GodotBackendSettings(enableDebuggerExtensions, lspConnectionMode, remoteHostPort, useDynamicPort, buildAutomatically).WithId(id);
    };
    
    /// <summary>
    /// Enum values are encoded through Serializers.ReadEnum. WriteLanguageServerConnectionMode uses
    /// the matching WriteEnum for the same enum type, so both directions agree on the encoding.
    /// </summary>
    public static CtxReadDelegate<LanguageServerConnectionMode> ReadLanguageServerConnectionMode = Serializers.ReadEnum<LanguageServerConnectionMode>;

    /// <summary>
    /// Writes the id before the properties because Read consumes it first. The value is
    /// dereferenced immediately, so a null value throws here.
    /// </summary>
    public static CtxWriteDelegate<GodotBackendSettings> Write = (ctx, writer, value) => {
      value.RdId.Write(writer);
      RdProperty<bool>.Write(ctx, writer, value._EnableDebuggerExtensions);
      RdProperty<LanguageServerConnectionMode>.Write(ctx, writer, value._LspConnectionMode);
      RdProperty<int>.Write(ctx, writer, value._RemoteHostPort);
      RdProperty<bool>.Write(ctx, writer, value._UseDynamicPort);
      RdProperty<bool>.Write(ctx, writer, value._BuildAutomatically);
    };
    
    /// <summary>
    /// The counterpart of ReadLanguageServerConnectionMode, used by the enum property in both the
    /// public constructor and Read.
    /// </summary>
    public static CtxWriteDelegate<LanguageServerConnectionMode> WriteLanguageServerConnectionMode = Serializers.WriteEnum<LanguageServerConnectionMode>;
  }
}
