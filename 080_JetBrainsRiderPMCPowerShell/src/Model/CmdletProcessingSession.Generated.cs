/*
 * Bundles everything one cmdlet run exchanges over the Rd protocol into a single bindable model:
 * three processing-method child models, an async input-data property, five request/response calls
 * and six one-way signals. The public constructor creates each member with its serializers. The
 * private constructor null-checks them, sets their flags and registers each under a fixed name in
 * BindableChildren, so binding this model also binds every member. Read and Write move the model's
 * RdId and then each member in one fixed order, which both must keep in step. Print and ToString
 * render the same members in that order.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;

namespace JetBrains.Rider.PMC.PowerShell.Model
{
    /// <summary>
    /// Sealed, so Read and Write describe the whole layout; a new member must be added to both
    /// constructors, BindableChildren, Print, Read and Write together or the two sides will misread
    /// each other.
    /// </summary>
    public sealed class CmdletProcessingSession : RdBindableBase
    {
        //fields
        [NotNull] private readonly RdSignal<Unit> _ExecutionCancelled;
        /// <summary>
        /// Holds the value of the session's input; it is typed as the base PowerShellInputData, so
        /// any derived input class can be stored here as long as its serializer is reachable
        /// through PowerShellInputData.Read/Write.
        /// </summary>
        [NotNull] private readonly AsyncRdProperty<PowerShellInputData> _InputData;
        /// <summary>
        /// The calls below are exposed publicly only as IRdEndpoint, so code using this class
        /// through its properties works with them as endpoints rather than through the RdCall type.
        /// </summary>
        [NotNull] private readonly RdCall<RdInitScriptExecutionRequest, Unit> _ExecuteInitScript;
        [NotNull] private readonly RdCall<string, PowerShellPathTranslationResult> _TryTranslatePSPath;
        [NotNull] private readonly RdCall<string, string> _GetAbsolutePath;
        /// <summary>
        /// The response list may be null: the call is flagged ValueCanBeNull and uses the nullable
        /// list serializers declared at the end of the class.
        /// </summary>
        [NotNull] private readonly RdCall<GetMatchesArgs, List<string>> _GetMatches;
        [NotNull] private readonly RdCall<PowerShellPrompt, int> _CreatePrompt;
        /// <summary>
        /// The output signals carry a single message, a single object, or a batch of objects in one
        /// transfer.
        /// </summary>
        [NotNull] private readonly RdSignal<PowerShellMessage> _WriteMessage;
        [NotNull] private readonly RdSignal<RdPowerShellOutputType> _WriteObject;
        [NotNull] private readonly RdSignal<List<RdPowerShellOutputType>> _WriteObjects;
        [NotNull] private readonly RdSignal<Unit> _TerminateProcessing;

        /// <summary>
        /// Child models created with the session; the private setter means they are fixed after
        /// construction and bound through BindableChildren.
        /// </summary>
        [NotNull] public CmdletProcessingMethod BeginProcessing { get; private set; }
        [NotNull] public CmdletProcessingMethod ProcessRecord { get; private set; }
        [NotNull] public CmdletProcessingMethod EndProcessing { get; private set; }

        /// <summary>
        /// Only firing is exposed for the cancellation signal; its field stays private, so through
        /// this class the signal can be sent but not subscribed to.
        /// </summary>
        [NotNull]
        public void ExecutionCancelled()
        {
            _ExecutionCancelled.Fire();
        }

        [NotNull] public IAsyncProperty<PowerShellInputData> InputData { get { return _InputData; } }
        [NotNull] public IRdEndpoint<RdInitScriptExecutionRequest, Unit> ExecuteInitScript { get { return _ExecuteInitScript; } }
        [NotNull] public IRdEndpoint<string, PowerShellPathTranslationResult> TryTranslatePSPath { get { return _TryTranslatePSPath; } }
        [NotNull] public IRdEndpoint<string, string> GetAbsolutePath { get { return _GetAbsolutePath; } }
        [NotNull] public IRdEndpoint<GetMatchesArgs, List<string>> GetMatches { get { return _GetMatches; } }
        [NotNull] public IRdEndpoint<PowerShellPrompt, int> CreatePrompt { get { return _CreatePrompt; } }
        /// <summary>
        /// Signals are exposed as ISignal, so holders can both fire and advise them.
        /// </summary>
        [NotNull] public ISignal<PowerShellMessage> WriteMessage { get { return _WriteMessage; } }
        [NotNull] public ISignal<RdPowerShellOutputType> WriteObject { get { return _WriteObject; } }
        [NotNull] public ISignal<List<RdPowerShellOutputType>> WriteObjects { get { return _WriteObjects; } }
        [NotNull] public ISignal<Unit> TerminateProcessing { get { return _TerminateProcessing; } }

        //constructor
        private CmdletProcessingSession(
            [NotNull] CmdletProcessingMethod beginProcessing,
            [NotNull] CmdletProcessingMethod processRecord,
            [NotNull] CmdletProcessingMethod endProcessing,
            [NotNull] RdSignal<Unit> executionCancelled,
            [NotNull] AsyncRdProperty<PowerShellInputData> inputData,
            [NotNull] RdCall<RdInitScriptExecutionRequest, Unit> executeInitScript,
            [NotNull] RdCall<string, PowerShellPathTranslationResult> tryTranslatePSPath,
            [NotNull] RdCall<string, string> getAbsolutePath,
            [NotNull] RdCall<GetMatchesArgs, List<string>> getMatches,
            [NotNull] RdCall<PowerShellPrompt, int> createPrompt,
            [NotNull] RdSignal<PowerShellMessage> writeMessage,
            [NotNull] RdSignal<RdPowerShellOutputType> writeObject,
            [NotNull] RdSignal<List<RdPowerShellOutputType>> writeObjects,
            [NotNull] RdSignal<Unit> terminateProcessing
        )
        {
            // Every member is required; both the public constructor and Read reach here, so a null
            // from either path fails immediately instead of at bind time.
            if (beginProcessing == null) throw new ArgumentNullException("beginProcessing");
            if (processRecord == null) throw new ArgumentNullException("processRecord");
            if (endProcessing == null) throw new ArgumentNullException("endProcessing");
            if (executionCancelled == null) throw new ArgumentNullException("executionCancelled");
            if (inputData == null) throw new ArgumentNullException("inputData");
            if (executeInitScript == null) throw new ArgumentNullException("executeInitScript");
            if (tryTranslatePSPath == null) throw new ArgumentNullException("tryTranslatePSPath");
            if (getAbsolutePath == null) throw new ArgumentNullException("getAbsolutePath");
            if (getMatches == null) throw new ArgumentNullException("getMatches");
            if (createPrompt == null) throw new ArgumentNullException("createPrompt");
            if (writeMessage == null) throw new ArgumentNullException("writeMessage");
            if (writeObject == null) throw new ArgumentNullException("writeObject");
            if (writeObjects == null) throw new ArgumentNullException("writeObjects");
            if (terminateProcessing == null) throw new ArgumentNullException("terminateProcessing");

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

            // Flags are set before any binding happens, since they are set during construction.
            // Async lets each signal and call be used off the protocol scheduler's thread;
            // _InputData is the one member that gets OptimizeNested instead.
            _InputData.OptimizeNested = true;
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
            // Must agree with the NullableClass serializers used for this call; otherwise a null
            // match list would not be accepted as a valid response.
            _GetMatches.ValueCanBeNull = true;
            // The string keys name each child during binding and printing; a member left out of
            // this list would not be bound with the session and so could not exchange data with
            // the other side.
            BindableChildren.Add(new KeyValuePair<string, object>("beginProcessing", BeginProcessing));
            BindableChildren.Add(new KeyValuePair<string, object>("processRecord", ProcessRecord));
            BindableChildren.Add(new KeyValuePair<string, object>("endProcessing", EndProcessing));
            BindableChildren.Add(new KeyValuePair<string, object>("executionCancelled", _ExecutionCancelled));
            BindableChildren.Add(new KeyValuePair<string, object>("inputData", _InputData));
            BindableChildren.Add(new KeyValuePair<string, object>("executeInitScript", _ExecuteInitScript));
            BindableChildren.Add(new KeyValuePair<string, object>("tryTranslatePSPath", _TryTranslatePSPath));
            BindableChildren.Add(new KeyValuePair<string, object>("getAbsolutePath", _GetAbsolutePath));
            BindableChildren.Add(new KeyValuePair<string, object>("getMatches", _GetMatches));
            BindableChildren.Add(new KeyValuePair<string, object>("createPrompt", _CreatePrompt));
            BindableChildren.Add(new KeyValuePair<string, object>("writeMessage", _WriteMessage));
            BindableChildren.Add(new KeyValuePair<string, object>("writeObject", _WriteObject));
            BindableChildren.Add(new KeyValuePair<string, object>("writeObjects", _WriteObjects));
            BindableChildren.Add(new KeyValuePair<string, object>("terminateProcessing", _TerminateProcessing));
        }

        /// <summary>
        /// Creates fresh, unbound members; the serializer pairs here must match the ones Read
        /// passes for the same members, e.g. GetMatches uses
        /// ReadStringListNullable/WriteStringListNullable in both places.
        /// </summary>
        public CmdletProcessingSession() : this(
            new CmdletProcessingMethod(),
            new CmdletProcessingMethod(),
            new CmdletProcessingMethod(),
            new RdSignal<Unit>(Serializers.ReadVoid, Serializers.WriteVoid),
            new AsyncRdProperty<PowerShellInputData>(PowerShellInputData.Read, PowerShellInputData.Write),
            new RdCall<RdInitScriptExecutionRequest, Unit>(RdInitScriptExecutionRequest.Read, RdInitScriptExecutionRequest.Write, Serializers.ReadVoid, Serializers.WriteVoid),
            new RdCall<string, PowerShellPathTranslationResult>(Serializers.ReadString, Serializers.WriteString, PowerShellPathTranslationResult.Read, PowerShellPathTranslationResult.Write),
            new RdCall<string, string>(Serializers.ReadString, Serializers.WriteString, Serializers.ReadString, Serializers.WriteString),
            new RdCall<GetMatchesArgs, List<string>>(GetMatchesArgs.Read, GetMatchesArgs.Write, ReadStringListNullable, WriteStringListNullable),
            new RdCall<PowerShellPrompt, int>(PowerShellPrompt.Read, PowerShellPrompt.Write, Serializers.ReadInt, Serializers.WriteInt),
            new RdSignal<PowerShellMessage>(PowerShellMessage.Read, PowerShellMessage.Write),
            new RdSignal<RdPowerShellOutputType>(RdPowerShellOutputType.Read, RdPowerShellOutputType.Write),
            new RdSignal<List<RdPowerShellOutputType>>(ReadRdPowerShellOutputTypeList, WriteRdPowerShellOutputTypeList),
            new RdSignal<Unit>(Serializers.ReadVoid, Serializers.WriteVoid)
        )
        {
        }

        //pretty print
        public override void Print(PrettyPrinter printer)
        {
            // Prints each member on its own indented line under its BindableChildren name, in the
            // same order as the constructor.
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

        public override string ToString()
        {
            // Uses the single-line printer, so the multi-line layout of Print collapses onto one
            // line for debugging output.
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }

        /// <summary>
        /// Reads the session's RdId first, then each member with the same serializers as the public
        /// constructor and in the same order Write emits them. For example, swapping
        /// getAbsolutePath and getMatches here alone would make every later member read the wrong
        /// bytes.
        /// </summary>
        public static CtxReadDelegate<CmdletProcessingSession> Read = (ctx, reader) =>
        {
            var _id = RdId.Read(reader);
            var beginProcessing = CmdletProcessingMethod.Read(ctx, reader);
            var processRecord = CmdletProcessingMethod.Read(ctx, reader);
            var endProcessing = CmdletProcessingMethod.Read(ctx, reader);
            var executionCancelled = RdSignal<Unit>.Read(ctx, reader, Serializers.ReadVoid, Serializers.WriteVoid);
            var inputData = AsyncRdProperty<PowerShellInputData>.Read(ctx, reader, PowerShellInputData.Read, PowerShellInputData.Write);
            var executeInitScript = RdCall<RdInitScriptExecutionRequest, Unit>.Read(ctx, reader, RdInitScriptExecutionRequest.Read, RdInitScriptExecutionRequest.Write, Serializers.ReadVoid, Serializers.WriteVoid);
            var tryTranslatePSPath = RdCall<string, PowerShellPathTranslationResult>.Read(ctx, reader, Serializers.ReadString, Serializers.WriteString, PowerShellPathTranslationResult.Read, PowerShellPathTranslationResult.Write);
            var getAbsolutePath = RdCall<string, string>.Read(ctx, reader, Serializers.ReadString, Serializers.WriteString, Serializers.ReadString, Serializers.WriteString);
            var getMatches = RdCall<GetMatchesArgs, List<string>>.Read(ctx, reader, GetMatchesArgs.Read, GetMatchesArgs.Write, ReadStringListNullable, WriteStringListNullable);
            var createPrompt = RdCall<PowerShellPrompt, int>.Read(ctx, reader, PowerShellPrompt.Read, PowerShellPrompt.Write, Serializers.ReadInt, Serializers.WriteInt);
            var writeMessage = RdSignal<PowerShellMessage>.Read(ctx, reader, PowerShellMessage.Read, PowerShellMessage.Write);
            var writeObject = RdSignal<RdPowerShellOutputType>.Read(ctx, reader, RdPowerShellOutputType.Read, RdPowerShellOutputType.Write);
            var writeObjects = RdSignal<List<RdPowerShellOutputType>>.Read(ctx, reader, ReadRdPowerShellOutputTypeList, WriteRdPowerShellOutputTypeList);
            var terminateProcessing = RdSignal<Unit>.Read(ctx, reader, Serializers.ReadVoid, Serializers.WriteVoid);
            // Goes through the private constructor so a deserialized session gets the same null
            // checks, Async flags and child registration as a locally created one, then takes the
            // RdId read above.
            var _result = new CmdletProcessingSession(beginProcessing, processRecord, endProcessing, executionCancelled, inputData, executeInitScript, tryTranslatePSPath, getAbsolutePath, getMatches, createPrompt, writeMessage, writeObject, writeObjects, terminateProcessing).WithId(_id);
            return _result;
        };

        /// <summary>
        /// The string reader wrapped first as a list and then as nullable, so a whole null list can
        /// be transferred; used only for GetMatches responses.
        /// </summary>
        public static CtxReadDelegate<List<string>> ReadStringListNullable = Serializers.ReadString.List().NullableClass();
        /// <summary>
        /// The output-type list reader has no nullable wrapper, so the WriteObjects payload list is
        /// not wrapped for null.
        /// </summary>
        public static CtxReadDelegate<List<RdPowerShellOutputType>> ReadRdPowerShellOutputTypeList = RdPowerShellOutputType.Read.List();

        /// <summary>
        /// Writes the RdId and members in exactly the order Read consumes them; any change here
        /// must be mirrored there.
        /// </summary>
        public static CtxWriteDelegate<CmdletProcessingSession> Write = (ctx, writer, value) =>
        {
            value.RdId.Write(writer);
            CmdletProcessingMethod.Write(ctx, writer, value.BeginProcessing);
            CmdletProcessingMethod.Write(ctx, writer, value.ProcessRecord);
            CmdletProcessingMethod.Write(ctx, writer, value.EndProcessing);
            RdSignal<Unit>.Write(ctx, writer, value._ExecutionCancelled);
            AsyncRdProperty<PowerShellInputData>.Write(ctx, writer, value._InputData);
            RdCall<RdInitScriptExecutionRequest, Unit>.Write(ctx, writer, value._ExecuteInitScript);
            RdCall<string, PowerShellPathTranslationResult>.Write(ctx, writer, value._TryTranslatePSPath);
            RdCall<string, string>.Write(ctx, writer, value._GetAbsolutePath);
            RdCall<GetMatchesArgs, List<string>>.Write(ctx, writer, value._GetMatches);
            RdCall<PowerShellPrompt, int>.Write(ctx, writer, value._CreatePrompt);
            RdSignal<PowerShellMessage>.Write(ctx, writer, value._WriteMessage);
            RdSignal<RdPowerShellOutputType>.Write(ctx, writer, value._WriteObject);
            RdSignal<List<RdPowerShellOutputType>>.Write(ctx, writer, value._WriteObjects);
            RdSignal<Unit>.Write(ctx, writer, value._TerminateProcessing);
        };

        /// <summary>
        /// Writers paired with the readers above; each must wrap the element serializer the same
        /// way as its reader, or lists will not round-trip.
        /// </summary>
        public static CtxWriteDelegate<List<string>> WriteStringListNullable = Serializers.WriteString.List().NullableClass();
        public static CtxWriteDelegate<List<RdPowerShellOutputType>> WriteRdPowerShellOutputTypeList = RdPowerShellOutputType.Write.List();
    }
}
