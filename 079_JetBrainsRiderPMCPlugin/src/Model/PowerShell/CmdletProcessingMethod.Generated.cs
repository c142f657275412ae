/*
 * Models one cmdlet processing exchange as an rd bindable with two signals: a start signal with no
 * payload, and an end signal carrying a string that may be null. Both constructors lead to the
 * private one, which configures the signals and registers them as bindable children named "start"
 * and "end". Read and Write serialize the entity id followed by the start and end signals, in that
 * order.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;
using Cookie = JetBrains.Rd.Util.PrettyPrinter.PrettyPrinterIndentCookie;
namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed class CmdletProcessingMethod : RdBindableBase
  {
    [NotNull]
    private readonly JetBrains.Rd.Impl.RdSignal<Unit> _Start;
    
    /// <summary>
    /// Start hands out the start signal itself. The end signal is reachable only through End, which
    /// fires it.
    /// </summary>
    [NotNull]
    public ISignal<Unit> Start => _Start;
    
    [NotNull]
    private readonly JetBrains.Rd.Impl.RdSignal<string> _End;
    
    [NotNull]
    public void End(string value) => _End.Fire(value);
    
    /// <summary>
    /// Shared by the public constructor, which passes fresh signals, and by Read, which passes
    /// signals rebuilt from the stream.
    /// </summary>
    private CmdletProcessingMethod([NotNull] JetBrains.Rd.Impl.RdSignal<Unit> start, [NotNull] JetBrains.Rd.Impl.RdSignal<string> end)
    {
      if (start == null) throw new System.ArgumentNullException("start");
      if (end == null) throw new System.ArgumentNullException("end");
      _Start = start;
      _End = end;
      
      _Start.Async = true;
      _End.Async = true;
      
      // Lets the end signal carry null, in line with the nullable string serializers it is built
      // with.
      _End.ValueCanBeNull = true;
      
      // These names identify the children when the entity is bound.
      BindableChildren.Add(new KeyValuePair<string, object>("start", _Start));
      BindableChildren.Add(new KeyValuePair<string, object>("end", _End));
    }
    
    public CmdletProcessingMethod() : this(new JetBrains.Rd.Impl.RdSignal<Unit>(Rd.Impl.Serializers.ReadVoid, Rd.Impl.Serializers.WriteVoid), new JetBrains.Rd.Impl.RdSignal<string>(ReadStringNullable, WriteStringNullable))
    {}
    
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("CmdletProcessingMethod (");
      using (printer.IndentCookie()) 
      {
        printer.Print("start = "); _Start.PrintEx(printer); printer.Println();
        printer.Print("end = "); _End.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public static CtxReadDelegate<CmdletProcessingMethod> Read = (ctx, reader) =>
    {
      // The id, then start, then end must mirror the order used by Write. Changing one side
      // without the other corrupts the stream.
      var id = RdId.Read(reader);
      var _start = JetBrains.Rd.Impl.RdSignal<Unit>.Read(ctx, reader, Rd.Impl.Serializers.ReadVoid, Rd.Impl.Serializers.WriteVoid);
      var _end = JetBrains.Rd.Impl.RdSignal<string>.Read(ctx, reader, ReadStringNullable, WriteStringNullable);
      // WithId gives the new entity the id read from the stream, so both sides refer to the same
      // entity.
      return new CmdletProcessingMethod(_start, _end).WithId(id);
    };
    
    /// <summary>
    /// Wraps the plain string reader so a null payload can be sent on the end signal.
    /// </summary>
    public static CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(Rd.Impl.Serializers.ReadString);
    
    
    public static CtxWriteDelegate<CmdletProcessingMethod> Write = (ctx, writer, value) =>
    {
      value.RdId.Write(writer);
      JetBrains.Rd.Impl.RdSignal<Unit>.Write(ctx, writer, value._Start);
      JetBrains.Rd.Impl.RdSignal<string>.Write(ctx, writer, value._End);
    };
    
    public static CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(Rd.Impl.Serializers.WriteString);
  }
}
