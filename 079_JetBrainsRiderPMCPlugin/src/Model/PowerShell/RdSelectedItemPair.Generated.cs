/*
 * Holds a pair of nullable selectable-item values, a current one and a last one, as a bindable Rd
 * node whose two properties are kept in step across the protocol connection. The public
 * constructor builds two fresh properties with null-aware item serializers. The private
 * constructor validates them, sets their flags and registers them as named bindable children. Read
 * and Write move the node's RdId, then the current property, then the last property, so the two
 * delegates must keep that order in step. Print and ToString render both values for diagnostics.
 */
#pragma warning disable 108
#pragma warning disable 162
#pragma warning disable 109
#pragma warning disable 1591
#nullable disable

using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Reflection;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;
using JetBrains.Core;

namespace JetBrains.Rider.PMC.Plugin.Model.PowerShell
{
  public sealed class RdSelectedItemPair : RdBindableBase
  {
    /// <summary>
    /// Backing property for the current item, handed out through CurrentItem as the interface type
    /// so the node keeps the concrete RdProperty to itself.
    /// </summary>
    [NotNull]
    private readonly RdProperty<RdSelectableItem> _CurrentItem;
    [NotNull]
    private readonly RdProperty<RdSelectableItem> _LastItem;
    [NotNull]
    public IViewableProperty<RdSelectableItem> CurrentItem => _CurrentItem;

    [NotNull]
    public IViewableProperty<RdSelectableItem> LastItem => _LastItem;

    //constructor
    private RdSelectedItemPair([NotNull] RdProperty<RdSelectableItem> currentItem, [NotNull] RdProperty<RdSelectableItem> lastItem)
    {
      // Both properties are required, because the flag settings and child registration below
      // dereference them.
      if (currentItem == null) throw new ArgumentNullException("currentItem");
      if (lastItem == null) throw new ArgumentNullException("lastItem");
      
      _CurrentItem = currentItem;
      _LastItem = lastItem;
      _CurrentItem.OptimizeNested = true;
      _LastItem.OptimizeNested = true;
      _CurrentItem.Async = true;
      _LastItem.Async = true;
      // ValueCanBeNull lets either property hold null, which matches the nullable serializers the
      // properties are built with.
      _CurrentItem.ValueCanBeNull = true;
      _LastItem.ValueCanBeNull = true;
      // The string keys name the children within this node; Read and Write ignore them and rely on
      // position instead.
      BindableChildren.Add(new KeyValuePair<string, object>("currentItem", _CurrentItem));
      BindableChildren.Add(new KeyValuePair<string, object>("lastItem", _LastItem));
    }
    
    public RdSelectedItemPair() : this(
      new RdProperty<RdSelectableItem>(ReadRdSelectableItemNullable, WriteRdSelectableItemNullable),
      new RdProperty<RdSelectableItem>(ReadRdSelectableItemNullable, WriteRdSelectableItemNullable)
      )
    {
    }
    
    /// <summary>
    /// Wraps RdSelectableItem's own Read and Write so that a null item can be sent; both properties
    /// and Read share these two delegates.
    /// </summary>
    public static CtxReadDelegate<RdSelectableItem> ReadRdSelectableItemNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<RdSelectableItem>(JetBrains.Rider.PMC.Plugin.Model.PowerShell.RdSelectableItem.Read);
    public static CtxWriteDelegate<RdSelectableItem> WriteRdSelectableItemNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<RdSelectableItem>(JetBrains.Rider.PMC.Plugin.Model.PowerShell.RdSelectableItem.Write);
    
    public static CtxReadDelegate<RdSelectedItemPair> Read = (ctx, reader) =>
    {
      // The identity is read first and reapplied with WithId after construction, so the rebuilt
      // node carries the same RdId the writer sent.
      var rdid = RdId.Read(reader);
      var currentItem = RdProperty<RdSelectableItem>.Read(ctx, reader, ReadRdSelectableItemNullable, WriteRdSelectableItemNullable);
      var lastItem = RdProperty<RdSelectableItem>.Read(ctx, reader, ReadRdSelectableItemNullable, WriteRdSelectableItemNullable);
      var res =new RdSelectedItemPair(currentItem, lastItem);
      res.WithId(rdid);
      return res;
    };
    
    public static CtxWriteDelegate<RdSelectedItemPair> Write = (ctx, writer, value) =>
    {
      value.RdId.Write(writer);
      RdProperty<RdSelectableItem>.Write(ctx, writer, value._CurrentItem);
      RdProperty<RdSelectableItem>.Write(ctx, writer, value._LastItem);
    };
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    /// <summary>
    /// Each property is printed with PrintEx on its own indented line; ToString feeds the same
    /// output to a single-line printer.
    /// </summary>
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdSelectedItemPair (");
      using (printer.IndentCookie())
      {
        printer.Print("currentItem = "); CurrentItem.PrintEx(printer); printer.Println();
        printer.Print("lastItem = "); LastItem.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
  }
}
