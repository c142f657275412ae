/*
 * Defines RdOperation_Unknown, a concrete RdOperation, with its Rd wire serializers and text
 * output. The public constructor creates fresh status, start-time and end-time properties and an
 * output list, then passes them with the identity fields to the base class through the private
 * constructor. Read rebuilds an instance by reading fields in exactly the order Write emits them,
 * then reattaches the protocol id. Print writes all eight fields, and ToString reuses it on one
 * line.
 */
#pragma warning disable 162

#pragma warning disable 162
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
  #region CU declaration
  
  public sealed class RdOperation_Unknown : RdOperation
  {
    /// <summary>
    /// Takes already-built reactive members, so Read can supply deserialized properties and list
    /// instead of empty ones.
    /// </summary>
    private RdOperation_Unknown(System.Guid id, System.Guid? parentId, string name, RdOperationEnvironment environment, Rd.Impl.RdProperty<RdOperationStatus> status, Rd.Impl.RdProperty<System.DateTime> startTime, Rd.Impl.RdProperty<System.DateTime> endTime, Rd.Impl.RdList<RdOperationOutput> output) : base(id, parentId, name, environment, status, startTime, endTime, output)
    {
    }
    
    /// <summary>
    /// Each property and the list get the serializer pair they need, so their values can be sent
    /// later.
    /// </summary>
    public RdOperation_Unknown(System.Guid id, System.Guid? parentId, string name, RdOperationEnvironment environment) : this(id, parentId, name, environment, new Rd.Impl.RdProperty<RdOperationStatus>(ReadRdOperationStatus, WriteRdOperationStatus), new Rd.Impl.RdProperty<System.DateTime>(Rd.Impl.Serializers.ReadDateTime, Rd.Impl.Serializers.WriteDateTime), new Rd.Impl.RdProperty<System.DateTime>(Rd.Impl.Serializers.ReadDateTime, Rd.Impl.Serializers.WriteDateTime), new Rd.Impl.RdList<RdOperationOutput>(RdOperationOutput.Read, RdOperationOutput.Write, 1))
    {
    }
    
    public override void Print(Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdOperation_Unknown (");
      // Everything printed inside this block is indented, and the closing parenthesis returns to
      // the outer level.
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("parentId = "); ParentId.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("environment = "); Environment.PrintEx(printer); printer.Println();
        printer.Print("status = "); _Status.PrintEx(printer); printer.Println();
        printer.Print("startTime = "); _StartTime.PrintEx(printer); printer.Println();
        printer.Print("endTime = "); _EndTime.PrintEx(printer); printer.Println();
        printer.Print("output = "); _Output.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    #region Serializer
    
    /// <summary>
    /// Reads the Rd protocol id first, then the operation's own Guid, parent, name, environment,
    /// status, times and output, mirroring Write step for step; any change in order must be made in
    /// both delegates.
    /// </summary>
    public static Rd.CtxReadDelegate<RdOperation_Unknown> Read = (ctx, reader) =>
    {
      var id = Rd.RdId.Read(reader);
      var rdid = reader.ReadGuid();
      var parentId = ReadGuidNullable.Invoke(ctx, reader); 
      var name = reader.ReadString();
      var environment = RdOperationEnvironment.Read.Invoke(ctx, reader);
      var status = Rd.Impl.RdProperty<RdOperationStatus>.Read(ctx, reader, ReadRdOperationStatus, WriteRdOperationStatus);
      var startTime = Rd.Impl.RdProperty<System.DateTime>.Read(ctx, reader, Rd.Impl.Serializers.ReadDateTime, Rd.Impl.Serializers.WriteDateTime);
      var endTime = Rd.Impl.RdProperty<System.DateTime>.Read(ctx, reader, Rd.Impl.Serializers.ReadDateTime, Rd.Impl.Serializers.WriteDateTime);
      var output = Rd.Impl.RdList<RdOperationOutput>.Read(ctx, reader, RdOperationOutput.Read, RdOperationOutput.Write);
      // The private constructor is used here so the deserialized properties and list are kept
      // rather than replaced.
      var _result = new RdOperation_Unknown(rdid, parentId, name, environment, status, startTime, endTime, output);
      // Restores the protocol id read at the start, kept apart from the operation's own Guid.
      return _result.WithId(id);
    };
    
    public static Rd.CtxWriteDelegate<RdOperation_Unknown> Write = (ctx, writer, value) =>
    {
      // The protocol id goes first, because Read expects it before the operation's Guid.
      value.RdId.Write(writer);
      writer.Write(value.Id);
      WriteGuidNullable.Invoke(ctx, writer, value.ParentId);
      writer.Write(value.Name);
      RdOperationEnvironment.Write.Invoke(ctx, writer, value.Environment);
      Rd.Impl.RdProperty<RdOperationStatus>.Write(ctx, writer, value._Status);
      Rd.Impl.RdProperty<System.DateTime>.Write(ctx, writer, value._StartTime);
      Rd.Impl.RdProperty<System.DateTime>.Write(ctx, writer, value._EndTime);
      Rd.Impl.RdList<RdOperationOutput>.Write(ctx, writer, value._Output);
    };
    
    /// <summary>
    /// Wraps the plain Guid reader so a missing parent id can be read back as null.
    /// </summary>
    public static Rd.CtxReadDelegate<System.Guid?> ReadGuidNullable = Rd.Impl.SerializersEx.NullableStruct<System.Guid>(Rd.Impl.Serializers.ReadGuid);
    
    public static Rd.CtxWriteDelegate<System.Guid?> WriteGuidNullable = Rd.Impl.SerializersEx.NullableStruct<System.Guid>(Rd.Impl.Serializers.WriteGuid);
    
    /// <summary>
    /// Status values travel as enums through the generic enum serializer.
    /// </summary>
    public static Rd.CtxReadDelegate<RdOperationStatus> ReadRdOperationStatus = (ctx, reader) => { return Rd.Impl.Serializers.ReadEnum<RdOperationStatus>(ctx, reader); };
    
    public static Rd.CtxWriteDelegate<RdOperationStatus> WriteRdOperationStatus = (ctx, writer, value) => { Rd.Impl.Serializers.WriteEnum(ctx, writer, value); };
    #endregion
    
    public override string ToString()
    {
      // The single-line printer makes ToString give the same field layout as Print, without line
      // breaks.
      var printer = new Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
  #endregion
}
#pragma warning restore 162
