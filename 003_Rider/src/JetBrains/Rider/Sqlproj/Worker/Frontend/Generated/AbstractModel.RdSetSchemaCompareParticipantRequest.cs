/*
 * Abstract base for schema-compare participant requests. It holds the non-null Name shared by
 * every subtype and routes serialization through Rd's polymorphic reader and writer.
 */
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  public abstract class RdSetSchemaCompareParticipantRequest
  {
    public string Name {get; private set;}
    protected RdSetSchemaCompareParticipantRequest(string name)
    {
      if (name == null) throw new System.ArgumentNullException("name");
      
      Name = name;
    }
    
    /// <summary>
    /// The Unknown subtype's reader is handed to ReadAbstract, so a request can be built from Name
    /// alone.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdSetSchemaCompareParticipantRequest> Read = JetBrains.Rd.Impl.Polymorphic<RdSetSchemaCompareParticipantRequest>.ReadAbstract(RdSetSchemaCompareParticipantRequest_Unknown.Read);
    
    public static JetBrains.Rd.CtxWriteDelegate<RdSetSchemaCompareParticipantRequest> Write = (ctx, writer, value) =>
    {
      JetBrains.Rd.Impl.Polymorphic<RdSetSchemaCompareParticipantRequest>.Write(ctx, writer, value);
    };
  }
}
