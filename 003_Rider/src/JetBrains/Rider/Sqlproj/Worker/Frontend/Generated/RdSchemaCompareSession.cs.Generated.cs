/*
 * Holds one schema compare session as a bindable Rd model. Its state lives in reactive properties
 * and two remote calls, each registered as a named child so it binds to the protocol together with
 * the session. Both ways of building a session go through one private constructor: the public one
 * creates fresh properties and calls wired to their value serializers, while the static Read
 * delegate rebuilds the same children from a stream and then restores the session's Rd id. Write
 * emits the id, the two plain fields and every child in exactly the order Read consumes them, so
 * the two delegates must change in step. Print and ToString render the same fields for
 * diagnostics.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// <p>Represents a schema compare session, contains session ID.</p>
  /// </summary>
  public sealed class RdSchemaCompareSession : RdBindableBase
  {
    /// <summary>
    /// Identifies the session; it is set only by the private constructor and is never changed by
    /// this class.
    /// </summary>
    public Guid SessionId { get; private set; }
    /// <summary>
    /// May be null: the public constructor defaults it to null, and it travels through the nullable
    /// string serializers below.
    /// </summary>
    public string PathToScmpFile { get; private set; }
    private readonly RdProperty<RdParticipants> _Participants;
    private readonly RdProperty<RdInclusion> _Inclusion;
    private readonly RdProperty<RdSchemaCompareOptions> _Options;
    private readonly RdProperty<RdSchemaCompareActionStatusesFlags> _ActionStatuses;
    private readonly RdProperty<RdSchemaCompareTreeModel> _TreeModel;
    private readonly RdProperty<RdSessionInitializationResult> _InitializationResult;
    private readonly RdProperty<RdCompareSession> _CompareSession;
    private readonly RdProperty<RdGenerateScriptSession> _ScriptGenerationSession;
    private readonly RdProperty<RdUpdateTargetSession> _UpdateTargetSession;
    private readonly RdCall<string, Unit> _SaveToFile;
    private readonly RdCall<int, RdSchemaCompareNodeDefinitionScripts> _GetScripts;
    /// <summary>
    /// The first six properties are exposed as viewable, so callers can both observe them and set
    /// them through these accessors.
    /// </summary>
    public IViewableProperty<RdParticipants> Participants => _Participants;
    public IViewableProperty<RdInclusion> Inclusion => _Inclusion;
    public IViewableProperty<RdSchemaCompareOptions> Options => _Options;
    public IViewableProperty<RdSchemaCompareActionStatusesFlags> ActionStatuses => _ActionStatuses;
    public IViewableProperty<RdSchemaCompareTreeModel> TreeModel => _TreeModel;
    public IViewableProperty<RdSessionInitializationResult> InitializationResult => _InitializationResult;
    /// <summary>
    /// These three session properties are exposed as read-only views, so code using these accessors
    /// can observe changes but cannot assign a value through them.
    /// </summary>
    public IReadonlyProperty<RdCompareSession> CompareSession => _CompareSession;
    public IReadonlyProperty<RdGenerateScriptSession> ScriptGenerationSession => _ScriptGenerationSession;
    public IReadonlyProperty<RdUpdateTargetSession> UpdateTargetSession => _UpdateTargetSession;
    /// <summary>
    /// Both calls are exposed as endpoints, so this side registers the handlers that answer them.
    /// SaveToFile takes a string and returns Unit, and GetScripts takes an int and returns the
    /// node's definition scripts.
    /// </summary>
    public IRdEndpoint<string, Unit> SaveToFile => _SaveToFile;
    public IRdEndpoint<int, RdSchemaCompareNodeDefinitionScripts> GetScripts => _GetScripts;
    /// <summary>
    /// The public constructor and Read both use this constructor, so null checks, flag settings and
    /// child registration happen the same way whether the session is created locally or received
    /// from the wire.
    /// </summary>
    private RdSchemaCompareSession(Guid sessionId, [Optional] string pathToScmpFile, RdProperty<RdParticipants> participants, RdProperty<RdInclusion> inclusion, RdProperty<RdSchemaCompareOptions> options, RdProperty<RdSchemaCompareActionStatusesFlags> actionStatuses, RdProperty<RdSchemaCompareTreeModel> treeModel, RdProperty<RdSessionInitializationResult> initializationResult, RdProperty<RdCompareSession> compareSession, RdProperty<RdGenerateScriptSession> scriptGenerationSession, RdProperty<RdUpdateTargetSession> updateTargetSession, RdCall<string, Unit> saveToFile, RdCall<int, RdSchemaCompareNodeDefinitionScripts> getScripts)
    {
      // Every child object is required. Only pathToScmpFile may be null, and sessionId is a
      // struct, so it cannot be null.
      if (participants == null) throw new ArgumentNullException("participants");
      if (inclusion == null) throw new ArgumentNullException("inclusion");
      if (options == null) throw new ArgumentNullException("options");
      if (actionStatuses == null) throw new ArgumentNullException("actionStatuses");
      if (treeModel == null) throw new ArgumentNullException("treeModel");
      if (initializationResult == null) throw new ArgumentNullException("initializationResult");
      if (compareSession == null) throw new ArgumentNullException("compareSession");
      if (scriptGenerationSession == null) throw new ArgumentNullException("scriptGenerationSession");
      if (updateTargetSession == null) throw new ArgumentNullException("updateTargetSession");
      if (saveToFile == null) throw new ArgumentNullException("saveToFile");
      if (getScripts == null) throw new ArgumentNullException("getScripts");
      SessionId = sessionId;
      PathToScmpFile = pathToScmpFile;
      _Participants = participants;
      _Inclusion = inclusion;
      _Options = options;
      _ActionStatuses = actionStatuses;
      _TreeModel = treeModel;
      _InitializationResult = initializationResult;
      _CompareSession = compareSession;
      _ScriptGenerationSession = scriptGenerationSession;
      _UpdateTargetSession = updateTargetSession;
      _SaveToFile = saveToFile;
      _GetScripts = getScripts;
      // These settings are applied here so that both construction paths configure the same
      // children the same way before the session is bound.
      _ActionStatuses.OptimizeNested = true;
      _InitializationResult.OptimizeNested = true;
      _SaveToFile.Async = true;
      _GetScripts.Async = true;
      // Registering the children lets them be bound along with the session. The string keys are
      // the same lower-camel names Print shows, and they are added in serialization order.
      BindableChildren.Add(new KeyValuePair<string, object>("participants", _Participants));
      BindableChildren.Add(new KeyValuePair<string, object>("inclusion", _Inclusion));
      BindableChildren.Add(new KeyValuePair<string, object>("options", _Options));
      BindableChildren.Add(new KeyValuePair<string, object>("actionStatuses", _ActionStatuses));
      BindableChildren.Add(new KeyValuePair<string, object>("treeModel", _TreeModel));
      BindableChildren.Add(new KeyValuePair<string, object>("initializationResult", _InitializationResult));
      BindableChildren.Add(new KeyValuePair<string, object>("compareSession", _CompareSession));
      BindableChildren.Add(new KeyValuePair<string, object>("scriptGenerationSession", _ScriptGenerationSession));
      BindableChildren.Add(new KeyValuePair<string, object>("updateTargetSession", _UpdateTargetSession));
      BindableChildren.Add(new KeyValuePair<string, object>("saveToFile", _SaveToFile));
      BindableChildren.Add(new KeyValuePair<string, object>("getScripts", _GetScripts));
    }
    /// <summary>
    /// Builds a new local session with empty properties. Each property and call gets the read and
    /// write delegates for its value types, and the flags property uses the enum serializers
    /// declared below.
    /// </summary>
    public RdSchemaCompareSession(Guid sessionId, string pathToScmpFile = null) : this(
      sessionId, 
      pathToScmpFile, 
      new RdProperty<RdParticipants>(RdParticipants.Read, RdParticipants.Write), 
      new RdProperty<RdInclusion>(RdInclusion.Read, RdInclusion.Write), 
      new RdProperty<RdSchemaCompareOptions>(RdSchemaCompareOptions.Read, RdSchemaCompareOptions.Write), 
      new RdProperty<RdSchemaCompareActionStatusesFlags>(ReadRdSchemaCompareActionStatusesFlags, WriteRdSchemaCompareActionStatusesFlags), 
      new RdProperty<RdSchemaCompareTreeModel>(RdSchemaCompareTreeModel.Read, RdSchemaCompareTreeModel.Write), 
      new RdProperty<RdSessionInitializationResult>(RdSessionInitializationResult.Read, RdSessionInitializationResult.Write), 
      new RdProperty<RdCompareSession>(RdCompareSession.Read, RdCompareSession.Write), 
      new RdProperty<RdGenerateScriptSession>(RdGenerateScriptSession.Read, RdGenerateScriptSession.Write), 
      new RdProperty<RdUpdateTargetSession>(RdUpdateTargetSession.Read, RdUpdateTargetSession.Write), 
      new RdCall<string, Unit>(Serializers.ReadString, Serializers.WriteString, Serializers.ReadVoid, Serializers.WriteVoid), 
      new RdCall<int, RdSchemaCompareNodeDefinitionScripts>(Serializers.ReadInt, Serializers.WriteInt, RdSchemaCompareNodeDefinitionScripts.Read, RdSchemaCompareNodeDefinitionScripts.Write)) {}
    #region Serialization
    /// <summary>
    /// Reads fields in the exact order Write produces them: the id, the session id, the nullable
    /// path, the nine properties, then the two calls.
    /// </summary>
    public static new CtxReadDelegate<RdSchemaCompareSession> Read = (ctx, reader) =>
    {
      // The id is read first but applied last, through WithId, after the private constructor has
      // validated and registered every child.
      var rdid = RdId.Read(reader);
      var sessionId = reader.ReadGuid();
      // A path that was written as null comes back as null through the nullable reader.
      var pathToScmpFile = ReadStringNullable(ctx, reader);
      var participants = RdProperty<RdParticipants>.Read(ctx, reader, RdParticipants.Read, RdParticipants.Write);
      var inclusion = RdProperty<RdInclusion>.Read(ctx, reader, RdInclusion.Read, RdInclusion.Write);
      var options = RdProperty<RdSchemaCompareOptions>.Read(ctx, reader, RdSchemaCompareOptions.Read, RdSchemaCompareOptions.Write);
      var actionStatuses = RdProperty<RdSchemaCompareActionStatusesFlags>.Read(ctx, reader, ReadRdSchemaCompareActionStatusesFlags, WriteRdSchemaCompareActionStatusesFlags);
      var treeModel = RdProperty<RdSchemaCompareTreeModel>.Read(ctx, reader, RdSchemaCompareTreeModel.Read, RdSchemaCompareTreeModel.Write);
      var initializationResult = RdProperty<RdSessionInitializationResult>.Read(ctx, reader, RdSessionInitializationResult.Read, RdSessionInitializationResult.Write);
      var compareSession = RdProperty<RdCompareSession>.Read(ctx, reader, RdCompareSession.Read, RdCompareSession.Write);
      var scriptGenerationSession = RdProperty<RdGenerateScriptSession>.Read(ctx, reader, RdGenerateScriptSession.Read, RdGenerateScriptSession.Write);
      var updateTargetSession = RdProperty<RdUpdateTargetSession>.Read(ctx, reader, RdUpdateTargetSession.Read, RdUpdateTargetSession.Write);
      // The argument and result serializers here must match the ones the public constructor
      // passes, since both paths build the same call.
      var saveToFile = RdCall<string, Unit>.Read(ctx, reader, Serializers.ReadString, Serializers.WriteString, Serializers.ReadVoid, Serializers.WriteVoid);
      var getScripts = RdCall<int, RdSchemaCompareNodeDefinitionScripts>.Read(ctx, reader, Serializers.ReadInt, Serializers.WriteInt, RdSchemaCompareNodeDefinitionScripts.Read, RdSchemaCompareNodeDefinitionScripts.Write);
      return new RdSchemaCompareSession(sessionId, pathToScmpFile, participants, inclusion, options, actionStatuses, treeModel, initializationResult, compareSession, scriptGenerationSession, updateTargetSession, saveToFile, getScripts).WithId<RdSchemaCompareSession>(rdid);
    };
    /// <summary>
    /// Wraps the plain string reader so that a null value can be represented; it is used only for
    /// PathToScmpFile.
    /// </summary>
    public static CtxReadDelegate<string> ReadStringNullable = SerializersEx.NullableClass<string>(Serializers.ReadString);
    /// <summary>
    /// The flags enum goes through the generic enum serializer and is paired with
    /// WriteRdSchemaCompareActionStatusesFlags below.
    /// </summary>
    public static CtxReadDelegate<RdSchemaCompareActionStatusesFlags> ReadRdSchemaCompareActionStatusesFlags = Serializers.ReadEnum<RdSchemaCompareActionStatusesFlags>;
    /// <summary>
    /// Mirrors Read field by field. Adding, removing or reordering a line here without the same
    /// change in Read misaligns every later field on the receiving side.
    /// </summary>
    public static new CtxWriteDelegate<RdSchemaCompareSession> Write = (ctx, writer, value) =>
    {
      // Writes the id already assigned to the session, which Read restores with WithId.
      value.RdId.Write(writer);
      writer.Write(value.SessionId);
      WriteStringNullable(ctx, writer, value.PathToScmpFile);
      RdProperty<RdParticipants>.Write(ctx, writer, value._Participants);
      RdProperty<RdInclusion>.Write(ctx, writer, value._Inclusion);
      RdProperty<RdSchemaCompareOptions>.Write(ctx, writer, value._Options);
      RdProperty<RdSchemaCompareActionStatusesFlags>.Write(ctx, writer, value._ActionStatuses);
      RdProperty<RdSchemaCompareTreeModel>.Write(ctx, writer, value._TreeModel);
      RdProperty<RdSessionInitializationResult>.Write(ctx, writer, value._InitializationResult);
      RdProperty<RdCompareSession>.Write(ctx, writer, value._CompareSession);
      RdProperty<RdGenerateScriptSession>.Write(ctx, writer, value._ScriptGenerationSession);
      RdProperty<RdUpdateTargetSession>.Write(ctx, writer, value._UpdateTargetSession);
      RdCall<string, Unit>.Write(ctx, writer, value._SaveToFile);
      RdCall<int, RdSchemaCompareNodeDefinitionScripts>.Write(ctx, writer, value._GetScripts);
    };
    /// <summary>
    /// Must stay the inverse of ReadStringNullable so that a null path survives the round trip.
    /// </summary>
    public static CtxWriteDelegate<string> WriteStringNullable = SerializersEx.NullableClass<string>(Serializers.WriteString);
    public static CtxWriteDelegate<RdSchemaCompareActionStatusesFlags> WriteRdSchemaCompareActionStatusesFlags = Serializers.WriteEnum<RdSchemaCompareActionStatusesFlags>;
    #endregion
    #region Equals/GetHashCode
    #endregion
    /// <summary>
    /// Prints each field on its own indented line between the opening type name and the closing
    /// parenthesis. Properties and calls print through their own PrintEx.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareSession (");
      using (printer.IndentCookie())
      {
        printer.Print("sessionId = "); SessionId.PrintEx(printer); printer.Println();
        printer.Print("pathToScmpFile = "); PathToScmpFile.PrintEx(printer); printer.Println();
        printer.Print("participants = "); _Participants.PrintEx(printer); printer.Println();
        printer.Print("inclusion = "); _Inclusion.PrintEx(printer); printer.Println();
        printer.Print("options = "); _Options.PrintEx(printer); printer.Println();
        printer.Print("actionStatuses = "); _ActionStatuses.PrintEx(printer); printer.Println();
        printer.Print("treeModel = "); _TreeModel.PrintEx(printer); printer.Println();
        printer.Print("initializationResult = "); _InitializationResult.PrintEx(printer); printer.Println();
        printer.Print("compareSession = "); _CompareSession.PrintEx(printer); printer.Println();
        printer.Print("scriptGenerationSession = "); _ScriptGenerationSession.PrintEx(printer); printer.Println();
        printer.Print("updateTargetSession = "); _UpdateTargetSession.PrintEx(printer); printer.Println();
        printer.Print("saveToFile = "); _SaveToFile.PrintEx(printer); printer.Println();
        printer.Print("getScripts = "); _GetScripts.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    /// <summary>
    /// Reuses Print with a single-line printer, so the text holds the same fields in the same
    /// order.
    /// </summary>
    public override string ToString()
    {
      SingleLinePrettyPrinter printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
