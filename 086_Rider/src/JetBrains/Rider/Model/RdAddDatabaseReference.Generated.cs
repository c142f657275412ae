/*
 * Abstract base for the add-database-reference requests. It holds the optional reference id and
 * the required location. Its Read and Write pick the concrete serializer from the type that is
 * registered for each value.
 */
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rider.Model;
using JetBrains.Serialization;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;
using JetBrains.Rd.Tasks;
using System;




namespace JetBrains.Rider.Model
{
	/// <summary>
	/// <c>Base of AddDatabaseReference</c>
	/// </summary>
	public abstract class RdAddDatabaseReference
	{
		//fields
		/// <summary>
		/// <c>Optional identifier of database reference</c>
		/// </summary>
		[CanBeNull] public int? PotentialReferenceId { get; private set; }
		/// <summary>
		/// <c>Reference location</c>
		/// </summary>
		[NotNull] public RdDatabaseReferenceLocation Location { get; private set; }
		
		//constructors
		protected RdAddDatabaseReference([CanBeNull] int? potentialReferenceId, [NotNull] RdDatabaseReferenceLocation location)
		{
			// The location is required, while the id may be null and is stored as given.
			if (location == null) throw new ArgumentNullException("location");
			PotentialReferenceId = potentialReferenceId;
			Location = location;
		}
		
		//static serializer ctx
		public static CtxReadDelegate<RdAddDatabaseReference> Read = Polymorphic<RdAddDatabaseReference>.ReadAbstract(RdAddDatabaseReference_Unknown.Read);
		public static CtxWriteDelegate<RdAddDatabaseReference> Write = Polymorphic<RdAddDatabaseReference>.Write;
	}
}
