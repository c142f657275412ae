/*
 * Builds a schema comparison data model from a session source received over the protocol, passing
 * the actual parsing to the injected serializer.
 */
using System;
using System.IO;
using System.Text;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;

namespace Rider.SqlProj.Worker.SchemaComparison
{
  internal class SchemaCompareDataModelFactory
  {
    private readonly RiderSchemaCompareDataModelSerializer mySerializer;

    public SchemaCompareDataModelFactory(RiderSchemaCompareDataModelSerializer serializer)
    {
      mySerializer = serializer;
    }

    public SchemaCompareDataModel Create(RdSchemaCompareSessionSource sessionSource)
    {
      // A missing source produces a fresh, empty model.
      if (sessionSource == null)
        return new SchemaCompareDataModel();

      switch (sessionSource)
      {
        case RdScmpFileSessionSource scmpFileSessionSource:
          return mySerializer.DeserializeFromFile(new FileInfo(scmpFileSessionSource.PathToScmpFile));
        case RdSerializedModelSessionSource serializedModel:
        {
          // The serialized model text is encoded as UTF-8 and read through a memory stream, which
          // is disposed once deserialization returns.
          using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(serializedModel.SerializedModel)))
          {
            return mySerializer.DeserializeFromStream(stream);
          }
        }
        // Any other source subtype is rejected.
        default:
          throw new ArgumentException();
      }
    }
  }
}
