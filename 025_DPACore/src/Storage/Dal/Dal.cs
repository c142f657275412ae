/*
 * Defines two immutable value types for storage: a document identified by a URL id, a checksum
 * algorithm GUID and an optional checksum, and a stack trace held as an array of frame ids. Each
 * pairs field-wise equality with a hash over the same fields, so instances can serve as keys. Each
 * also carries a marshaller that writes its fields through an UnsafeWriter and reads them back in
 * the same order.
 */
using System.Runtime.InteropServices;
using DPA.Core.Model.Id;
using DPA.Core.Storage.Impl.Util;
using DPA.Core.Util;
using JetBrains.Annotations;
using JetBrains.Serialization;
using JetBrains.Util;
using JetBrains.Util.PersistentMap;

namespace DPA.Core.Storage.Dal
{
  public readonly struct Document
  {
    public readonly StringId Url;
    public readonly System.Guid ChecksumAlgorithmId;
    [CanBeNull] public readonly byte[] Checksum;

    public Document(StringId url, System.Guid checksumAlgorithmId, [CanBeNull] byte[] checksum)
    {
      ChecksumAlgorithmId = checksumAlgorithmId;
      Checksum = checksum;
      Url = url;
    }
    
    /// <summary>
    /// Hashes exactly the fields Equals compares, so equal documents hash alike; a field added to
    /// one must be added to the other.
    /// </summary>
    public override int GetHashCode()
    {
      return HashEx.AddHash(
        HashEx.AddHash(
          Url.GetHashCode(), ChecksumAlgorithmId.GetHashCode()),
        HashCodeEx.GetHashCode(Checksum));
    }

    public bool Equals(Document other)
    {
      // The id and GUID checks run first; the checksum arrays are compared only when both match.
      if (Url.Equals(other.Url)
        && ChecksumAlgorithmId.Equals(other.ChecksumAlgorithmId))
        return ArrayUtil.Equals(Checksum, other.Checksum);

      return false;
    }

    public override bool Equals(object obj)
    {
      if (obj is Document f) return Equals(f);
      return false;
    }
    
    public class DocumentUnsafeMarshaller : IUnsafeMarshaller<Document>
    {
      public void Marshal(UnsafeWriter writer, Document value)
      {
        // This field order is the stored format: Unmarshal reads URL, GUID, then checksum in the
        // same sequence, so reordering must change both methods together.
        StringId.UnsafeMarshaller.Marshal(writer, value.Url);
        writer.Write(value.ChecksumAlgorithmId);
        UnsafeMarshallers.ByteArrayMarshaller.Marshal(writer, value.Checksum);
      }

      public Document Unmarshal(UnsafeReader reader)
      {
        var url = StringId.UnsafeMarshaller.Unmarshal(reader);
        var checksumAlgorithmId = reader.ReadGuid();
        var checksum = UnsafeMarshallers.ByteArrayMarshaller.Unmarshal(reader);
        return new Document(url, checksumAlgorithmId, checksum);
      }
    }

    /// <summary>
    /// One shared instance, since the marshaller keeps no state.
    /// </summary>
    public static readonly DocumentUnsafeMarshaller UnsafeMarshaller = new DocumentUnsafeMarshaller();
  }
  
  public readonly struct StackTrace
  {
    public readonly StackFrameId[] StackFrames;

    /// <summary>
    /// Null is rejected here, which also covers arrays produced by Unmarshal.
    /// </summary>
    public StackTrace([NotNull] StackFrameId[] stackFrames)
    {
      StackFrames = stackFrames ?? throw new System.ArgumentNullException(nameof(stackFrames));
    }

    public override int GetHashCode() => HashCodeEx.GetHashCode(StackFrames);

    public bool Equals(StackTrace other) => ArrayUtil.Equals(StackFrames, other.StackFrames);

    public override bool Equals(object obj)
    {
      if (obj is StackTrace f) return Equals(f);
      return false;
    }
    
    public class StackTraceUnsafeMarshaller : IUnsafeMarshaller<StackTrace>
    {
      /// <summary>
      /// Built once and shared; each frame is written and read by the frame id marshaller's own
      /// methods.
      /// </summary>
      private static readonly IUnsafeMarshaller<StackFrameId[]> ourUnsafeMarshaller =
        UnsafeMarshallers.GetArrayMarshaller(StackFrameId.UnsafeMarshaller.Unmarshal, StackFrameId.UnsafeMarshaller.Marshal);
      
      public void Marshal(UnsafeWriter writer, StackTrace value)
      {
        ourUnsafeMarshaller.Marshal(writer, value.StackFrames);
      }

      public StackTrace Unmarshal(UnsafeReader reader)
      {
        return new StackTrace(ourUnsafeMarshaller.Unmarshal(reader));
      }
    }
    
    public static StackTraceUnsafeMarshaller UnsafeMarshaller = new StackTraceUnsafeMarshaller();
  }
}
