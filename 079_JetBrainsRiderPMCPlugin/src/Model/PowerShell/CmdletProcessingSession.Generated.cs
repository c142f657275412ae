/*
 * Defines one PowerShell cmdlet processing session as an Rd bindable object whose children are the
 * endpoints shared between the two sides of the protocol. These are three CmdletProcessingMethod
 * phases, a cancellation signal, an async input-data property, five request/response calls and
 * four output signals. The private constructor checks every child and configures them, then
 * registers them by name in BindableChildren. The Read and Write delegates encode the session's
 * RdId followed by each child in one fixed order, so the two delegates must stay in step. Print
 * and ToString walk the children in that same order.
 */
#pragma warning disable 1591

// MelbeTra disable InconsistentNaming
// MelbeTra disable RedundantNameQualifier
// MelbeTra disable UseNameofExpressionForPartOfTheString

using JetBrains.Collections.Viewable;
using JetBrains.Rd.Base;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed class CmdletProcessingSession : JetBrains.Rd.Base.RdBindableBase
  {
    /// <summary>
    /// Each field holds the concrete Rd implementation and is set only in the constructor. Callers
    /// reach the signals, calls and property through interface-typed properties or fire-only
    /// methods, so they cannot replace a child after it has been registered for binding.
    /// </summary>
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> _ExecutionCancelled;
    /// <summary>
    /// InputData is the only property-style child; the constructor sets OptimizeNested on it, and
    /// its values are encoded with the PowerShellInputData Read/Write pair.
    /// </summary>
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.AsyncRdProperty<PowerShellInputData> _InputData;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Tasks.RdCall<RdInitScriptExecutionRequest, JetBrains.Core.Unit> _ExecuteInitScript;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Tasks.RdCall<string, PowerShellPathTranslationResult> _TryTranslatePSPath;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Tasks.RdCall<string, string> _GetAbsolutePath;
    /// <summary>
    /// The result list of GetMatches may be null. ValueCanBeNull is set for it in the constructor,
    /// and its result serializers are the nullable list pair declared below.
    /// </summary>
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Tasks.RdCall<GetMatchesArgs, System.Collections.Generic.List<string>> _GetMatches;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Tasks.RdCall<PowerShellPrompt, int> _CreatePrompt;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<PowerShellMessage> _WriteMessage;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<RdPowerShellOutputType> _WriteObject;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<System.Collections.Generic.List<RdPowerShellOutputType>> _WriteObjects;
    [JetBrains.Annotations.NotNull] private readonly JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> _TerminateProcessing;

    /// <summary>
    /// The three phase members have private setters and are assigned only by the constructor. Read
    /// and Write also carry them, first and in this order: begin, record, end.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public CmdletProcessingMethod BeginProcessing { get; private set; }
    [JetBrains.Annotations.NotNull]
    public CmdletProcessingMethod ProcessRecord { get; private set; }
    [JetBrains.Annotations.NotNull]
    public CmdletProcessingMethod EndProcessing { get; private set; }

    /// <summary>
    /// Exposed as ISignal, so consumers can subscribe to cancellation through this property.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.ISignal<JetBrains.Core.Unit> ExecutionCancelled => _ExecutionCancelled;
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.IAsyncProperty<PowerShellInputData> InputData => _InputData;
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdCall<RdInitScriptExecutionRequest, JetBrains.Core.Unit> ExecuteInitScript => _ExecuteInitScript;
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdCall<string, PowerShellPathTranslationResult> TryTranslatePSPath => _TryTranslatePSPath;
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdCall<string, string> GetAbsolutePath => _GetAbsolutePath;
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdCall<GetMatchesArgs, System.Collections.Generic.List<string>> GetMatches => _GetMatches;
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdCall<PowerShellPrompt, int> CreatePrompt => _CreatePrompt;

    /// <summary>
    /// The four output signals are not exposed as properties; outside code can only fire them
    /// through these methods, each of which sends its argument as one signal value.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public void WriteMessage(PowerShellMessage value) => _WriteMessage.Fire(value);
    [JetBrains.Annotations.NotNull]
    public void WriteObject(RdPowerShellOutputType value) => _WriteObject.Fire(value);
    /// <summary>
    /// Sends the whole list as a single signal value, encoded by the non-nullable list serializer
    /// pair below. A null list is therefore not covered by that encoding.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public void WriteObjects(System.Collections.Generic.List<RdPowerShellOutputType> value) => _WriteObjects.Fire(value);
    /// <summary>
    /// Fires the Unit signal, which carries no payload; only the event itself is sent.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    public void TerminateProcessing() => _TerminateProcessing.Fire();

    /// <summary>
    /// Takes every child prebuilt, so both the public constructor (fresh children) and Read
    /// (decoded children) share the same checks and setup. Any null argument throws
    /// ArgumentNullException naming that parameter before a single field is assigned.
    /// </summary>
    private CmdletProcessingSession([JetBrains.Annotations.NotNull] CmdletProcessingMethod beginProcessing, [JetBrains.Annotations.NotNull] CmdletProcessingMethod processRecord, [JetBrains.Annotations.NotNull] CmdletProcessingMethod endProcessing, [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> executionCancelled, [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.AsyncRdProperty<PowerShellInputData> inputData, [JetBrains.Annotations.NotNull] JetBrains.Rd.Tasks.RdCall<RdInitScriptExecutionRequest, JetBrains.Core.Unit> executeInitScript, [JetBrains.Annotations.NotNull] JetBrains.Rd.Tasks.RdCall<string, PowerShellPathTranslationResult> tryTranslatePSPath, [JetBrains.Annotations.NotNull] JetBrains.Rd.Tasks.RdCall<string, string> getAbsolutePath, [JetBrains.Annotations.NotNull] JetBrains.Rd.Tasks.RdCall<GetMatchesArgs, System.Collections.Generic.List<string>> getMatches, [JetBrains.Annotations.NotNull] JetBrains.Rd.Tasks.RdCall<PowerShellPrompt, int> createPrompt, [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<PowerShellMessage> writeMessage, [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<RdPowerShellOutputType> writeObject, [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<System.Collections.Generic.List<RdPowerShellOutputType>> writeObjects, [JetBrains.Annotations.NotNull] JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> terminateProcessing)
    {
      if (beginProcessing == null) throw new System.ArgumentNullException("beginProcessing");
      if (processRecord == null) throw new System.ArgumentNullException("processRecord");
      if (endProcessing == null) throw new System.ArgumentNullException("endProcessing");
      if (executionCancelled == null) throw new System.ArgumentNullException("executionCancelled");
      if (inputData == null) throw new System.ArgumentNullException("inputData");
      if (executeInitScript == null) throw new System.ArgumentNullException("executeInitScript");
      if (tryTranslatePSPath == null) throw new System.ArgumentNullException("tryTranslatePSPath");
      if (getAbsolutePath == null) throw new System.ArgumentNullException("getAbsolutePath");
      if (getMatches == null) throw new System.ArgumentNullException("getMatches");
      if (createPrompt == null) throw new System.ArgumentNullException("createPrompt");
      if (writeMessage == null) throw new System.ArgumentNullException("writeMessage");
      if (writeObject == null) throw new System.ArgumentNullException("writeObject");
      if (writeObjects == null) throw new System.ArgumentNullException("writeObjects");
      if (terminateProcessing == null) throw new System.ArgumentNullException("terminateProcessing");
      // Assignment happens before the flag setup below, so the flags apply to the exact instances
      // passed in, including those rebuilt by Read.
      BeginProcessing = beginProcessing;
      ProcessRecord = processRecord;
      EndProcessing = endProcessing;
      _ExecutionCancelled = executionCancelled;
      _InputData = inputData;
      _ExecuteInitScript = executeInitScript;
      _TryTranslatePSPath = tryTranslatePSPath;
      _GetAbsolutePath = getAbsolutePath;
      _GetMatches = getMatches;
      _CreatePrompt = createPrompt;
      _WriteMessage = writeMessage;
      _WriteObject = writeObject;
      _WriteObjects = writeObjects;
      _TerminateProcessing = terminateProcessing;
      
      // These settings run on every construction path, so a session decoded by Read gets the same
      // configuration as a freshly created one.
      _InputData.OptimizeNested = true;
      // Marks every signal and call as Async, which the Rd library uses to allow firing and
      // calling from threads other than the protocol scheduler. The three phase methods and
      // InputData are not touched here.
      _ExecutionCancelled.Async = true;
      _ExecuteInitScript.Async = true;
      _TryTranslatePSPath.Async = true;
      _GetAbsolutePath.Async = true;
      _GetMatches.Async = true;
      _CreatePrompt.Async = true;
      _WriteMessage.Async = true;
      _WriteObject.Async = true;
      _WriteObjects.Async = true;
      _TerminateProcessing.Async = true;
      // Lets GetMatches complete with a null list; this matches the NullableClass serializers
      // given to it as its result encoding.
      _GetMatches.ValueCanBeNull = true;
      // Registration order follows the field order and the string keys name each child. Adding a
      // child requires an entry here as well as in Print, Read and Write.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("beginProcessing", BeginProcessing));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("processRecord", ProcessRecord));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("endProcessing", EndProcessing));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("executionCancelled", _ExecutionCancelled));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("inputData", _InputData));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("executeInitScript", _ExecuteInitScript));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("tryTranslatePSPath", _TryTranslatePSPath));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("getAbsolutePath", _GetAbsolutePath));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("getMatches", _GetMatches));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("createPrompt", _CreatePrompt));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("writeMessage", _WriteMessage));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("writeObject", _WriteObject));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("writeObjects", _WriteObjects));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("terminateProcessing", _TerminateProcessing));
    }

    /// <summary>
    /// Builds a new session with fresh children, giving each one its argument and result serializer
    /// pairs. Each pair must match the one that Read passes for the same child, or the two sides
    /// would encode a value differently.
    /// </summary>
    public CmdletProcessingSession() : this(
       beginProcessing: new CmdletProcessingMethod()
      ,processRecord: new CmdletProcessingMethod()
      ,endProcessing: new CmdletProcessingMethod()
      ,executionCancelled: new JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid)
      ,inputData: new JetBrains.Rd.Impl.AsyncRdProperty<PowerShellInputData>(PowerShellInputData.Read, PowerShellInputData.Write)
      ,executeInitScript: new JetBrains.Rd.Tasks.RdCall<RdInitScriptExecutionRequest, JetBrains.Core.Unit>(RdInitScriptExecutionRequest.Read, RdInitScriptExecutionRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid)
      ,tryTranslatePSPath: new JetBrains.Rd.Tasks.RdCall<string, PowerShellPathTranslationResult>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, PowerShellPathTranslationResult.Read, PowerShellPathTranslationResult.Write)
      ,getAbsolutePath: new JetBrains.Rd.Tasks.RdCall<string, string>(JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString)
      ,getMatches: new JetBrains.Rd.Tasks.RdCall<GetMatchesArgs, System.Collections.Generic.List<string>>(GetMatchesArgs.Read, GetMatchesArgs.Write, CmdletProcessingSession.ReadStringListNullable, CmdletProcessingSession.WriteStringListNullable)
      ,createPrompt: new JetBrains.Rd.Tasks.RdCall<PowerShellPrompt, int>(PowerShellPrompt.Read, PowerShellPrompt.Write, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt)
      ,writeMessage: new JetBrains.Rd.Impl.RdSignal<PowerShellMessage>(PowerShellMessage.Read, PowerShellMessage.Write)
      ,writeObject: new JetBrains.Rd.Impl.RdSignal<RdPowerShellOutputType>(RdPowerShellOutputType.Read, RdPowerShellOutputType.Write)
      ,writeObjects: new JetBrains.Rd.Impl.RdSignal<System.Collections.Generic.List<RdPowerShellOutputType>>(CmdletProcessingSession.ReadRdPowerShellOutputTypeList, CmdletProcessingSession.WriteRdPowerShellOutputTypeList)
      ,terminateProcessing: new JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid)
    )
    {
    }

    /// <summary>
    /// Writes a multi-line dump: a header, then one indented "name = value" line per child in
    /// registration order, then a closing parenthesis.
    /// </summary>
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("CmdletProcessingSession (");
      using (printer.IndentCookie())
      {
        printer.Print("beginProcessing = "); BeginProcessing.PrintEx(printer); printer.Println();
        printer.Print("processRecord = "); ProcessRecord.PrintEx(printer); printer.Println();
        printer.Print("endProcessing = "); EndProcessing.PrintEx(printer); printer.Println();
        printer.Print("executionCancelled = "); _ExecutionCancelled.PrintEx(printer); printer.Println();
        printer.Print("inputData = "); _InputData.PrintEx(printer); printer.Println();
        printer.Print("executeInitScript = "); _ExecuteInitScript.PrintEx(printer); printer.Println();
        printer.Print("tryTranslatePSPath = "); _TryTranslatePSPath.PrintEx(printer); printer.Println();
        printer.Print("getAbsolutePath = "); _GetAbsolutePath.PrintEx(printer); printer.Println();
        printer.Print("getMatches = "); _GetMatches.PrintEx(printer); printer.Println();
        printer.Print("createPrompt = "); _CreatePrompt.PrintEx(printer); printer.Println();
        printer.Print("writeMessage = "); _WriteMessage.PrintEx(printer); printer.Println();
        printer.Print("writeObject = "); _WriteObject.PrintEx(printer); printer.Println();
        printer.Print("writeObjects = "); _WriteObjects.PrintEx(printer); printer.Println();
        printer.Print("terminateProcessing = "); _TerminateProcessing.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    /// <summary>
    /// Reuses Print with a single-line printer, so the string lists all fourteen children on one
    /// line.
    /// </summary>
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    /// <summary>
    /// Decodes in the exact order Write encodes: the RdId, then the three phases, then the eleven
    /// remaining children. Reading any child out of order would misparse every later one. The
    /// private constructor re-applies the Async and nullability flags, and WithId attaches the
    /// decoded id to the new session.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<CmdletProcessingSession> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      var rdid = JetBrains.Rd.RdId.Read(reader);
      var beginProcessing = CmdletProcessingMethod.Read(ctx, reader);
      var processRecord = CmdletProcessingMethod.Read(ctx, reader);
      var endProcessing = CmdletProcessingMethod.Read(ctx, reader);
      var executionCancelled = JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
      var inputData = JetBrains.Rd.Impl.AsyncRdProperty<PowerShellInputData>.Read(ctx, reader, PowerShellInputData.Read, PowerShellInputData.Write);
      var executeInitScript = JetBrains.Rd.Tasks.RdCall<RdInitScriptExecutionRequest, JetBrains.Core.Unit>.Read(ctx, reader, RdInitScriptExecutionRequest.Read, RdInitScriptExecutionRequest.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
      var tryTranslatePSPath = JetBrains.Rd.Tasks.RdCall<string, PowerShellPathTranslationResult>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, PowerShellPathTranslationResult.Read, PowerShellPathTranslationResult.Write);
      var getAbsolutePath = JetBrains.Rd.Tasks.RdCall<string, string>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString);
      var getMatches = JetBrains.Rd.Tasks.RdCall<GetMatchesArgs, System.Collections.Generic.List<string>>.Read(ctx, reader, GetMatchesArgs.Read, GetMatchesArgs.Write, CmdletProcessingSession.ReadStringListNullable, CmdletProcessingSession.WriteStringListNullable);
      var createPrompt = JetBrains.Rd.Tasks.RdCall<PowerShellPrompt, int>.Read(ctx, reader, PowerShellPrompt.Read, PowerShellPrompt.Write, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
      var writeMessage = JetBrains.Rd.Impl.RdSignal<PowerShellMessage>.Read(ctx, reader, PowerShellMessage.Read, PowerShellMessage.Write);
      var writeObject = JetBrains.Rd.Impl.RdSignal<RdPowerShellOutputType>.Read(ctx, reader, RdPowerShellOutputType.Read, RdPowerShellOutputType.Write);
      var writeObjects = JetBrains.Rd.Impl.RdSignal<System.Collections.Generic.List<RdPowerShellOutputType>>.Read(ctx, reader, CmdletProcessingSession.ReadRdPowerShellOutputTypeList, CmdletProcessingSession.WriteRdPowerShellOutputTypeList);
      var terminateProcessing = JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
      var _result = new CmdletProcessingSession(beginProcessing, processRecord, endProcessing, executionCancelled, inputData, executeInitScript, tryTranslatePSPath, getAbsolutePath, getMatches, createPrompt, writeMessage, writeObject, writeObjects, terminateProcessing);
      return _result.WithId(rdid);
    };
    
    
    /// <summary>
    /// Wraps a list-of-strings reader in NullableClass so a null GetMatches result decodes back to
    /// null, while an empty list still decodes as an empty list.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<string>> ReadStringListNullable  = JetBrains.Rd.Impl.SerializersEx.NullableClass<System.Collections.Generic.List<string>>(JetBrains.Rd.Impl.SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.ReadString));
    
    
    /// <summary>
    /// Plain list reader for WriteObjects; each element is decoded with
    /// RdPowerShellOutputType.Read.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<RdPowerShellOutputType>> ReadRdPowerShellOutputTypeList  = JetBrains.Rd.Impl.SerializersEx.List<RdPowerShellOutputType>(RdPowerShellOutputType.Read);
    
    
    /// <summary>
    /// Encodes the RdId first, then the children in the same order Read consumes them; the two
    /// delegates must be changed together.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<CmdletProcessingSession> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, CmdletProcessingSession value) =>
    {
      value.RdId.Write(writer);
      CmdletProcessingMethod.Write(ctx, writer, value.BeginProcessing);
      CmdletProcessingMethod.Write(ctx, writer, value.ProcessRecord);
      CmdletProcessingMethod.Write(ctx, writer, value.EndProcessing);
      JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>.Write(ctx, writer, value._ExecutionCancelled);
      JetBrains.Rd.Impl.AsyncRdProperty<PowerShellInputData>.Write(ctx, writer, value._InputData);
      JetBrains.Rd.Tasks.RdCall<RdInitScriptExecutionRequest, JetBrains.Core.Unit>.Write(ctx, writer, value._ExecuteInitScript);
      JetBrains.Rd.Tasks.RdCall<string, PowerShellPathTranslationResult>.Write(ctx, writer, value._TryTranslatePSPath);
      JetBrains.Rd.Tasks.RdCall<string, string>.Write(ctx, writer, value._GetAbsolutePath);
      JetBrains.Rd.Tasks.RdCall<GetMatchesArgs, System.Collections.Generic.List<string>>.Write(ctx, writer, value._GetMatches);
      JetBrains.Rd.Tasks.RdCall<PowerShellPrompt, int>.Write(ctx, writer, value._CreatePrompt);
      JetBrains.Rd.Impl.RdSignal<PowerShellMessage>.Write(ctx, writer, value._WriteMessage);
      JetBrains.Rd.Impl.RdSignal<RdPowerShellOutputType>.Write(ctx, writer, value._WriteObject);
      JetBrains.Rd.Impl.RdSignal<System.Collections.Generic.List<RdPowerShellOutputType>>.Write(ctx, writer, value._WriteObjects);
      JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>.Write(ctx, writer, value._TerminateProcessing);
    };
    
    
    /// <summary>
    /// Write-side counterpart of ReadStringListNullable, so GetMatches results are encoded the same
    /// way they are decoded.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<string>> WriteStringListNullable  = JetBrains.Rd.Impl.SerializersEx.NullableClass<System.Collections.Generic.List<string>>(JetBrains.Rd.Impl.SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.WriteString));
    
    
    /// <summary>
    /// Write-side counterpart of ReadRdPowerShellOutputTypeList; each element goes through
    /// RdPowerShellOutputType.Write.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<RdPowerShellOutputType>> WriteRdPowerShellOutputTypeList  = JetBrains.Rd.Impl.SerializersEx.List<RdPowerShellOutputType>(RdPowerShellOutputType.Write);
  }
}
#pragma warning restore 1591
