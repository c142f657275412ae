/*
 * Defines a bindable session object that carries a project id and two remote call endpoints. One
 * call takes a reference-source enum and returns a list of potential database references. The
 * other takes an add request and returns Unit. The public constructor builds both calls from the
 * static serializers, and the private constructor checks them and registers them as named
 * children. Read and Write move the fields in the same fixed order, so the two must be changed
 * together.
 */
#pragma warning disable 1591 // Disable missing comment warnings
namespace JetBrains.Rider.Model
{
  public sealed class RdAddDatabaseReferenceSession : JetBrains.Rd.Base.RdBindableBase
  {
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Tasks.RdCall<RdDatabaseReferenceSource, System.Collections.Generic.List<RdPotentialDatabaseReference>> _GetReferences;
    
    [JetBrains.Annotations.NotNull]
    private readonly JetBrains.Rd.Tasks.RdCall<RdAddDatabaseReference, JetBrains.Core.Unit> _Add;
    
    /// <summary>
    /// Assigned only by the constructor, so it stays fixed for the life of the object.
    /// </summary>
    public int ProjectId {get; private set;}
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdEndpoint<RdDatabaseReferenceSource, System.Collections.Generic.List<RdPotentialDatabaseReference>> GetReferences {get {return _GetReferences;}}
    [JetBrains.Annotations.NotNull]
    public JetBrains.Rd.Tasks.IRdEndpoint<RdAddDatabaseReference, JetBrains.Core.Unit> Add {get {return _Add;}}
    
    // constructor
    private RdAddDatabaseReferenceSession(int projectId, [JetBrains.Annotations.NotNull] JetBrains.Rd.Tasks.RdCall<RdDatabaseReferenceSource, System.Collections.Generic.List<RdPotentialDatabaseReference>> getReferences, [JetBrains.Annotations.NotNull] JetBrains.Rd.Tasks.RdCall<RdAddDatabaseReference, JetBrains.Core.Unit> add)
    {
      // Both calls are registered as children and written by Write, so a null here would fail
      // later and further from the cause.
      if (getReferences == null) throw new System.ArgumentNullException("getReferences");
      if (add == null) throw new System.ArgumentNullException("add");
      ProjectId = projectId;
      _GetReferences = getReferences;
      _Add = add;
      // The string keys name the children for binding and printing, so renaming one changes how it
      // is identified.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("getReferences", _GetReferences));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("add", _Add));
    }
    
    /// <summary>
    /// Builds fresh calls from the static serializer delegates. The argument side of the first call
    /// uses the enum serializer, and the result side uses the list serializer. The second call's
    /// result has no payload, so ReadVoid and WriteVoid are used for it.
    /// </summary>
    public RdAddDatabaseReferenceSession(
      int projectId
    ) : this(
      projectId,
      new JetBrains.Rd.Tasks.RdCall<RdDatabaseReferenceSource, System.Collections.Generic.List<RdPotentialDatabaseReference>>(ReadRdDatabaseReferenceSource, WriteRdDatabaseReferenceSource, ReadRdPotentialDatabaseReferenceList, WriteRdPotentialDatabaseReferenceList),
      new JetBrains.Rd.Tasks.RdCall<RdAddDatabaseReference, JetBrains.Core.Unit>(RdAddDatabaseReference.Read, RdAddDatabaseReference.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid)
    )
    {}
    
    //statics
    public static JetBrains.Rd.CtxReadDelegate<RdAddDatabaseReferenceSession> Read = (ctx, reader) =>
    {
      // The fields are read in the order id, projectId, getReferences, add, matching Write
      // exactly. Reordering either side would misread the stream.
      var id = JetBrains.Rd.RdId.Read(reader);
      var projectId = reader.ReadInt();
      var getReferences = JetBrains.Rd.Tasks.RdCall<RdDatabaseReferenceSource, System.Collections.Generic.List<RdPotentialDatabaseReference>>.Read(ctx, reader, ReadRdDatabaseReferenceSource, WriteRdDatabaseReferenceSource, ReadRdPotentialDatabaseReferenceList, WriteRdPotentialDatabaseReferenceList);
      var add = JetBrains.Rd.Tasks.RdCall<RdAddDatabaseReference, JetBrains.Core.Unit>.Read(ctx, reader, RdAddDatabaseReference.Read, RdAddDatabaseReference.Write, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid);
      // Uses the private constructor so the deserialized calls are kept rather than recreated.
      // WithId then restores the identity that was read first.
      var _result = new RdAddDatabaseReferenceSession(projectId, getReferences, add);
      return _result.WithId(id);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdAddDatabaseReferenceSession> Write = (ctx, writer, value) =>
    {
      // The identity goes first so that Read can recover it before the fields.
      value.RdId.Write(writer);
      writer.Write(value.ProjectId);
      JetBrains.Rd.Tasks.RdCall<RdDatabaseReferenceSource, System.Collections.Generic.List<RdPotentialDatabaseReference>>.Write(ctx, writer, value._GetReferences);
      JetBrains.Rd.Tasks.RdCall<RdAddDatabaseReference, JetBrains.Core.Unit>.Write(ctx, writer, value._Add);
    };
    
    //custom serializers
    public static JetBrains.Rd.CtxReadDelegate<RdDatabaseReferenceSource> ReadRdDatabaseReferenceSource = JetBrains.Rd.Impl.Serializers.ReadEnum<RdDatabaseReferenceSource>;
    public static JetBrains.Rd.CtxWriteDelegate<RdDatabaseReferenceSource> WriteRdDatabaseReferenceSource = JetBrains.Rd.Impl.Serializers.WriteEnum<RdDatabaseReferenceSource>;
    
    /// <summary>
    /// Wraps the per-element serializer of RdPotentialDatabaseReference into one that handles a
    /// whole list.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<RdPotentialDatabaseReference>> ReadRdPotentialDatabaseReferenceList = JetBrains.Rd.Impl.SerializersEx.List(RdPotentialDatabaseReference.Read);
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<RdPotentialDatabaseReference>> WriteRdPotentialDatabaseReferenceList = JetBrains.Rd.Impl.SerializersEx.List(RdPotentialDatabaseReference.Write);
    
    //pretty print
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdAddDatabaseReferenceSession (");
      // Disposing the cookie at the end of the using block undoes the indent, so the closing
      // parenthesis lines up with the header.
      using (printer.IndentCookie())
      {
        printer.Print("projectId = "); ProjectId.PrintEx(printer); printer.Println();
        printer.Print("getReferences = "); _GetReferences.PrintEx(printer); printer.Println();
        printer.Print("add = "); _Add.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    //toString
    public override string ToString()
    {
      // Sends Print's output through a single-line printer and returns the collected text.
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
  }
}
#pragma warning restore 1591
