using JetBrains.Annotations;
using JetBrains.Diagnostics;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Serialization;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

// MelbeTra disable RedundantNameQualifier
// MelbeTra disable InconsistentNaming
// MelbeTra disable CheckNamespace
// MelbeTra disable PriorityIsSerialized
namespace Rider.Plugins.EfCore.Rd 
{
	/// <summary>
	/// Install mode of the command-line tool. None is the zero value, so default(ToolKind) means
	/// None.
	/// </summary>
	public enum ToolKind
	{
		None, 
		Local, 
		Global
	}
}
