/*
 * Immutable wrapper for a single id of any type that compares, hashes and formats by that id.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class IdKey<T0>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 _id;

	[DebuggerHidden]
	public IdKey(T0 id)
	{
		_id = id;
	}

	public T0 Id
	{
		get
		{
			return _id;
		}
	}

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		IdKey<T0> other = obj as IdKey<T0>;
		// Null, another type, or an IdKey with a different type argument gives false; otherwise
		// the ids are compared with the default comparer.
		return (object)this == other || (other != null && EqualityComparer<T0>.Default.Equals(_id, other._id));
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		return -1271893453 + EqualityComparer<T0>.Default.GetHashCode(_id);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		return string.Format(null, StringTable.ady(-284240720), new object[]
		{
			(_id != null) ? _id.ToString() : null
		});
	}
}
