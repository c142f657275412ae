/*
 * Maps the frontend's extract mode one to one onto the DacFx DacExtractTarget of the same name.
 */
using System;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.SqlServer.Dac;

namespace Rider.Sqlproj.Worker.Import.Rd
{
    internal static class Translators
    {
        public static DacExtractTarget FromRd(this RdExtractMode rdMode)
        {
            // File, Flat, ObjectType, Schema and SchemaObjectType each map to their match; any
            // other value, such as a mode added to the RD enum without a case here, throws
            // ArgumentOutOfRangeException.
            return rdMode switch
            {
                RdExtractMode.File => DacExtractTarget.File,
                RdExtractMode.Flat => DacExtractTarget.Flat,
                RdExtractMode.ObjectType => DacExtractTarget.ObjectType,
                RdExtractMode.Schema => DacExtractTarget.Schema,
                RdExtractMode.SchemaObjectType => DacExtractTarget.SchemaObjectType,
                
                _ => throw new ArgumentOutOfRangeException(nameof(rdMode), rdMode, null)
            };
        }
    }
}
