/*
 * Models one schema-compare option as a bindable object with a fixed string Id, a Name, an
 * optional Description and a bool property that holds the option's value. The private constructor
 * registers that bool property as the bindable child "value", so binding the option also binds it.
 * The public constructor creates a fresh bool property for new options. Read and Write agree on
 * one wire order: the RdId, then Id, Name, nullable Description and the property. Read ends by
 * restoring the RdId with WithId.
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
  /// <p>Part of <see cref="RdSchemaCompareOptions"/></p>
  /// </remarks>
  public sealed class RdSchemaCompareOption : RdBindableBase
  {
    /// <summary>
    /// The option's own identifier, sent as a plain string; it is separate from the RdId that Read
    /// and Write carry for binding.
    /// </summary>
    public string Id { get; private set; }
    public string Name { get; private set; }
    /// <summary>
    /// May be null; it is serialised through ReadStringNullable and WriteStringNullable so that
    /// null survives a round trip.
    /// </summary>
    public string? Description { get; private set; }
    
    /// <summary>
    /// The concrete RdProperty is kept privately so Write and binding can reach it, while callers
    /// see only the IViewableProperty interface.
    /// </summary>
    private readonly RdProperty<bool> _Value;
    public IViewableProperty<bool> Value => _Value;
    
    //constructor
    private RdSchemaCompareOption(string id, string name, string? description, RdProperty<bool> value)
    {
      // Only description may be null; id, name and the property fail fast here.
      if (id == null) throw new ArgumentNullException("id");
      if (name == null) throw new ArgumentNullException("name");
      if (value == null) throw new ArgumentNullException("value");
      Id = id;
      Name = name;
      Description = description;
      _Value = value;
      _Value.OptimizeNested = true;
      // Registered under the key "value" so that binding this option binds the property with it.
      BindableChildren.Add(new KeyValuePair<string, object>("value", _Value));
    }  
    //primary constructor
    public RdSchemaCompareOption(
      string id
      , string name
      , string? description = default
    ) : this(
      id
      , name
      , description
      , new RdProperty<bool>(Serializers.ReadBool, Serializers.WriteBool)
    ) {}
    
    public override void Print(PrettyPrinter printer)
    {
      printer.Println("RdSchemaCompareOption (");
      using (printer.IndentCookie()) {
      printer.Print("id = "); Id.PrintEx(printer); printer.Println();
      printer.Print("name = "); Name.PrintEx(printer); printer.Println();
      printer.Print("description = "); Description.PrintEx(printer); printer.Println();
      printer.Print("value = "); _Value.PrintEx(printer); printer.Println();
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
    public static CtxReadDelegate<RdSchemaCompareOption> Read = (ctx, reader) => 
    {
      // The RdId comes first on the wire, before the data fields; id_ holds the option's string
      // Id, not the RdId.
      var id = JetBrains.Rd.RdId.Read(reader);
      var id_ = reader.ReadString();
      var name = reader.ReadString();
      var description = ReadStringNullable(ctx, reader);
      var value = RdProperty<bool>.Read(ctx, reader, Serializers.ReadBool, Serializers.WriteBool);
      var res = new RdSchemaCompareOption(id_,name,description,value);
      // WithId gives the rebuilt option the RdId read at the start, so both sides refer to it by
      // the same identity.
      return res.WithId(id);
    };
    
    public static CtxReadDelegate<string?> ReadStringNullable = SerializersEx.NullableClass<string>(Serializers.ReadString);
    
    public static CtxWriteDelegate<RdSchemaCompareOption> Write = (ctx, writer, value) =>
    {
      // The order must mirror Read exactly: RdId, Id, Name, Description, then the property.
      value.RdId.Write(writer);
      
      writer.Write(value.Id);
      writer.Write(value.Name);
      WriteStringNullable(ctx, writer, value.Description);
      RdProperty<bool>.Write(ctx, writer, value._Value);
      
    };
    public static CtxWriteDelegate<string?> WriteStringNullable = SerializersEx.NullableClass<string>(Serializers.WriteString);
  }
}
