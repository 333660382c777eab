/*
 * Immutable pair of a begin value and an end value of any two types, with equality, hashing and
 * text all derived from both values.
 */
using System.Collections.Generic;
using System.Diagnostics;

internal sealed class DateRange<T0, T1>
{
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T0 _beginDate;

	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private readonly T1 _endDate;

	[DebuggerHidden]
	public DateRange(T0 beginDate, T1 endDate)
	{
		_beginDate = beginDate;
		_endDate = endDate;
	}

	public T0 beginDate
	{
		get
		{
			return _beginDate;
		}
	}

	public T1 endDate
	{
		get
		{
			return _endDate;
		}
	}

	[DebuggerHidden]
	public override bool Equals(object obj)
	{
		DateRange<T0, T1> other = obj as DateRange<T0, T1>;
		// True for the same reference, or for another DateRange with the same type arguments whose
		// two values both match under the default comparers; null or any other type gives false.
		return (object)this == other || (other != null && EqualityComparer<T0>.Default.Equals(_beginDate, other._beginDate) && EqualityComparer<T1>.Default.Equals(_endDate, other._endDate));
	}

	[DebuggerHidden]
	public override int GetHashCode()
	{
		// Order matters: swapping begin and end usually changes the hash.
		return (1059973518 + EqualityComparer<T0>.Default.GetHashCode(_beginDate)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(_endDate);
	}

	[DebuggerHidden]
	public override string ToString()
	{
		return string.Format(null, StringTable.ady(-284240510), new object[]
		{
			(_beginDate != null) ? _beginDate.ToString() : null,
			(_endDate != null) ? _endDate.ToString() : null
		});
	}
}
