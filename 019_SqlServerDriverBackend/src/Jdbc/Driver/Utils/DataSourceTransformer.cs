using System;
using System.Text;

namespace SqlServerDriver.Backend.Jdbc.Driver.Utils;

public static class DataSourceTransformer
{
    private const string LOOPBACK = "127.0.0.1";
    private const string LOCALHOST = "localhost";

    public static string? Transform(string? dataSource)
    {
        if (dataSource == null)
        {
            return null;
        }

        var protocol = GetProtocol(dataSource);
        var dataSourceInfo = GetDataSourceInfo(dataSource, protocol);

        if (dataSourceInfo == null)
        {
            return dataSource;
        }

        // A local alias without a port falls through and is returned as given; for example
        // '(local)' stays '(local)'.
        if (IsLocalHost(dataSourceInfo.ServerName))
        {
            if (dataSourceInfo.Port != null)
            {
                var sb = new StringBuilder();

                // Protocol.None has an empty prefix, so no colon is written and the result starts
                // with the host.
                sb.Append(protocol.Prefix).Append(protocol == Protocol.None ? "" : ":");
                sb.Append(LOOPBACK);

                if (dataSourceInfo.InstanceName != null)
                {
                    sb.Append('\\');
                    sb.Append(dataSourceInfo.InstanceName);
                }

                sb.Append(',');
                sb.Append(dataSourceInfo.Port);

                return sb.ToString();
            }
        }

        if (dataSourceInfo.ServerName == LOOPBACK)
        {
            if (dataSourceInfo.Port == null)
            {
                var sb = new StringBuilder();

                sb.Append(protocol.Prefix).Append(protocol == Protocol.None ? "" : ":");
                sb.Append(LOCALHOST);

                if (dataSourceInfo.InstanceName != null)
                {
                    sb.Append('\\');
                    sb.Append(dataSourceInfo.InstanceName);
                }

                return sb.ToString();
            }
        }

        return dataSource;
    }

    /// <summary>
    /// The text before the first colon is taken as the protocol candidate; a leading backslash
    /// without any colon means named pipes. For example 'tcp:host' gives Tcp, 'host' gives None.
    /// </summary>
    private static Protocol GetProtocol(string dataSource)
    {
        if (dataSource.IndexOf(":", StringComparison.InvariantCulture) != -1)
        {
            return Protocol.GetFromPrefix(dataSource.Split(":")[0].Trim());
        }

        if (dataSource.StartsWith("\\"))
        {
            return Protocol.NamedPipes;
        }

        return Protocol.None;
    }

    private static DataSource? GetDataSourceInfo(string dataSource, Protocol protocol)
    {
        // Named-pipe addresses are not split, and the null makes Transform return them unchanged.
        if (protocol == Protocol.NamedPipes)
        {
            return null;
        }

        string? instanceName = null;
        int? port = default;

        var modifiedDataSource = dataSource;

        if (protocol != Protocol.None)
        {
            // Skips the prefix and its colon; for example 'tcp: host,1433' leaves 'host,1433'
            // after trimming.
            modifiedDataSource = dataSource.Substring(protocol.Prefix.Length + 1).Trim();
        }

        // Splitting on both separators keeps the parts in text order, so which index holds the
        // port depends on whether the comma comes before or after the backslash.
        var parts = modifiedDataSource.Split(new char[] { '\\', ',' });

        var serverName = parts[0].Trim();
        var commaIndex = modifiedDataSource.IndexOf(',');
        var backSlashIndex = modifiedDataSource.IndexOf('\\');

        if (commaIndex != -1)
        {
            if (backSlashIndex != -1)
            {
                // For example 'host\inst,1433' splits into host, inst and 1433, so the port is the
                // third part.
                if (commaIndex > backSlashIndex)
                {
                    // TryParse leaves 0 on failure, so a comma followed by non-numeric text still
                    // yields Port 0 rather than null.
                    int.TryParse(parts[2].Trim(), out var parsedPort);
                    port = parsedPort;
                    instanceName = parts[1].Trim();
                }
                else
                {
                    // For example 'host,1433\inst' puts the port second and the instance third.
                    int.TryParse(parts[1].Trim(), out var parsedPort);
                    port = parsedPort;
                    instanceName = parts[2].Trim();
                }
            }
            else
            {
                int.TryParse(parts[1].Trim(), out var parsedPort);
                port = parsedPort;
            }
        }
        else if (backSlashIndex != -1)
        {
            instanceName = parts[1].Trim();
        }

        return new DataSource(serverName, port, instanceName);
    }

    private static bool IsLocalHost(string serverName)
    {
        // The comparison is exact and case-sensitive, so 'LOCALHOST' or '(LOCAL)' is not treated
        // as local.
        return ".".Equals(serverName) || "(local)".Equals(serverName) || LOCALHOST.Equals(serverName);
    }

    /// <summary>
    /// Parsed pieces of one address; Port is null only when no comma is present, and InstanceName
    /// only when no backslash is present.
    /// </summary>
    private class DataSource
    {
        public string ServerName { get; }

        public int? Port { get; }

        public string? InstanceName { get; }

        public DataSource(string serverName, int? port, string? instanceName)
        {
            ServerName = serverName;
            Port = port;
            InstanceName = instanceName;
        }
    }

    /// <summary>
    /// Transform and GetDataSourceInfo compare these objects with ==, which here tests reference
    /// identity, so GetFromPrefix must return the shared static instances.
    /// </summary>
    internal class Protocol
    {
        public static readonly Protocol Tcp = new Protocol("tcp");

        public static readonly Protocol NamedPipes = new Protocol("np");

        public static readonly Protocol SharedMemory = new Protocol("lpc");

        public static readonly Protocol Admin = new Protocol("admin");

        /// <summary>
        /// The empty prefix marks an address written without any protocol.
        /// </summary>
        public static readonly Protocol None = new Protocol(string.Empty);

        public string Prefix { get; }

        public Protocol(string prefix)
        {
            Prefix = prefix;
        }

        /// <summary>
        /// Matching is exact and case-sensitive; an unknown or differently cased prefix such as
        /// 'TCP' gives None.
        /// </summary>
        public static Protocol GetFromPrefix(string prefix)
        {
            if (prefix == Tcp.Prefix)
            {
                return Tcp;
            }

            if (prefix == NamedPipes.Prefix)
            {
                return NamedPipes;
            }

            if (prefix == SharedMemory.Prefix)
            {
                return SharedMemory;
            }

            if (prefix == Admin.Prefix)
            {
                return Admin;
            }

            return None;
        }
    }
}
