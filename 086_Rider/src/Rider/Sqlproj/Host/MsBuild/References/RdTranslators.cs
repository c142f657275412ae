/*
 * Converts protocol models into this project's domain types. FromRd on a location maps each known
 * location subtype to a domain location with the same fields. FromRd on a system database maps the
 * two supported values to shared instances.
 */
using System;
using JetBrains.Rider.Model;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Databases;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

namespace Rider.Sqlproj.Host.MsBuild.References;

internal static class RdTranslators
{
    public static DatabaseReferenceLocation FromRd(this RdDatabaseReferenceLocation rdLocation)
    {
        // Subtypes are matched by type. A null location or an unknown subtype falls to the discard
        // arm and throws ArgumentOutOfRangeException. For example, a same-server location with
        // name and variable becomes DifferentDatabaseSameServer with those two values and its
        // SuppressReferenceErrors flag.
        return rdLocation switch
        {
            RdDifferentDatabaseDifferentServerReferenceLocation differentDatabaseDifferentServer => new DifferentDatabaseDifferentServer(differentDatabaseDifferentServer.DatabaseName, differentDatabaseDifferentServer.DatabaseVariable,
                differentDatabaseDifferentServer.ServerName, differentDatabaseDifferentServer.ServerVariable,
                differentDatabaseDifferentServer.SuppressReferenceErrors),
            RdDifferentDatabaseSameServerReferenceLocation differentDatabaseSameServer => new DifferentDatabaseSameServer(differentDatabaseSameServer.DatabaseName,
                differentDatabaseSameServer.DatabaseVariable, differentDatabaseSameServer.SuppressReferenceErrors),
            RdSameDatabaseSameServerReferenceLocation sameDatabaseSameServer => new SameDatabaseSameServer(sameDatabaseSameServer.SuppressReferenceErrors),
            _ => throw new ArgumentOutOfRangeException(nameof(rdLocation))
        };
    }

    public static SystemDatabase FromRd(this RdSystemDatabase rdSystemDatabase)
    {
        // Only Master and Msdb are mapped, each to a single shared Instance; any other value
        // throws ArgumentOutOfRangeException.
        return rdSystemDatabase switch
        {
            RdSystemDatabase.Master => MasterDatabase.Instance,
            RdSystemDatabase.Msdb => MsdbDatabase.Instance,
            _ => throw new ArgumentOutOfRangeException(nameof(rdSystemDatabase))
        };
    }
}
