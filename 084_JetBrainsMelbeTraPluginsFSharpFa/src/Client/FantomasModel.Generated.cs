/*
 * Defines an Rd protocol extension with two remote calls, FormatDocument and FormatSelection, that
 * take format arguments and return a string, plus an Exit signal that carries no payload. The
 * public constructor builds the three endpoints through the private constructors, gives the model
 * an identity and binds it to the protocol. Each endpoint is added as a bindable child, so it
 * binds together with the model. The Register hook supplies the serializers for the argument
 * types.
 */
#pragma warning disable 1591

namespace JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Client
{
  public class RdFantomasModel : JetBrains.Rd.Base.RdExtBase
  {
    
    private readonly JetBrains.Rd.Tasks.RdCall<RdFormatDocumentArgs, System.String> _FormatDocument;
    private readonly JetBrains.Rd.Tasks.RdCall<RdFormatSelectionArgs, System.String> _FormatSelection;
    private readonly JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> _Exit;
    
    public JetBrains.Rd.Tasks.IRdCall<RdFormatDocumentArgs, System.String> FormatDocument {
      get {
        return _FormatDocument;
      }
    }
    
    public JetBrains.Rd.Tasks.IRdCall<RdFormatSelectionArgs, System.String> FormatSelection {
      get {
        return _FormatSelection;
      }
    }
    
    public JetBrains.Collections.Viewable.ISignal<JetBrains.Core.Unit> Exit {
      get {
        return _Exit;
      }
    }
    
    /// <summary>
    /// Rejects a null endpoint before storing any of them, then adds each endpoint to
    /// BindableChildren under its own key, so binding the model also binds all three.
    /// </summary>
    private RdFantomasModel(
      JetBrains.Rd.Tasks.RdCall<RdFormatDocumentArgs, System.String> formatDocument
      , JetBrains.Rd.Tasks.RdCall<RdFormatSelectionArgs, System.String> formatSelection
      , JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit> exit
    ) {
      if (formatDocument == null) throw new System.ArgumentNullException("formatDocument");
      if (formatSelection == null) throw new System.ArgumentNullException("formatSelection");
      if (exit == null) throw new System.ArgumentNullException("exit");
      
      _FormatDocument = formatDocument;
      _FormatSelection = formatSelection;
      _Exit = exit;
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("formatDocument", _FormatDocument));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("formatSelection", _FormatSelection));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("exit", _Exit));
    }
    /// <summary>
    /// Argument types use their own Read and Write methods, call results use the string
    /// serializers, and the Exit signal carries Unit through the void serializers.
    /// </summary>
    private RdFantomasModel() : this(
      new JetBrains.Rd.Tasks.RdCall<RdFormatDocumentArgs, System.String>(RdFormatDocumentArgs.Read, RdFormatDocumentArgs.Write, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString),
      new JetBrains.Rd.Tasks.RdCall<RdFormatSelectionArgs, System.String>(RdFormatSelectionArgs.Read, RdFormatSelectionArgs.Write, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString),
      new JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid)
    ) {}
    /// <summary>
    /// Fixed value handed to RdExtBase as this model's serialization hash.
    /// </summary>
    protected override long SerializationHash {
      get {
        return 6084403866503392799L;
        
      }
    }
    protected override System.Action<JetBrains.Rd.ISerializers> Register {
      get {
        return RegisterDeclaredTypesSerializers;
      }
    }
    
    /// <summary>
    /// Registers the Read/Write pair for each of the three argument types, then registers this
    /// method for the model type through RegisterToplevelOnce.
    /// </summary>
    public static void RegisterDeclaredTypesSerializers(JetBrains.Rd.ISerializers serializers) {
      serializers.Register(RdFormatDocumentArgs.Read, RdFormatDocumentArgs.Write);
      serializers.Register(RdFormatSelectionArgs.Read, RdFormatSelectionArgs.Write);
      serializers.Register(RdFormatArgs_Unknown.Read, RdFormatArgs_Unknown.Write);
      serializers.RegisterToplevelOnce(typeof(RdFantomasModel), RegisterDeclaredTypesSerializers);
    }
    
    /// <summary>
    /// Takes an id mixed from the root id and the name "RdFantomasModel", then binds the model for
    /// the given lifetime under that same name.
    /// </summary>
    public RdFantomasModel(JetBrains.Lifetimes.Lifetime lifetime, JetBrains.Rd.IProtocol protocol) : this() {

      Identify(protocol.Identities, JetBrains.Rd.RdId.Root.Mix("RdFantomasModel"));
      Bind(lifetime, protocol, "RdFantomasModel");
    }    
    /// <summary>
    /// Writes each endpoint on its own indented line between "RdFantomasModel (" and ")".
    /// </summary>
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer) {
      printer.Println("RdFantomasModel (");
      using (printer.IndentCookie()) {
        printer.Print("formatDocument = "); _FormatDocument.PrintEx(printer); printer.Println();
        printer.Print("formatSelection = "); _FormatSelection.PrintEx(printer); printer.Println();
        printer.Print("exit = "); _Exit.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    /// <summary>
    /// Reuses Print with a single-line printer, so ToString gives the same content as Print in
    /// single-line form.
    /// </summary>
    public override string ToString() {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
#pragma warning restore 1591
