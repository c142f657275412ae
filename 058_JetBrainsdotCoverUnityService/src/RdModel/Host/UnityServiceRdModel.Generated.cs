/*
 * Declares the Rd messages for the Unity service. AlertEventArgs carries a message and a severity,
 * with value equality, pretty printing and static Read/Write delegates that fix its wire layout.
 * DotCoverUnityServiceModel groups three signals (snapshot done, log done and alert) and registers
 * them as bindable children. Its public constructor identifies the model and binds it to a
 * protocol in one step. The Host and Client namespaces each declare their own AlertEventArgs and
 * AlertEventSeverity, with identical fields and the same wire order.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Diagnostics;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Core;
using System;
using System.Collections.Generic;


// MelbeTra disable RedundantEmptyDefaultStatement, RedundantAssignment
// MelbeTra disable RedundantUsingDirective
// MelbeTra disable InconsistentNaming

namespace JetBrains.dotCover.UnityService.RdModel.Host
{
	#region Serializers that aren't in other files

	/// <summary>
	/// Immutable payload whose properties are set only in the constructor, so equality and the hash
	/// code stay stable after construction.
	/// </summary>
	public sealed class AlertEventArgs : IPrintable, IEquatable<AlertEventArgs>
	{
	  [NotNull] public string Message {get; private set;}
	  public AlertEventSeverity Severity {get; private set;}
	  //constructor
	  public AlertEventArgs([NotNull] string message, AlertEventSeverity severity)
	  {
	    // A null message is rejected here, so Equals, GetHashCode, Print and Write can use Message
	    // without null checks.
	    if (message == null) throw new System.ArgumentNullException("message");
	    Message = message;
	    Severity = severity;
	  }
	  
	  public void Deconstruct([NotNull] out string message, out AlertEventSeverity severity)
	  {
	    message = this.Message;
	    severity = this.Severity;
	  }
	  
	  
	  public override bool Equals(object obj)
	  {
	    if (obj == null) return false;
	    if (ReferenceEquals(this, obj)) return true;
	    // The exact type must match before the cast. Because the class is sealed, only
	    // AlertEventArgs instances get past this check.
	    if (obj.GetType() != GetType()) return false;
	    return Equals((AlertEventArgs) obj);
	  }
	  
	  public bool Equals(AlertEventArgs other)
	  {
	    if (other == null) return false;
	    if (ReferenceEquals(this, other)) return true;
	    // Value equality: Message is compared with string ==, which is ordinal, and Severity must
	    // also match.
	    return 
	      Message == other.Message && 
	      Severity == other.Severity;
	  }
	  
	  public override int GetHashCode()
	  {
	    // Fields are combined as hash * 31 + field, and unchecked lets overflow wrap instead of
	    // throwing. For example, a Message hash of 100 with error (1) gives 0 * 31 + 100 = 100,
	    // then 100 * 31 + 1 = 3101.
	    unchecked
	    {
	      int hash = 0;
	      hash = hash * 31 + (Message.GetHashCode());
	      hash = hash * 31 + (int) Severity;
	      return hash;
	    }
	  }
	  
	  public void Print(PrettyPrinter printer)
	  {
	    printer.Println("AlertEventArgs (");
	    // The field lines print inside the indent scope, and the closing parenthesis follows once
	    // the scope is disposed.
	    using (printer.IndentCookie())
	    {
	    printer.Print("message = "); Message.PrintEx(printer); printer.Println();
	    printer.Print("severity = "); Severity.PrintEx(printer); printer.Println();
	    }
	    printer.Print(")");
	  }
	  //statics
	  public static CtxReadDelegate<AlertEventArgs> Read = (ctx, reader) =>
	  {
	    // Fields are read in the order Write emits them: the message string first, then the
	    // severity as an int cast back to the enum. The constructor repeats the null check on the
	    // decoded message.
	    string message = reader.ReadString();
	    AlertEventSeverity severity = (AlertEventSeverity) reader.ReadInt();
	    return new AlertEventArgs(message, severity);
	  };
	  
	  public static CtxWriteDelegate<AlertEventArgs> Write = (ctx, writer, value) =>
	  {
	    writer.Write(value.Message);
	    // Severity goes on the wire as its ordinal value, so warning is 0 and error is 1.
	    writer.Write((int) value.Severity);
	  };
	  
	  public override string ToString()
	  {
	    var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
	    Print(printer);
	    return printer.ToString();
	  }
	}
	#endregion
	
	
	#region Enums
	/// <summary>
	/// Member order defines the wire values. Reordering or inserting members changes what an int
	/// received from the other side means.
	/// </summary>
	public enum AlertEventSeverity
	{
		warning, 
		error
	}
	#endregion
}
namespace JetBrains.dotCover.UnityService.RdModel.Client
{
	/// <summary>
	/// <p>Root model for communication with Host (dotCover BE) </p>
	/// </summary>
	public class DotCoverUnityServiceModel : RdExtBase
	{
		/// <summary>
		/// <p>Sends overall snapshot of Unity coverage</p>
		/// </summary>
		[NotNull] private readonly RdSignal<string> _SnapshotDone;
		
		/// <summary>
		/// <p>Sends overall log file for coverage session</p>
		/// </summary>
		[NotNull] private readonly RdSignal<string> _LogDone;
		
		/// <summary>
		/// The public properties below expose the signals only as ISource, which hides the RdSignal
		/// type from callers.
		/// </summary>
		[NotNull] private readonly RdSignal<AlertEventArgs> _Alert;
		[NotNull] public ISource<string> SnapshotDone { get { return _SnapshotDone; } }
		[NotNull] public ISource<string> LogDone { get { return _LogDone; } }
		[NotNull] public ISource<AlertEventArgs> Alert { get { return _Alert; } }
		//constructor
		private DotCoverUnityServiceModel([NotNull] RdSignal<string> snapshotDone, [NotNull] RdSignal<string> logDone, [NotNull] RdSignal<AlertEventArgs> alert)
		{
			// All three signals are required, and a null argument throws before any field is
			// assigned.
			if (snapshotDone == null) throw new System.ArgumentNullException("snapshotDone");
			if (logDone == null) throw new System.ArgumentNullException("logDone");
			if (alert == null) throw new System.ArgumentNullException("alert");
			_SnapshotDone = snapshotDone;
			_LogDone = logDone;
			_Alert = alert;
			// Each signal is added under a name to BindableChildren, so identifying and binding
			// the model also reaches these signals.
			BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("snapshotDone", _SnapshotDone));
			BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("logDone", _LogDone));
			BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("alert", _Alert));
		}
		//secondary constructor
		private DotCoverUnityServiceModel() : this(
			new RdSignal<string>(Serializers.ReadString, Serializers.WriteString),
			new RdSignal<string>(Serializers.ReadString, Serializers.WriteString),
			new RdSignal<AlertEventArgs>(AlertEventArgs.Read, AlertEventArgs.Write)
		)
		{}
		protected override long SerializationHash => -2680149945812988442L;
		protected override Action<ISerializers> Register => RegisterDeclaredTypesSerializers;
		public static void RegisterDeclaredTypesSerializers(ISerializers serializers)
		{
			// RegisterToplevelOnce receives this method itself as the callback, so repeated calls
			// register the model type only once.
			serializers.RegisterToplevelOnce(typeof(DotCoverUnityServiceModel), RegisterDeclaredTypesSerializers);
		}
		//custom secondary constructor
		public DotCoverUnityServiceModel(Lifetime lifetime, IProtocol protocol) : this()
		{
		// IDs come from the protocol's identities, starting from the root id mixed with the model
		// name. They are assigned before Bind attaches the model and its children for the
		// lifetime.
		Identify(protocol.Identities, RdId.Root.Mix("DotCoverUnityServiceModel"));
		Bind(lifetime, protocol, "DotCoverUnityServiceModel");
		}
		//methods
		public override void Print(PrettyPrinter printer)
		{
			// Same layout as AlertEventArgs.Print: one line per signal inside an indented block.
			printer.Println("DotCoverUnityServiceModel (");
			using (printer.IndentCookie())
			{
				printer.Print("snapshotDone = "); _SnapshotDone.PrintEx(printer); printer.Println();
				printer.Print("logDone = "); _LogDone.PrintEx(printer); printer.Println();
				printer.Print("alert = "); _Alert.PrintEx(printer); printer.Println();
			}
			printer.Print(")");
		}
		//toString
		public override string ToString()
		{
		// Print is reused with a single-line printer to give a compact one-line form.
		var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
		Print(printer);
		return printer.ToString();
		}
	}	
	/// <summary>
	/// Client-side alert payload with the same fields, checks and wire order as the Host type. It
	/// is still a distinct .NET type, so the GetType check in Equals keeps a Host instance from
	/// ever equalling a Client one.
	/// </summary>
	public sealed class AlertEventArgs : IPrintable, IEquatable<AlertEventArgs>
	{
	  [NotNull] public string Message {get; private set;}
	  public AlertEventSeverity Severity {get; private set;}
	  //constructor
	  public AlertEventArgs([NotNull] string message, AlertEventSeverity severity)
	  {
	    if (message == null) throw new System.ArgumentNullException("message");
	    Message = message;
	    Severity = severity;
	  }
	  
	  public void Deconstruct([NotNull] out string message, out AlertEventSeverity severity)
	  {
	    message = this.Message;
	    severity = this.Severity;
	  }
	  
	  
	  public override bool Equals(object obj)
	  {
	    if (obj == null) return false;
	    if (ReferenceEquals(this, obj)) return true;
	    if (obj.GetType() != GetType()) return false;
	    return Equals((AlertEventArgs) obj);
	  }
	  
	  public bool Equals(AlertEventArgs other)
	  {
	    if (other == null) return false;
	    if (ReferenceEquals(this, other)) return true;
	    return 
	      Message == other.Message && 
	      Severity == other.Severity;
	  }
	  
	  public override int GetHashCode()
	  {
	    unchecked
	    {
	      int hash = 0;
	      hash = hash * 31 + (Message.GetHashCode());
	      hash = hash * 31 + (int) Severity;
	      return hash;
	    }
	  }
	  
	  public void Print(PrettyPrinter printer)
	  {
	    printer.Println("AlertEventArgs (");
	    using (printer.IndentCookie())
	    {
	    printer.Print("message = "); Message.PrintEx(printer); printer.Println();
	    printer.Print("severity = "); Severity.PrintEx(printer); printer.Println();
	    }
	    printer.Print(")");
	  }
	  //statics
	  public static CtxReadDelegate<AlertEventArgs> Read = (ctx, reader) =>
	  {
	    // Same order as the Host reader: string, then int cast to the Client enum.
	    string message = reader.ReadString();
	    AlertEventSeverity severity = (AlertEventSeverity) reader.ReadInt();
	    return new AlertEventArgs(message, severity);
	  };
	  
	  public static CtxWriteDelegate<AlertEventArgs> Write = (ctx, writer, value) =>
	  {
	    // The layout must stay identical to the Host Write for the two types to exchange values.
	    writer.Write(value.Message);
	    writer.Write((int) value.Severity);
	  };
	  
	  public override string ToString()
	  {
	    var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
	    Print(printer);
	    return printer.ToString();
	  }
	}
	#region Enums
	/// <summary>
	/// Same member order as the Host enum, which keeps warning at 0 and error at 1.
	/// </summary>
	public enum AlertEventSeverity
	{
		warning, 
		error
	}
	#endregion
}
