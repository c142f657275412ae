/*
 * Holds a pair of nullable RdSelectableItem values, a current one and a last one, as a bindable Rd
 * model node whose two reactive properties can be observed and sent over the protocol. The public
 * constructor creates both properties empty. The private constructor, which Read also uses, adopts
 * existing properties, applies the same flags to each and registers them as named bindable
 * children. Read and Write carry the node's RdId first, then the current-item property, then the
 * last-item property, so both sides depend on that order. Print renders a small indented tree, and
 * ToString reuses it on one line.
 */
#pragma warning disable 1591

namespace JetBrains.Rider.PMC.PowerShell.Model
{
  public sealed class RdSelectedItemPair : JetBrains.Rd.Base.RdBindableBase
  {
    /// <summary>
    /// Backing property for the current item. It is exposed only as IViewableProperty, so callers
    /// can observe and set its value but cannot swap in a different property object.
    /// </summary>
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdProperty<RdSelectableItem> _CurrentItem;

    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Impl.RdProperty<RdSelectableItem> _LastItem;

    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.IViewableProperty<RdSelectableItem> CurrentItem => _CurrentItem;
    
    [JetBrains.Annotations.NotNull]
    public JetBrains.Collections.Viewable.IViewableProperty<RdSelectableItem> LastItem => _LastItem;
    
    //constructor
    private RdSelectedItemPair([JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdProperty<RdSelectableItem> currentItem, [JetBrains.Annotations.NotNull]JetBrains.Rd.Impl.RdProperty<RdSelectableItem> lastItem)
    {
      // Both properties are configured and registered as children below, so each must be non-null
      // before anything else happens.
      if (currentItem == null) throw new System.ArgumentNullException("currentItem");
      if (lastItem == null) throw new System.ArgumentNullException("lastItem");
      _CurrentItem = currentItem;
      _LastItem = lastItem;
      
      // Both properties get identical settings. ValueCanBeNull agrees with the nullable item
      // serializers they are built with, so either item may be cleared to null.
      _CurrentItem.OptimizeNested = true;
      _LastItem.OptimizeNested = true;
      
      _CurrentItem.Async = true;
      _LastItem.Async = true;
      _CurrentItem.ValueCanBeNull = true;
      _LastItem.ValueCanBeNull = true;
      
      // Registering the properties as children lets them take part in this node's binding. The
      // string keys are the same names that Print shows.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string,object>("currentItem", _CurrentItem));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string,object>("lastItem", _LastItem));
    }
    //secondary constructor
    public RdSelectedItemPair() : this(
      new JetBrains.Rd.Impl.RdProperty<RdSelectableItem>(ReadRdSelectableItemNullable, WriteRdSelectableItemNullable),
      new JetBrains.Rd.Impl.RdProperty<RdSelectableItem>(ReadRdSelectableItemNullable, WriteRdSelectableItemNullable)
    )
    {
    }
    
    //reader
    public static JetBrains.Rd.CtxReadDelegate<RdSelectedItemPair> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) =>
    {
      // The id is read first because Write emits it first. WithId attaches it to the rebuilt node
      // so the node carries the sender's id.
      var id = JetBrains.Rd.RdId.Read(reader);
      var currentItem = JetBrains.Rd.Impl.RdProperty<RdSelectableItem>.Read(ctx, reader, ReadRdSelectableItemNullable, WriteRdSelectableItemNullable);
      var lastItem = JetBrains.Rd.Impl.RdProperty<RdSelectableItem>.Read(ctx, reader, ReadRdSelectableItemNullable, WriteRdSelectableItemNullable);
      return JetBrains.Rd.Base.RdReactiveEx.WithId(new RdSelectedItemPair(currentItem, lastItem), id);
    };
    /// <summary>
    /// Wraps RdSelectableItem.Read so that a null marker on the wire yields null. It must stay
    /// paired with WriteRdSelectableItemNullable, since the two define the same nullable encoding.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSelectableItem> ReadRdSelectableItemNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(RdSelectableItem.Read);
    
    //writer
    public static JetBrains.Rd.CtxWriteDelegate<RdSelectedItemPair> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdSelectedItemPair value) =>
    {
      // The order is id, then current item, then last item, and it must match Read exactly or the
      // fields would be decoded into the wrong properties.
      value.RdId.Write(writer);
      JetBrains.Rd.Impl.RdProperty<RdSelectableItem>.Write(ctx, writer, value._CurrentItem);
      JetBrains.Rd.Impl.RdProperty<RdSelectableItem>.Write(ctx, writer, value._LastItem);
    };
    public static JetBrains.Rd.CtxWriteDelegate<RdSelectableItem> WriteRdSelectableItemNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass(RdSelectableItem.Write);
    
    //IPrintable
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdSelectedItemPair (");
      // The cookie indents the field lines and ends the indent when the using block disposes it,
      // before the closing parenthesis.
      using (printer.IndentCookie())
      {
        printer.Print("currentItem = "); _CurrentItem.PrintEx(printer); printer.Println();
        printer.Print("lastItem = "); _LastItem.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    
    //toString
    public override string ToString()
    {
      // SingleLinePrettyPrinter keeps Print's structure but puts the output on one line, which
      // suits logs and debugger views.
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
 
#pragma warning restore
