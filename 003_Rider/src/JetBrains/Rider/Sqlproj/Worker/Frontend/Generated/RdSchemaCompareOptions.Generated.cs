/*
 * Groups schema-compare options into two bindable lists, general options and object-type options,
 * held together as one object. The private constructor registers both lists as bindable children,
 * so binding the group binds both lists and, through them, each option they contain. List elements
 * are serialised with RdSchemaCompareOption.Read and Write. On the wire the group is its RdId,
 * then the general list, then the object-types list. Read rebuilds the group from those two lists
 * and restores the RdId with WithId.
 */
#pragma warning disable 108
using System;
using System.Collections.Generic;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Collections.Viewable;
using JetBrains.Serialization;
using JetBrains.Diagnostics;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <remarks>
  /// <p>Part of <see cref="SchemaCompareModel"/></p>
  /// </remarks>
  public sealed class RdSchemaCompareOptions : RdBindableBase
  {
    /// <summary>
    /// The concrete RdList is kept for Write and binding; outside code sees it through
    /// IViewableList.
    /// </summary>
    private readonly RdList<RdSchemaCompareOption> _GeneralOptions;
    public IViewableList<RdSchemaCompareOption> GeneralOptions => _GeneralOptions;
    
    /// <summary>
    /// Has the same element type and serializers as the general list, but is a separate list with
    /// its own child key.
    /// </summary>
    private readonly RdList<RdSchemaCompareOption> _ObjectTypesOptions;
    public IViewableList<RdSchemaCompareOption> ObjectTypesOptions => _ObjectTypesOptions;
    
    //constructor
    private RdSchemaCompareOptions(RdList<RdSchemaCompareOption> generalOptions, RdList<RdSchemaCompareOption> objectTypesOptions)
    {
      // Both lists are required; neither may be null.
      if (generalOptions == null) throw new ArgumentNullException("generalOptions");
      if (objectTypesOptions == null) throw new ArgumentNullException("objectTypesOptions");
      _GeneralOptions = generalOptions;
      _ObjectTypesOptions = objectTypesOptions;
      // The child keys name the lists within the bindable tree, so each list needs its own key.
      BindableChildren.Add(new KeyValuePair<string, object>("generalOptions", _GeneralOptions));
      BindableChildren.Add(new KeyValuePair<string, object>("objectTypesOptions", _ObjectTypesOptions));
    }  
    //primary constructor
    public RdSchemaCompareOptions() : this(
      new RdList<RdSchemaCompareOption>(RdSchemaCompareOption.Read, RdSchemaCompareOption.Write, 1)
      , new RdList<RdSchemaCompareOption>(RdSchemaCompareOption.Read, RdSchemaCompareOption.Write, 1)
    ) {}
    
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareOptions (");
      using (printer.IndentCookie()) {
      printer.Print("generalOptions = "); _GeneralOptions.PrintEx(printer); printer.Println();
      printer.Print("objectTypesOptions = "); _ObjectTypesOptions.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    //ToString  
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    //static type info
    public static CtxReadDelegate<RdSchemaCompareOptions> Read = (ctx, reader) => 
    {
      var id = JetBrains.Rd.RdId.Read(reader);
      // The general list is read before the object-types list, which matches the order used by
      // Write.
      var generalOptions = RdList<RdSchemaCompareOption>.Read(ctx, reader, RdSchemaCompareOption.Read, RdSchemaCompareOption.Write);
      var objectTypesOptions = RdList<RdSchemaCompareOption>.Read(ctx, reader, RdSchemaCompareOption.Read, RdSchemaCompareOption.Write);
      var res = new RdSchemaCompareOptions(generalOptions,objectTypesOptions);
      // The RdId read first is reattached, so the rebuilt group keeps the sender's identity.
      return res.WithId(id);
    };
    
    
    public static CtxWriteDelegate<RdSchemaCompareOptions> Write = (ctx, writer, value) =>
    {
      value.RdId.Write(writer);
      
      // The two lists must be written in the order Read expects them, general first.
      RdList<RdSchemaCompareOption>.Write(ctx, writer, value._GeneralOptions);
      RdList<RdSchemaCompareOption>.Write(ctx, writer, value._ObjectTypesOptions);
      
    };
  }
}
