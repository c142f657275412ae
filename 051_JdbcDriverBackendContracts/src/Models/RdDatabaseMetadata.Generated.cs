/*
 * Describes one database's metadata as a bindable Rd model. Three plain values travel with every
 * instance: a server version string and major and minor version numbers. Twenty-eight remote call
 * endpoints let one side of the protocol send lookup requests to the other; most answer with an
 * RdResultSetInitialState, two with a string and one with an int. The public constructor builds
 * fresh endpoints, while the static Read rebuilds them from a stream; both routes end in the
 * private constructor, which checks, stores, marks Async and registers every endpoint as a named
 * child. Write, Read, the constructor parameters and Print all follow one fixed field order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Serialization;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
// MelbeTra disable RedundantEmptyObjectCreationArgumentList
// MelbeTra disable RedundantNameQualifier

namespace JdbcDriver.Backend.Contracts.Models
{
	/// <summary>
	/// <p>The metadata of a database; every lookup answers with a result set.</p>
	/// </summary>
	public sealed class RdDatabaseMetadata : RdBindableBase
	{
		//fields
		[NotNull] private readonly string _ServerVersion;
		/// <summary>
		/// Set once by the constructor and never changed. Write sends it as a string straight after
		/// the model's id. The private constructor rejects null, so any instance built through
		/// either constructor holds a non-null value.
		/// </summary>
		[NotNull] public string ServerVersion => _ServerVersion;
		
		/// <summary>
		/// The major and minor numbers are plain ints stored beside the version string. Nothing
		/// ties them to that string or checks their range. A caller could pass "15.2" with 15 and
		/// 2, or with numbers that disagree, or with zero or negative values. All are stored and
		/// written exactly as given.
		/// </summary>
		[NotNull] private readonly int _DatabaseMajorVersion;
		[NotNull] public int DatabaseMajorVersion => _DatabaseMajorVersion;
		
		[NotNull] private readonly int _DatabaseMinorVersion;
		[NotNull] public int DatabaseMinorVersion => _DatabaseMinorVersion;
		
		/// <summary>
		/// Endpoints whose request type is Unit take no argument and use the void serializers, so
		/// their requests carry no payload. Seven endpoints are built this way: catalogs, client
		/// info properties, table types, type info, username, URL and max connections. Each field
		/// is readonly, and its property exposes only IRdEndpoint, so outside code reaches the
		/// endpoint interface rather than the concrete RdCall.
		/// </summary>
		[NotNull] private readonly RdCall<Unit, RdResultSetInitialState> _GetCatalogs;
		[NotNull] public IRdEndpoint<Unit, RdResultSetInitialState> GetCatalogs => _GetCatalogs;
		
		/// <summary>
		/// RdColumnsRequest serves both this endpoint and GetColumns. The two differ only in their
		/// position in the constructor, Read and Write, and in their child names. Swapping them
		/// anywhere still compiles but routes column-privilege requests to the column lookup, or
		/// the reverse.
		/// </summary>
		[NotNull] private readonly RdCall<RdColumnsRequest, RdResultSetInitialState> _GetColumnPrivileges;
		[NotNull] public IRdEndpoint<RdColumnsRequest, RdResultSetInitialState> GetColumnPrivileges => _GetColumnPrivileges;
		
		/// <summary>
		/// Takes its own RdGetTablesRequest and answers with a result-set initial state. Like every
		/// endpoint here, it is sent in Write right after the previous field and read back in the
		/// same slot.
		/// </summary>
		[NotNull] private readonly RdCall<RdGetTablesRequest, RdResultSetInitialState> _GetTables;
		[NotNull] public IRdEndpoint<RdGetTablesRequest, RdResultSetInitialState> GetTables => _GetTables;
		
		[NotNull] private readonly RdCall<RdColumnsRequest, RdResultSetInitialState> _GetColumns;
		[NotNull] public IRdEndpoint<RdColumnsRequest, RdResultSetInitialState> GetColumns => _GetColumns;
		
		/// <summary>
		/// Functions and function columns each have their own request type. A mistake in their
		/// relative order would therefore show up as a type error rather than a silent mix-up.
		/// </summary>
		[NotNull] private readonly RdCall<RdGetFunctionsRequest, RdResultSetInitialState> _GetFunctions;
		[NotNull] public IRdEndpoint<RdGetFunctionsRequest, RdResultSetInitialState> GetFunctions => _GetFunctions;
		
		[NotNull] private readonly RdCall<RdGetIndexInfoRequest, RdResultSetInitialState> _GetIndexInfo;
		[NotNull] public IRdEndpoint<RdGetIndexInfoRequest, RdResultSetInitialState> GetIndexInfo => _GetIndexInfo;
		
		[NotNull] private readonly RdCall<RdGetFunctionColumnsRequest, RdResultSetInitialState> _GetFunctionColumns;
		[NotNull] public IRdEndpoint<RdGetFunctionColumnsRequest, RdResultSetInitialState> GetFunctionColumns => _GetFunctionColumns;
		
		/// <summary>
		/// Four endpoints share RdTableRequest: primary keys, version columns, imported keys and
		/// exported keys. Their types are identical, so the compiler cannot catch a slip in the
		/// order of these fields, parameters or serializer lines. Only the child names and the
		/// positional order keep them apart.
		/// </summary>
		[NotNull] private readonly RdCall<RdTableRequest, RdResultSetInitialState> _GetPrimaryKeys;
		[NotNull] public IRdEndpoint<RdTableRequest, RdResultSetInitialState> GetPrimaryKeys => _GetPrimaryKeys;
		
		[NotNull] private readonly RdCall<RdTableRequest, RdResultSetInitialState> _GetVersionColumns;
		[NotNull] public IRdEndpoint<RdTableRequest, RdResultSetInitialState> GetVersionColumns => _GetVersionColumns;
		
		/// <summary>
		/// A second Unit-argument endpoint that answers with a result-set initial state. It sits
		/// between the version-columns and best-row-identifier endpoints in every ordered list in
		/// this class.
		/// </summary>
		[NotNull] private readonly RdCall<Unit, RdResultSetInitialState> _GetClientInfoProperties;
		[NotNull] public IRdEndpoint<Unit, RdResultSetInitialState> GetClientInfoProperties => _GetClientInfoProperties;
		
		[NotNull] private readonly RdCall<RdGetBestRowIdentifierRequest, RdResultSetInitialState> _GetBestRowIdentifier;
		[NotNull] public IRdEndpoint<RdGetBestRowIdentifierRequest, RdResultSetInitialState> GetBestRowIdentifier => _GetBestRowIdentifier;
		
		/// <summary>
		/// Procedures and procedure columns mirror the functions pair above, each with a dedicated
		/// request type and the same result-set response.
		/// </summary>
		[NotNull] private readonly RdCall<RdGetProceduresRequest, RdResultSetInitialState> _GetProcedures;
		[NotNull] public IRdEndpoint<RdGetProceduresRequest, RdResultSetInitialState> GetProcedures => _GetProcedures;
		
		[NotNull] private readonly RdCall<RdGetProcedureColumnsRequest, RdResultSetInitialState> _GetProcedureColumns;
		[NotNull] public IRdEndpoint<RdGetProcedureColumnsRequest, RdResultSetInitialState> GetProcedureColumns => _GetProcedureColumns;
		
		[NotNull] private readonly RdCall<RdGetPseudoColumnsRequest, RdResultSetInitialState> _GetPseudoColumns;
		[NotNull] public IRdEndpoint<RdGetPseudoColumnsRequest, RdResultSetInitialState> GetPseudoColumns => _GetPseudoColumns;
		
		/// <summary>
		/// Table types and type info, like catalogs, send no request payload and answer with a
		/// result-set initial state.
		/// </summary>
		[NotNull] private readonly RdCall<Unit, RdResultSetInitialState> _GetTableTypes;
		[NotNull] public IRdEndpoint<Unit, RdResultSetInitialState> GetTableTypes => _GetTableTypes;
		
		[NotNull] private readonly RdCall<RdGetTablePrivilegesRequest, RdResultSetInitialState> _GetTablePrivileges;
		[NotNull] public IRdEndpoint<RdGetTablePrivilegesRequest, RdResultSetInitialState> GetTablePrivileges => _GetTablePrivileges;
		
		[NotNull] private readonly RdCall<Unit, RdResultSetInitialState> _GetTypeInfo;
		[NotNull] public IRdEndpoint<Unit, RdResultSetInitialState> GetTypeInfo => _GetTypeInfo;
		
		/// <summary>
		/// Unlike the result-set lookups, this endpoint answers with a plain string, read and
		/// written by the string serializers. GetUrl has exactly the same shape and serializers.
		/// </summary>
		[NotNull] private readonly RdCall<Unit, string> _GetUsername;
		[NotNull] public IRdEndpoint<Unit, string> GetUsername => _GetUsername;
		
		[NotNull] private readonly RdCall<RdGetUDTsRequest, RdResultSetInitialState> _GetUDTs;
		[NotNull] public IRdEndpoint<RdGetUDTsRequest, RdResultSetInitialState> GetUDTs => _GetUDTs;
		
		[NotNull] private readonly RdCall<RdGetAttributesRequest, RdResultSetInitialState> _GetAttributes;
		[NotNull] public IRdEndpoint<RdGetAttributesRequest, RdResultSetInitialState> GetAttributes => _GetAttributes;
		
		/// <summary>
		/// Super tables and super types each take their own request type. Their results use the
		/// same response serializers as every other result-set lookup.
		/// </summary>
		[NotNull] private readonly RdCall<RdGetSuperTablesRequest, RdResultSetInitialState> _GetSuperTables;
		[NotNull] public IRdEndpoint<RdGetSuperTablesRequest, RdResultSetInitialState> GetSuperTables => _GetSuperTables;
		
		[NotNull] private readonly RdCall<RdGetSuperTypesRequest, RdResultSetInitialState> _GetSuperTypes;
		[NotNull] public IRdEndpoint<RdGetSuperTypesRequest, RdResultSetInitialState> GetSuperTypes => _GetSuperTypes;
		
		/// <summary>
		/// The cross-reference lookup takes its own request type. The imported-key and exported-key
		/// lookups that follow it share RdTableRequest instead.
		/// </summary>
		[NotNull] private readonly RdCall<RdGetCrossReferenceRequest, RdResultSetInitialState> _GetCrossReference;
		[NotNull] public IRdEndpoint<RdGetCrossReferenceRequest, RdResultSetInitialState> GetCrossReference => _GetCrossReference;
		
		[NotNull] private readonly RdCall<RdTableRequest, RdResultSetInitialState> _GetImportedKeys;
		[NotNull] public IRdEndpoint<RdTableRequest, RdResultSetInitialState> GetImportedKeys => _GetImportedKeys;
		
		[NotNull] private readonly RdCall<RdTableRequest, RdResultSetInitialState> _GetExportedKeys;
		[NotNull] public IRdEndpoint<RdTableRequest, RdResultSetInitialState> GetExportedKeys => _GetExportedKeys;
		
		[NotNull] private readonly RdCall<Unit, string> _GetUrl;
		[NotNull] public IRdEndpoint<Unit, string> GetUrl => _GetUrl;
		
		[NotNull] private readonly RdCall<RdGetSchemasRequest, RdResultSetInitialState> _GetSchemas;
		[NotNull] public IRdEndpoint<RdGetSchemasRequest, RdResultSetInitialState> GetSchemas => _GetSchemas;
		
		/// <summary>
		/// This is the only endpoint that answers with an int. It uses the int serializers for the
		/// response and sends no request payload. It is the last field in every ordered list, so
		/// new fields appended after it must be appended after it everywhere.
		/// </summary>
		[NotNull] private readonly RdCall<Unit, int> _GetMaxConnections;
		[NotNull] public IRdEndpoint<Unit, int> GetMaxConnections => _GetMaxConnections;
		
		//initializer
		private RdDatabaseMetadata([NotNull] string serverVersion, [NotNull] int databaseMajorVersion, [NotNull] int databaseMinorVersion, [NotNull] RdCall<Unit, RdResultSetInitialState> getCatalogs, [NotNull] RdCall<RdColumnsRequest, RdResultSetInitialState> getColumnPrivileges, [NotNull] RdCall<RdGetTablesRequest, RdResultSetInitialState> getTables, [NotNull] RdCall<RdColumnsRequest, RdResultSetInitialState> getColumns, [NotNull] RdCall<RdGetFunctionsRequest, RdResultSetInitialState> getFunctions, [NotNull] RdCall<RdGetIndexInfoRequest, RdResultSetInitialState> getIndexInfo, [NotNull] RdCall<RdGetFunctionColumnsRequest, RdResultSetInitialState> getFunctionColumns, [NotNull] RdCall<RdTableRequest, RdResultSetInitialState> getPrimaryKeys, [NotNull] RdCall<RdTableRequest, RdResultSetInitialState> getVersionColumns, [NotNull] RdCall<Unit, RdResultSetInitialState> getClientInfoProperties, [NotNull] RdCall<RdGetBestRowIdentifierRequest, RdResultSetInitialState> getBestRowIdentifier, [NotNull] RdCall<RdGetProceduresRequest, RdResultSetInitialState> getProcedures, [NotNull] RdCall<RdGetProcedureColumnsRequest, RdResultSetInitialState> getProcedureColumns, [NotNull] RdCall<RdGetPseudoColumnsRequest, RdResultSetInitialState> getPseudoColumns, [NotNull] RdCall<Unit, RdResultSetInitialState> getTableTypes, [NotNull] RdCall<RdGetTablePrivilegesRequest, RdResultSetInitialState> getTablePrivileges, [NotNull] RdCall<Unit, RdResultSetInitialState> getTypeInfo, [NotNull] RdCall<Unit, string> getUsername, [NotNull] RdCall<RdGetUDTsRequest, RdResultSetInitialState> getUDTs, [NotNull] RdCall<RdGetAttributesRequest, RdResultSetInitialState> getAttributes, [NotNull] RdCall<RdGetSuperTablesRequest, RdResultSetInitialState> getSuperTables, [NotNull] RdCall<RdGetSuperTypesRequest, RdResultSetInitialState> getSuperTypes, [NotNull] RdCall<RdGetCrossReferenceRequest, RdResultSetInitialState> getCrossReference, [NotNull] RdCall<RdTableRequest, RdResultSetInitialState> getImportedKeys, [NotNull] RdCall<RdTableRequest, RdResultSetInitialState> getExportedKeys, [NotNull] RdCall<Unit, string> getUrl, [NotNull] RdCall<RdGetSchemasRequest, RdResultSetInitialState> getSchemas, [NotNull] RdCall<Unit, int> getMaxConnections)
		{
			// The private constructor receives every part ready-made. Its arguments come either
			// from the public constructor, which creates new endpoints with their serializers, or
			// from Read, which passes endpoints rebuilt from a stream. Only the reference-typed
			// arguments are checked, because the two int versions cannot be null. A null argument
			// throws with that parameter's name before any field is assigned, so no half-built
			// object escapes.
			if (serverVersion == null) throw new ArgumentNullException("serverVersion");
			if (getCatalogs == null) throw new ArgumentNullException("getCatalogs");
			if (getColumnPrivileges == null) throw new ArgumentNullException("getColumnPrivileges");
			if (getTables == null) throw new ArgumentNullException("getTables");
			if (getColumns == null) throw new ArgumentNullException("getColumns");
			if (getFunctions == null) throw new ArgumentNullException("getFunctions");
			if (getIndexInfo == null) throw new ArgumentNullException("getIndexInfo");
			if (getFunctionColumns == null) throw new ArgumentNullException("getFunctionColumns");
			if (getPrimaryKeys == null) throw new ArgumentNullException("getPrimaryKeys");
			if (getVersionColumns == null) throw new ArgumentNullException("getVersionColumns");
			if (getClientInfoProperties == null) throw new ArgumentNullException("getClientInfoProperties");
			if (getBestRowIdentifier == null) throw new ArgumentNullException("getBestRowIdentifier");
			if (getProcedures == null) throw new ArgumentNullException("getProcedures");
			if (getProcedureColumns == null) throw new ArgumentNullException("getProcedureColumns");
			if (getPseudoColumns == null) throw new ArgumentNullException("getPseudoColumns");
			if (getTableTypes == null) throw new ArgumentNullException("getTableTypes");
			if (getTablePrivileges == null) throw new ArgumentNullException("getTablePrivileges");
			if (getTypeInfo == null) throw new ArgumentNullException("getTypeInfo");
			// The two string-returning and the int-returning endpoints get the same null check as
			// the result-set ones. A new endpoint needs its own line in this list too.
			if (getUsername == null) throw new ArgumentNullException("getUsername");
			if (getUDTs == null) throw new ArgumentNullException("getUDTs");
			if (getAttributes == null) throw new ArgumentNullException("getAttributes");
			if (getSuperTables == null) throw new ArgumentNullException("getSuperTables");
			if (getSuperTypes == null) throw new ArgumentNullException("getSuperTypes");
			if (getCrossReference == null) throw new ArgumentNullException("getCrossReference");
			if (getImportedKeys == null) throw new ArgumentNullException("getImportedKeys");
			if (getExportedKeys == null) throw new ArgumentNullException("getExportedKeys");
			if (getUrl == null) throw new ArgumentNullException("getUrl");
			if (getSchemas == null) throw new ArgumentNullException("getSchemas");
			if (getMaxConnections == null) throw new ArgumentNullException("getMaxConnections");
			
			// All fields are assigned before any endpoint is configured or registered, so the
			// Async and BindableChildren steps below work on the stored references. Each readonly
			// field keeps that same endpoint for the object's whole life.
			_ServerVersion = serverVersion;
			_DatabaseMajorVersion = databaseMajorVersion;
			_DatabaseMinorVersion = databaseMinorVersion;
			_GetCatalogs = getCatalogs;
			_GetColumnPrivileges = getColumnPrivileges;
			_GetTables = getTables;
			_GetColumns = getColumns;
			_GetFunctions = getFunctions;
			_GetIndexInfo = getIndexInfo;
			_GetFunctionColumns = getFunctionColumns;
			_GetPrimaryKeys = getPrimaryKeys;
			_GetVersionColumns = getVersionColumns;
			_GetClientInfoProperties = getClientInfoProperties;
			_GetBestRowIdentifier = getBestRowIdentifier;
			_GetProcedures = getProcedures;
			_GetProcedureColumns = getProcedureColumns;
			_GetPseudoColumns = getPseudoColumns;
			_GetTableTypes = getTableTypes;
			_GetTablePrivileges = getTablePrivileges;
			_GetTypeInfo = getTypeInfo;
			_GetUsername = getUsername;
			_GetUDTs = getUDTs;
			_GetAttributes = getAttributes;
			_GetSuperTables = getSuperTables;
			_GetSuperTypes = getSuperTypes;
			_GetCrossReference = getCrossReference;
			_GetImportedKeys = getImportedKeys;
			_GetExportedKeys = getExportedKeys;
			_GetUrl = getUrl;
			_GetSchemas = getSchemas;
			_GetMaxConnections = getMaxConnections;
			// Every endpoint gets Async set to true right after assignment and before it is
			// registered as a child. This includes the three endpoints that return a string or an
			// int. A newly added endpoint needs its own line here to behave like the others.
			_GetCatalogs.Async = true;
			_GetColumnPrivileges.Async = true;
			_GetTables.Async = true;
			_GetColumns.Async = true;
			_GetFunctions.Async = true;
			_GetIndexInfo.Async = true;
			_GetFunctionColumns.Async = true;
			_GetPrimaryKeys.Async = true;
			_GetVersionColumns.Async = true;
			_GetClientInfoProperties.Async = true;
			_GetBestRowIdentifier.Async = true;
			_GetProcedures.Async = true;
			_GetProcedureColumns.Async = true;
			_GetPseudoColumns.Async = true;
			_GetTableTypes.Async = true;
			_GetTablePrivileges.Async = true;
			_GetTypeInfo.Async = true;
			_GetUsername.Async = true;
			_GetUDTs.Async = true;
			_GetAttributes.Async = true;
			_GetSuperTables.Async = true;
			_GetSuperTypes.Async = true;
			_GetCrossReference.Async = true;
			_GetImportedKeys.Async = true;
			_GetExportedKeys.Async = true;
			_GetUrl.Async = true;
			_GetSchemas.Async = true;
			_GetMaxConnections.Async = true;
			
			// Registers each endpoint under a name, so that binding this model also binds its
			// endpoints. Only endpoints are added; the version string and numbers are plain values
			// carried by Read and Write instead. The names are the same lower-camel labels Print
			// uses. Keep them in step with the model on the other side of the protocol, because
			// renaming an entry changes how that child is identified there.
			BindableChildren.Add(new KeyValuePair<string, object>("getCatalogs", _GetCatalogs));
			BindableChildren.Add(new KeyValuePair<string, object>("getColumnPrivileges", _GetColumnPrivileges));
			BindableChildren.Add(new KeyValuePair<string, object>("getTables", _GetTables));
			BindableChildren.Add(new KeyValuePair<string, object>("getColumns", _GetColumns));
			BindableChildren.Add(new KeyValuePair<string, object>("getFunctions", _GetFunctions));
			BindableChildren.Add(new KeyValuePair<string, object>("getIndexInfo", _GetIndexInfo));
			BindableChildren.Add(new KeyValuePair<string, object>("getFunctionColumns", _GetFunctionColumns));
			BindableChildren.Add(new KeyValuePair<string, object>("getPrimaryKeys", _GetPrimaryKeys));
			BindableChildren.Add(new KeyValuePair<string, object>("getVersionColumns", _GetVersionColumns));
			BindableChildren.Add(new KeyValuePair<string, object>("getClientInfoProperties", _GetClientInfoProperties));
			BindableChildren.Add(new KeyValuePair<string, object>("getBestRowIdentifier", _GetBestRowIdentifier));
			BindableChildren.Add(new KeyValuePair<string, object>("getProcedures", _GetProcedures));
			BindableChildren.Add(new KeyValuePair<string, object>("getProcedureColumns", _GetProcedureColumns));
			BindableChildren.Add(new KeyValuePair<string, object>("getPseudoColumns", _GetPseudoColumns));
			// Registration order follows field order. Each child is found by its name rather than
			// its index, but keeping the same order makes a missing or duplicated entry easier to
			// spot.
			BindableChildren.Add(new KeyValuePair<string, object>("getTableTypes", _GetTableTypes));
			BindableChildren.Add(new KeyValuePair<string, object>("getTablePrivileges", _GetTablePrivileges));
			BindableChildren.Add(new KeyValuePair<string, object>("getTypeInfo", _GetTypeInfo));
			BindableChildren.Add(new KeyValuePair<string, object>("getUsername", _GetUsername));
			BindableChildren.Add(new KeyValuePair<string, object>("getUDTs", _GetUDTs));
			BindableChildren.Add(new KeyValuePair<string, object>("getAttributes", _GetAttributes));
			BindableChildren.Add(new KeyValuePair<string, object>("getSuperTables", _GetSuperTables));
			BindableChildren.Add(new KeyValuePair<string, object>("getSuperTypes", _GetSuperTypes));
			BindableChildren.Add(new KeyValuePair<string, object>("getCrossReference", _GetCrossReference));
			BindableChildren.Add(new KeyValuePair<string, object>("getImportedKeys", _GetImportedKeys));
			BindableChildren.Add(new KeyValuePair<string, object>("getExportedKeys", _GetExportedKeys));
			BindableChildren.Add(new KeyValuePair<string, object>("getUrl", _GetUrl));
			BindableChildren.Add(new KeyValuePair<string, object>("getSchemas", _GetSchemas));
			// No two entries share a name, and every one of the twenty-eight endpoints appears
			// exactly once. Leaving one out would leave that endpoint unbound when the model is
			// bound.
			BindableChildren.Add(new KeyValuePair<string, object>("getMaxConnections", _GetMaxConnections));
		}
		//primary ctor
		public RdDatabaseMetadata(string serverVersion, int databaseMajorVersion, int databaseMinorVersion) : this(
			serverVersion,
			databaseMajorVersion,
			databaseMinorVersion,
			new RdCall<Unit, RdResultSetInitialState>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdColumnsRequest, RdResultSetInitialState>(RdColumnsRequest.Read, RdColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetTablesRequest, RdResultSetInitialState>(RdGetTablesRequest.Read, RdGetTablesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdColumnsRequest, RdResultSetInitialState>(RdColumnsRequest.Read, RdColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetFunctionsRequest, RdResultSetInitialState>(RdGetFunctionsRequest.Read, RdGetFunctionsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetIndexInfoRequest, RdResultSetInitialState>(RdGetIndexInfoRequest.Read, RdGetIndexInfoRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetFunctionColumnsRequest, RdResultSetInitialState>(RdGetFunctionColumnsRequest.Read, RdGetFunctionColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdTableRequest, RdResultSetInitialState>(RdTableRequest.Read, RdTableRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdTableRequest, RdResultSetInitialState>(RdTableRequest.Read, RdTableRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<Unit, RdResultSetInitialState>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetBestRowIdentifierRequest, RdResultSetInitialState>(RdGetBestRowIdentifierRequest.Read, RdGetBestRowIdentifierRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetProceduresRequest, RdResultSetInitialState>(RdGetProceduresRequest.Read, RdGetProceduresRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetProcedureColumnsRequest, RdResultSetInitialState>(RdGetProcedureColumnsRequest.Read, RdGetProcedureColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetPseudoColumnsRequest, RdResultSetInitialState>(RdGetPseudoColumnsRequest.Read, RdGetPseudoColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<Unit, RdResultSetInitialState>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetTablePrivilegesRequest, RdResultSetInitialState>(RdGetTablePrivilegesRequest.Read, RdGetTablePrivilegesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<Unit, RdResultSetInitialState>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<Unit, string>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString),
			new RdCall<RdGetUDTsRequest, RdResultSetInitialState>(RdGetUDTsRequest.Read, RdGetUDTsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetAttributesRequest, RdResultSetInitialState>(RdGetAttributesRequest.Read, RdGetAttributesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetSuperTablesRequest, RdResultSetInitialState>(RdGetSuperTablesRequest.Read, RdGetSuperTablesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetSuperTypesRequest, RdResultSetInitialState>(RdGetSuperTypesRequest.Read, RdGetSuperTypesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdGetCrossReferenceRequest, RdResultSetInitialState>(RdGetCrossReferenceRequest.Read, RdGetCrossReferenceRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdTableRequest, RdResultSetInitialState>(RdTableRequest.Read, RdTableRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<RdTableRequest, RdResultSetInitialState>(RdTableRequest.Read, RdTableRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<Unit, string>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString),
			new RdCall<RdGetSchemasRequest, RdResultSetInitialState>(RdGetSchemasRequest.Read, RdGetSchemasRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write),
			new RdCall<Unit, int>(JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt)
			) {}
		//statics
		
		public static CtxReadDelegate<RdDatabaseMetadata> Read = (ctx, reader) =>
		{
			// Reads values in exactly the order Write emits them. The model's id comes first, then
			// the version string, the two ints and the twenty-eight endpoints. A change to one
			// order must be mirrored in the other, or every following value is read from the wrong
			// bytes.
			var _id = RdId.Read(reader);
			// The version string and both ints are read before any endpoint. This matches Write,
			// which sends the plain values first.
			var serverVersion = JetBrains.Rd.Impl.Serializers.ReadString(ctx, reader);
			var databaseMajorVersion = JetBrains.Rd.Impl.Serializers.ReadInt(ctx, reader);
			var databaseMinorVersion = JetBrains.Rd.Impl.Serializers.ReadInt(ctx, reader);
			// Each endpoint is rebuilt with the same four serializers the public constructor gives
			// it: request reader and writer, then response reader and writer. A rebuilt endpoint
			// can then decode and encode exactly like a freshly built one. Unit-argument endpoints
			// again use ReadVoid and WriteVoid.
			var getCatalogs = RdCall<Unit, RdResultSetInitialState>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getColumnPrivileges = RdCall<RdColumnsRequest, RdResultSetInitialState>.Read(ctx, reader, RdColumnsRequest.Read, RdColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getTables = RdCall<RdGetTablesRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetTablesRequest.Read, RdGetTablesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getColumns = RdCall<RdColumnsRequest, RdResultSetInitialState>.Read(ctx, reader, RdColumnsRequest.Read, RdColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getFunctions = RdCall<RdGetFunctionsRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetFunctionsRequest.Read, RdGetFunctionsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getIndexInfo = RdCall<RdGetIndexInfoRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetIndexInfoRequest.Read, RdGetIndexInfoRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getFunctionColumns = RdCall<RdGetFunctionColumnsRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetFunctionColumnsRequest.Read, RdGetFunctionColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getPrimaryKeys = RdCall<RdTableRequest, RdResultSetInitialState>.Read(ctx, reader, RdTableRequest.Read, RdTableRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getVersionColumns = RdCall<RdTableRequest, RdResultSetInitialState>.Read(ctx, reader, RdTableRequest.Read, RdTableRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getClientInfoProperties = RdCall<Unit, RdResultSetInitialState>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getBestRowIdentifier = RdCall<RdGetBestRowIdentifierRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetBestRowIdentifierRequest.Read, RdGetBestRowIdentifierRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getProcedures = RdCall<RdGetProceduresRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetProceduresRequest.Read, RdGetProceduresRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getProcedureColumns = RdCall<RdGetProcedureColumnsRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetProcedureColumnsRequest.Read, RdGetProcedureColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getPseudoColumns = RdCall<RdGetPseudoColumnsRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetPseudoColumnsRequest.Read, RdGetPseudoColumnsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getTableTypes = RdCall<Unit, RdResultSetInitialState>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getTablePrivileges = RdCall<RdGetTablePrivilegesRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetTablePrivilegesRequest.Read, RdGetTablePrivilegesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getTypeInfo = RdCall<Unit, RdResultSetInitialState>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			// The username and URL endpoints are rebuilt with the string serializers for their
			// responses, matching the public constructor.
			var getUsername = RdCall<Unit, string>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString);
			var getUDTs = RdCall<RdGetUDTsRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetUDTsRequest.Read, RdGetUDTsRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getAttributes = RdCall<RdGetAttributesRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetAttributesRequest.Read, RdGetAttributesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getSuperTables = RdCall<RdGetSuperTablesRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetSuperTablesRequest.Read, RdGetSuperTablesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getSuperTypes = RdCall<RdGetSuperTypesRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetSuperTypesRequest.Read, RdGetSuperTypesRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getCrossReference = RdCall<RdGetCrossReferenceRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetCrossReferenceRequest.Read, RdGetCrossReferenceRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getImportedKeys = RdCall<RdTableRequest, RdResultSetInitialState>.Read(ctx, reader, RdTableRequest.Read, RdTableRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getExportedKeys = RdCall<RdTableRequest, RdResultSetInitialState>.Read(ctx, reader, RdTableRequest.Read, RdTableRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			var getUrl = RdCall<Unit, string>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadString, JetBrains.Rd.Impl.Serializers.WriteString);
			var getSchemas = RdCall<RdGetSchemasRequest, RdResultSetInitialState>.Read(ctx, reader, RdGetSchemasRequest.Read, RdGetSchemasRequest.Write, RdResultSetInitialState.Read, RdResultSetInitialState.Write);
			// The int endpoint is read last, with ReadInt and WriteInt for its response, as in the
			// public constructor.
			var getMaxConnections = RdCall<Unit, int>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadVoid, JetBrains.Rd.Impl.Serializers.WriteVoid, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt);
			// Arguments reach the private constructor by position, in field order, so the null
			// checks and registration run for the rebuilt endpoints too. WithId then gives the new
			// object the id read at the start. For example, an object written with "15.2", 15 and
			// 2 comes back holding those three values under its original id.
			var _result = new RdDatabaseMetadata(serverVersion, databaseMajorVersion, databaseMinorVersion, getCatalogs, getColumnPrivileges, getTables, getColumns, getFunctions, getIndexInfo, getFunctionColumns, getPrimaryKeys, getVersionColumns, getClientInfoProperties, getBestRowIdentifier, getProcedures, getProcedureColumns, getPseudoColumns, getTableTypes, getTablePrivileges, getTypeInfo, getUsername, getUDTs, getAttributes, getSuperTables, getSuperTypes, getCrossReference, getImportedKeys, getExportedKeys, getUrl, getSchemas, getMaxConnections).WithId(_id);
			return _result;
		};
		
		/// <summary>
		/// Writes the id first, then the version string and the two ints, then each endpoint in
		/// field order; Read depends on this exact sequence. The private fields are read directly
		/// from value, so a null value fails at the first line with a NullReferenceException.
		/// </summary>
		public static CtxWriteDelegate<RdDatabaseMetadata> Write = (ctx, writer, value) =>
		{
			value.RdId.Write(writer);
			// A null version string cannot reach this point through the constructors, since both
			// routes end in the private constructor's null check.
			JetBrains.Rd.Impl.Serializers.WriteString(ctx, writer, value._ServerVersion);
			JetBrains.Rd.Impl.Serializers.WriteInt(ctx, writer, value._DatabaseMajorVersion);
			JetBrains.Rd.Impl.Serializers.WriteInt(ctx, writer, value._DatabaseMinorVersion);
			// Each endpoint is written through RdCall's own Write, which receives only the
			// endpoint. Read supplies the serializers again when rebuilding each endpoint, so the
			// types named here and in Read must agree line by line.
			RdCall<Unit, RdResultSetInitialState>.Write(ctx, writer, value._GetCatalogs);
			RdCall<RdColumnsRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetColumnPrivileges);
			RdCall<RdGetTablesRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetTables);
			RdCall<RdColumnsRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetColumns);
			RdCall<RdGetFunctionsRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetFunctions);
			RdCall<RdGetIndexInfoRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetIndexInfo);
			RdCall<RdGetFunctionColumnsRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetFunctionColumns);
			RdCall<RdTableRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetPrimaryKeys);
			RdCall<RdTableRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetVersionColumns);
			RdCall<Unit, RdResultSetInitialState>.Write(ctx, writer, value._GetClientInfoProperties);
			RdCall<RdGetBestRowIdentifierRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetBestRowIdentifier);
			RdCall<RdGetProceduresRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetProcedures);
			RdCall<RdGetProcedureColumnsRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetProcedureColumns);
			RdCall<RdGetPseudoColumnsRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetPseudoColumns);
			RdCall<Unit, RdResultSetInitialState>.Write(ctx, writer, value._GetTableTypes);
			RdCall<RdGetTablePrivilegesRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetTablePrivileges);
			RdCall<Unit, RdResultSetInitialState>.Write(ctx, writer, value._GetTypeInfo);
			// The two string endpoints and the int endpoint are written with their own generic
			// arguments. Their positions must match the Read lines that expect string and int
			// responses.
			RdCall<Unit, string>.Write(ctx, writer, value._GetUsername);
			RdCall<RdGetUDTsRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetUDTs);
			RdCall<RdGetAttributesRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetAttributes);
			RdCall<RdGetSuperTablesRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetSuperTables);
			RdCall<RdGetSuperTypesRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetSuperTypes);
			RdCall<RdGetCrossReferenceRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetCrossReference);
			RdCall<RdTableRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetImportedKeys);
			RdCall<RdTableRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetExportedKeys);
			RdCall<Unit, string>.Write(ctx, writer, value._GetUrl);
			RdCall<RdGetSchemasRequest, RdResultSetInitialState>.Write(ctx, writer, value._GetSchemas);
			// This is the last item written. Appending a new endpoint means adding its Write line
			// after this one, its Read line after getMaxConnections and its constructor parameter
			// at the end.
			RdCall<Unit, int>.Write(ctx, writer, value._GetMaxConnections);
		};
		//pretty print
		public override void Print(PrettyPrinter printer)
		{
			// Prints a labelled block. First come the type name and an opening parenthesis, then
			// one indented line per field in the same order as Write, then a closing parenthesis.
			printer.Println("RdDatabaseMetadata (");
			// The indent cookie raises the printer's indentation for the lines inside the using
			// block. Disposing it at the end of the block restores the indentation, even if
			// printing a field throws.
			using (printer.IndentCookie())
			{
				// Each line prints a label, then the value through PrintEx, then a line break. The
				// labels use the same lower-camel names as the bindable children, so a field can
				// be matched to its child entry by name.
				printer.Print("serverVersion = "); _ServerVersion.PrintEx(printer); printer.Println();
				printer.Print("databaseMajorVersion = "); _DatabaseMajorVersion.PrintEx(printer); printer.Println();
				printer.Print("databaseMinorVersion = "); _DatabaseMinorVersion.PrintEx(printer); printer.Println();
				// Endpoints print through their own PrintEx. What follows each label is whatever
				// the endpoint renders for itself, not a request or a result of that lookup.
				printer.Print("getCatalogs = "); _GetCatalogs.PrintEx(printer); printer.Println();
				printer.Print("getColumnPrivileges = "); _GetColumnPrivileges.PrintEx(printer); printer.Println();
				printer.Print("getTables = "); _GetTables.PrintEx(printer); printer.Println();
				printer.Print("getColumns = "); _GetColumns.PrintEx(printer); printer.Println();
				printer.Print("getFunctions = "); _GetFunctions.PrintEx(printer); printer.Println();
				printer.Print("getIndexInfo = "); _GetIndexInfo.PrintEx(printer); printer.Println();
				printer.Print("getFunctionColumns = "); _GetFunctionColumns.PrintEx(printer); printer.Println();
				printer.Print("getPrimaryKeys = "); _GetPrimaryKeys.PrintEx(printer); printer.Println();
				printer.Print("getVersionColumns = "); _GetVersionColumns.PrintEx(printer); printer.Println();
				printer.Print("getClientInfoProperties = "); _GetClientInfoProperties.PrintEx(printer); printer.Println();
				printer.Print("getBestRowIdentifier = "); _GetBestRowIdentifier.PrintEx(printer); printer.Println();
				printer.Print("getProcedures = "); _GetProcedures.PrintEx(printer); printer.Println();
				printer.Print("getProcedureColumns = "); _GetProcedureColumns.PrintEx(printer); printer.Println();
				printer.Print("getPseudoColumns = "); _GetPseudoColumns.PrintEx(printer); printer.Println();
				printer.Print("getTableTypes = "); _GetTableTypes.PrintEx(printer); printer.Println();
				printer.Print("getTablePrivileges = "); _GetTablePrivileges.PrintEx(printer); printer.Println();
				printer.Print("getTypeInfo = "); _GetTypeInfo.PrintEx(printer); printer.Println();
				// The string and int endpoints print the same way as the result-set ones. Their
				// return types do not change how they appear here.
				printer.Print("getUsername = "); _GetUsername.PrintEx(printer); printer.Println();
				printer.Print("getUDTs = "); _GetUDTs.PrintEx(printer); printer.Println();
				printer.Print("getAttributes = "); _GetAttributes.PrintEx(printer); printer.Println();
				printer.Print("getSuperTables = "); _GetSuperTables.PrintEx(printer); printer.Println();
				printer.Print("getSuperTypes = "); _GetSuperTypes.PrintEx(printer); printer.Println();
				printer.Print("getCrossReference = "); _GetCrossReference.PrintEx(printer); printer.Println();
				printer.Print("getImportedKeys = "); _GetImportedKeys.PrintEx(printer); printer.Println();
				printer.Print("getExportedKeys = "); _GetExportedKeys.PrintEx(printer); printer.Println();
				printer.Print("getUrl = "); _GetUrl.PrintEx(printer); printer.Println();
				printer.Print("getSchemas = "); _GetSchemas.PrintEx(printer); printer.Println();
				// The last field printed matches the last field written and read, which keeps all
				// the ordered lists visibly aligned.
				printer.Print("getMaxConnections = "); _GetMaxConnections.PrintEx(printer); printer.Println();
			}
			// The closing parenthesis has no newline after it. A caller printing this model inside
			// a larger structure decides what comes next.
			printer.Print(")");
		}
		//toString
		public override string ToString()
		{
			// Reuses Print with a single-line printer. ToString therefore shows the same labels
			// and values as the multiline form, without that form's line breaks and indentation.
			var printer = new SingleLinePrettyPrinter();
			// Any field added to Print also appears in ToString, because both share this one
			// printing routine.
			Print(printer);
			return printer.ToString();
		}
	}
}
