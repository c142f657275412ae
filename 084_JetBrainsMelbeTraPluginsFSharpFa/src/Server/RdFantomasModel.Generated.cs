/*
 * Declares a protocol model with two remote calls and one signal. The calls take document or
 * selection format arguments and return a string, and the signal carries no data. The private
 * initializer stores these three members and lists them as named bindable children. The public
 * constructor then gives the model an id and binds it to a protocol for a lifetime. The base class
 * reaches the static method that registers the argument serializers through Register, and Print
 * and ToString render the members as text.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Core;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Reflection;
using JetBrains.Serialization;
using JetBrains.Collections;
using JetBrains.Threading;
using JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Server;
// MelbeTra disable InconsistentNaming

// MelbeTra disable RedundantNameQualifier
namespace JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Server
{
  /// <summary>
  /// Full Model ID: JetBrains.MelbeTra.Plugins.FSharp.Fantomas.Server.RdFantomasModel<br/>
  /// Register in Serializers Cs: <code>RdFantomasModel.RegisterDeclaredTypesSerializers(serializers);</code><br/>
  /// </summary>
  public class RdFantomasModel : RdExtBase
  {
    //fields
    [NotNull] private readonly RdCall<RdFormatDocumentArgs, String> _FormatDocument;
    /// <summary>
    /// Selection formatting uses the same call shape as document formatting; only the argument type
    /// differs.
    /// </summary>
    [NotNull] private readonly RdCall<RdFormatSelectionArgs, String> _FormatSelection;
    /// <summary>
    /// A unit signal sends a notification with no payload.
    /// </summary>
    [NotNull] private readonly RdSignal<Unit> _Exit;
    
    //properties
    [NotNull] public IRdEndpoint<RdFormatDocumentArgs, String> FormatDocument => _FormatDocument;
    /// <summary>
    /// The calls are exposed through the endpoint interface rather than as RdCall.
    /// </summary>
    [NotNull] public IRdEndpoint<RdFormatSelectionArgs, String> FormatSelection => _FormatSelection;
    [NotNull] public ISignal<Unit> Exit => _Exit;
    
    //initializer
    private RdFantomasModel([NotNull] RdCall<RdFormatDocumentArgs, String> formatDocument, [NotNull] RdCall<RdFormatSelectionArgs, String> formatSelection, [NotNull] RdSignal<Unit> exit)
    {
      // All three members are required, so a null one fails here before any field or child list is
      // touched.
      if (formatDocument == null) throw new ArgumentNullException("formatDocument");
      if (formatSelection == null) throw new ArgumentNullException("formatSelection");
      if (exit == null) throw new ArgumentNullException("exit");
      _FormatDocument = formatDocument;
      _FormatSelection = formatSelection;
      _Exit = exit;
      
      // Each child is listed under the name it has within the model, so identifying and binding
      // the model also reaches the three members.
      BindableChildren.Add(new KeyValuePair<string, object>("formatDocument", _FormatDocument));
      BindableChildren.Add(new KeyValuePair<string, object>("formatSelection", _FormatSelection));
      BindableChildren.Add(new KeyValuePair<string, object>("exit", _Exit));
    }
    //primary constructor
    private RdFantomasModel() : this(
      new RdCall<RdFormatDocumentArgs, String>(RdFormatDocumentArgs.Read, RdFormatDocumentArgs.Write, Serializers.ReadString, Serializers.WriteString),
      new RdCall<RdFormatSelectionArgs, String>(RdFormatSelectionArgs.Read, RdFormatSelectionArgs.Write, Serializers.ReadString, Serializers.WriteString),
      new RdSignal<Unit>(Serializers.ReadVoid, Serializers.WriteVoid)
    )
    {}
    
    /// <summary>
    /// This is a fixed value the base class reports for this model.
    /// </summary>
    protected override long SerializationHash => 6084403866503392799L;
    
    protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
    
    /// <summary>
    /// Registers readers and writers for each declared argument type, then records this model as
    /// registered.
    /// </summary>
    public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
    {
      serializers.Register(RdFormatDocumentArgs.Read, RdFormatDocumentArgs.Write);
      serializers.Register(RdFormatSelectionArgs.Read, RdFormatSelectionArgs.Write);
      serializers.Register(RdFormatArgs_Unknown.Read, RdFormatArgs_Unknown.Write);
      // The top-level registration is done only once for this model type, even if the method is
      // called again.
      serializers.RegisterToplevelOnce(typeof(RdFantomasModel), RegisterDeclaredTypesSerializers);
    }
    
    //constructor
    public RdFantomasModel(Lifetime lifetime, IProtocol protocol) : this()
    {
      // The id comes from the root id mixed with the model name, and it is assigned before Bind
      // attaches the model to the protocol.
      Identify(protocol.Identities, RdId.Root.Mix("RdFantomasModel"));
      Bind(lifetime, protocol, "RdFantomasModel");
    }
    
    //pretty print
    public override void Print(PrettyPrinter printer) {
      printer.Println("RdFantomasModel (");
      // Member lines printed inside this cookie are indented, and the indent ends before the
      // closing parenthesis.
      using (printer.IndentCookie()) {
        printer.Print("formatDocument = "); _FormatDocument.PrintEx(printer); printer.Println();
        printer.Print("formatSelection = "); _FormatSelection.PrintEx(printer); printer.Println();
        printer.Print("exit = "); _Exit.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //toString
    public override string ToString()
    {
      // The single-line printer lets ToString reuse Print and still return a one-line string.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
