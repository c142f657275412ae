/*
 * Declares a reactive model of six signals for a schema-compare tree, with node ids passed as
 * Int32 values and add and inclusion changes passed as command objects. Five signals are fired
 * through methods, while Expand is exposed only as a source to subscribe to. Both constructors
 * register every signal in BindableChildren under a fixed string key, so the signals are tied to
 * the model when it is bound. Read and Write move the model's id and then the six signals in one
 * fixed order, and that order must stay identical on both sides. Print and ToString render the
 * model together with its signals.
 */
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // Unreachable code

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// Properties:
  /// <list type="bullet">
  /// <item><term>clear</term><description>signal</description></item>
  /// <item><term>expand</term><description>signal</description></item>
  /// <item><term>expanded</term><description>signal</description></item>
  /// <item><term>add</term><description>signal</description></item>
  /// <item><term>remove</term><description>signal</description></item>
  /// <item><term>setInclusion</term><description>signal</description></item>
  /// </list>
  /// </summary>
  public sealed class RdSchemaCompareTreeModel : RdBindableBase
  {
    /// <summary>
    /// Carries Unit, so firing it sends no payload; Clear uses the ReactiveEx.Fire extension, which
    /// supplies the Unit value itself.
    /// </summary>
    private readonly JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit/*void*/> _Clear;
    public void Clear()
    {
      JetBrains.Collections.Viewable.ReactiveEx.Fire(_Clear);
    }
    
    private readonly JetBrains.Rd.Impl.RdSignal<Int32> _Expand;
    
    /// <summary>
    /// Only the ISource side of the signal is handed out, so callers can subscribe to incoming
    /// Int32 values here but have no fire method on this property, unlike the other five signals.
    /// </summary>
    public ISource<Int32> Expand { get
    {
      return _Expand;
    } }
    
    private readonly JetBrains.Rd.Impl.RdSignal<Int32> _Expanded;
    
    /// <summary>
    /// Fires the given Int32 on _Expanded; the secondary constructor gives this signal
    /// Serializers.ReadInt and WriteInt to carry it.
    /// </summary>
    public void Expanded(Int32 value)
    {
      _Expanded.Fire(value);
    }
    
    private readonly JetBrains.Rd.Impl.RdSignal<RdSchemaCompareAddNodeCommand> _Add;
    
    /// <summary>
    /// The command is serialized with RdSchemaCompareAddNodeCommand.Write, the writer paired with
    /// this signal in both the secondary constructor and Read.
    /// </summary>
    public void Add(RdSchemaCompareAddNodeCommand value)
    {
      _Add.Fire(value);
    }
    
    private readonly JetBrains.Rd.Impl.RdSignal<Int32> _Remove;
    
    /// <summary>
    /// Fires an Int32 node value on _Remove, which uses the same integer serializers as Expand and
    /// Expanded.
    /// </summary>
    public void Remove(Int32 value)
    {
      _Remove.Fire(value);
    }
    
    private readonly JetBrains.Rd.Impl.RdSignal<RdSchemaCompareChangeInclusionCommand> _SetInclusion;
    
    public void SetInclusion(RdSchemaCompareChangeInclusionCommand value)
    {
      _SetInclusion.Fire(value);
    }
    
    //constructor
    private RdSchemaCompareTreeModel(JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit/*void*/> clear, JetBrains.Rd.Impl.RdSignal<Int32> expand, JetBrains.Rd.Impl.RdSignal<Int32> expanded, JetBrains.Rd.Impl.RdSignal<RdSchemaCompareAddNodeCommand> add, JetBrains.Rd.Impl.RdSignal<Int32> remove, JetBrains.Rd.Impl.RdSignal<RdSchemaCompareChangeInclusionCommand> setInclusion)
    {
      // Each signal is checked before any field is assigned, so a null argument stops construction
      // before any child is registered.
      if (clear == null) throw new System.ArgumentNullException("clear");
      if (expand == null) throw new System.ArgumentNullException("expand");
      if (expanded == null) throw new System.ArgumentNullException("expanded");
      if (add == null) throw new System.ArgumentNullException("add");
      if (remove == null) throw new System.ArgumentNullException("remove");
      if (setInclusion == null) throw new System.ArgumentNullException("setInclusion");
      
      _Clear = clear;
      _Expand = expand;
      _Expanded = expanded;
      _Add = add;
      _Remove = remove;
      _SetInclusion = setInclusion;
      
      // The keys match the signal names used in the summary and in Print; BindableChildren is
      // where the base class finds these signals when binding the model.
      BindableChildren.Add(new KeyValuePair<string, object>("clear", _Clear));
      BindableChildren.Add(new KeyValuePair<string, object>("expand", _Expand));
      BindableChildren.Add(new KeyValuePair<string, object>("expanded", _Expanded));
      BindableChildren.Add(new KeyValuePair<string, object>("add", _Add));
      BindableChildren.Add(new KeyValuePair<string, object>("remove", _Remove));
      BindableChildren.Add(new KeyValuePair<string, object>("setInclusion", _SetInclusion));
    }
    //secondary constructor
    public RdSchemaCompareTreeModel() : this(
      new JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit/*void*/>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid),
      new JetBrains.Rd.Impl.RdSignal<Int32>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
      new JetBrains.Rd.Impl.RdSignal<Int32>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
      new JetBrains.Rd.Impl.RdSignal<RdSchemaCompareAddNodeCommand>(RdSchemaCompareAddNodeCommand.Read, RdSchemaCompareAddNodeCommand.Write),
      new JetBrains.Rd.Impl.RdSignal<Int32>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt),
      new JetBrains.Rd.Impl.RdSignal<RdSchemaCompareChangeInclusionCommand>(RdSchemaCompareChangeInclusionCommand.Read, RdSchemaCompareChangeInclusionCommand.Write)
    )
    {}
    
    //reader
    public static JetBrains.Rd.CtxReadDelegate<RdSchemaCompareTreeModel> Read = (ctx, reader) =>
    {
      // The model id is read first, then each signal with its own serializer pair, in exactly the
      // order Write emits them; reordering one side only would hand a signal's bytes to the wrong
      // reader.
      var _id = RdId.Read(reader);
      var clear = JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit/*void*/>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
      var expand = JetBrains.Rd.Impl.RdSignal<Int32>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
      var expanded = JetBrains.Rd.Impl.RdSignal<Int32>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
      var add = JetBrains.Rd.Impl.RdSignal<RdSchemaCompareAddNodeCommand>.Read(ctx, reader, RdSchemaCompareAddNodeCommand.Read, RdSchemaCompareAddNodeCommand.Write);
      var remove = JetBrains.Rd.Impl.RdSignal<Int32>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
      var setInclusion = JetBrains.Rd.Impl.RdSignal<RdSchemaCompareChangeInclusionCommand>.Read(ctx, reader, RdSchemaCompareChangeInclusionCommand.Read, RdSchemaCompareChangeInclusionCommand.Write);
      // The private constructor validates and registers the deserialized signals, and WithId then
      // attaches the id read at the start of the stream.
      return new RdSchemaCompareTreeModel(clear, expand, expanded, add, remove, setInclusion).WithId(_id);
    };
    
    //writer
    public static JetBrains.Rd.CtxWriteDelegate<RdSchemaCompareTreeModel> Write = (ctx, writer, value) =>
    {
      // Mirrors Read: id first, then clear, expand, expanded, add, remove, setInclusion.
      value.RdId.Write(writer);
      JetBrains.Rd.Impl.RdSignal<JetBrains.Core.Unit/*void*/>.Write(ctx, writer, value._Clear);
      JetBrains.Rd.Impl.RdSignal<Int32>.Write(ctx, writer, value._Expand);
      JetBrains.Rd.Impl.RdSignal<Int32>.Write(ctx, writer, value._Expanded);
      JetBrains.Rd.Impl.RdSignal<RdSchemaCompareAddNodeCommand>.Write(ctx, writer, value._Add);
      JetBrains.Rd.Impl.RdSignal<Int32>.Write(ctx, writer, value._Remove);
      JetBrains.Rd.Impl.RdSignal<RdSchemaCompareChangeInclusionCommand>.Write(ctx, writer, value._SetInclusion);
    };
    
    
    /// <summary>
    /// Prints the class name, each signal on its own labelled line, then a closing parenthesis.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareTreeModel (");
      // Lines printed inside this block are indented until the cookie is disposed at the block's
      // end.
      using (printer.IndentCookie())
      {
        printer.Print("clear = "); _Clear.PrintEx(printer); printer.Println();
        printer.Print("expand = "); _Expand.PrintEx(printer); printer.Println();
        printer.Print("expanded = "); _Expanded.PrintEx(printer); printer.Println();
        printer.Print("add = "); _Add.PrintEx(printer); printer.Println();
        printer.Print("remove = "); _Remove.PrintEx(printer); printer.Println();
        printer.Print("setInclusion = "); _SetInclusion.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      // Reuses Print with a SingleLinePrettyPrinter, so the same labelled output comes back as a
      // single string.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
