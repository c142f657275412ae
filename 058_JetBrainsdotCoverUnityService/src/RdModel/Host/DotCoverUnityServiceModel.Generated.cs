/*
 * Defines an Rd protocol model holding three outgoing signals: a snapshot path, a log path and
 * alerts. The public constructor creates the signals, gives the model a root identity mixed from
 * its name and binds it to the protocol under that same name. Once it is bound, SnapshotDone,
 * LogDone and Alert fire the signals, so each value is serialized and sent to the connected peer.
 * Print and ToString render the model and its signals for diagnostics.
 */
#pragma warning disable 1591

namespace JetBrains.dotCover.UnityService.RdModel.Host
{
  using System;
  using System.Collections.Generic;
  using JetBrains.Annotations;
  using JetBrains.Lifetimes;
  using JetBrains.Rd;
  using JetBrains.Rd.Base;
  using JetBrains.Rd.Impl;
  using JetBrains.Rd.Util;
  
  /// <summary>
  /// Model of extension product describing a service to be executed from a client
  /// </summary>
  public class DotCoverUnityServiceModel : RdExtBase
  {
    
    [NotNull] private readonly RdSignal<string> _SnapshotDone;
    [NotNull] private readonly RdSignal<string> _LogDone;
    [NotNull] private readonly RdSignal<AlertEventArgs> _Alert;
    
    [NotNull]
    public void SnapshotDone(string value)
    {
      // Firing goes through the signal bound to the protocol, so the model must be bound, as the
      // public constructor does, before values can reach a peer.
      _SnapshotDone.Fire(value);
    }
    
    [NotNull]
    public void LogDone(string value)
    {
      _LogDone.Fire(value);
    }
    
    [NotNull]
    public void Alert(AlertEventArgs value)
    {
      _Alert.Fire(value);
    }
    
    /// <summary>
    /// Each signal is stored, then registered in BindableChildren under its wire name, so binding
    /// the model also binds its signals; any null signal is rejected with ArgumentNullException.
    /// </summary>
    private DotCoverUnityServiceModel([NotNull] RdSignal<string> snapshotDone, [NotNull] RdSignal<string> logDone, [NotNull] RdSignal<AlertEventArgs> alert)
    {
      if (snapshotDone == null) throw new ArgumentNullException("snapshotDone");
      if (logDone == null) throw new ArgumentNullException("logDone");
      if (alert == null) throw new ArgumentNullException("alert");
      
      _SnapshotDone = snapshotDone;
      _LogDone = logDone;
      _Alert = alert;
      BindableChildren.Add(new KeyValuePair<string, object>("snapshotDone", _SnapshotDone));
      BindableChildren.Add(new KeyValuePair<string, object>("logDone", _LogDone));
      BindableChildren.Add(new KeyValuePair<string, object>("alert", _Alert));
    }
    
    /// <summary>
    /// The two string signals use the built-in string serializers, while the alert signal uses the
    /// Read and Write methods of AlertEventArgs.
    /// </summary>
    private DotCoverUnityServiceModel() : this(
      new RdSignal<string>(Serializers.ReadString, Serializers.WriteString),
      new RdSignal<string>(Serializers.ReadString, Serializers.WriteString),
      new RdSignal<AlertEventArgs>(AlertEventArgs.Read, AlertEventArgs.Write)
    ) {}
    
    protected override long SerializationHash => -2680149945812988442L;
    
    protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
    public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
    {
      // Registration is keyed by this model type, so repeated calls with the same serializers
      // register it once.
      serializers.RegisterToplevelOnce(typeof(DotCoverUnityServiceModel), RegisterDeclaredTypesSerializers);
    }
    
    public DotCoverUnityServiceModel([NotNull] Lifetime lifetime, [NotNull] IProtocol protocol) : this()
    {
      // The id comes from the protocol's identities and the root id mixed with the model name; the
      // same name is then used as the bind location.
      Identify(protocol.Identities, RdId.Root.Mix("DotCoverUnityServiceModel"));
      Bind(lifetime, protocol, "DotCoverUnityServiceModel");
    }
    
    
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("DotCoverUnityServiceModel (");
      using (printer.IndentCookie())
      {
        printer.Print("snapshotDone = "); _SnapshotDone.PrintEx(printer); printer.Println();
        printer.Print("logDone = "); _LogDone.PrintEx(printer); printer.Println();
        printer.Print("alert = "); _Alert.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    
    public override string ToString()
    {
      // A single-line printer gives ToString the same structure as Print, written without line
      // breaks.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
  
}
