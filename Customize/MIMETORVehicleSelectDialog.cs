/*
 * Defines two types. VehicleTareInfo is an immutable record of eight values of any types, with
 * equality, hashing and text built from all eight. Int64Value is an hm subclass that stores a
 * long. It can be set from a boxed object or copied from another hm chosen by that object's bcs()
 * code. It passes 13 to its base, and its copy-from switch also treats code 13 as an Int64Value.
 * Casts convert unsigned and floating values, and Convert.ToInt64 converts anything else.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// Each of the eight values is stored exactly as given, with no null or range checks, and is
/// exposed only through a read-only property, so an instance never changes after construction.
/// </summary>
internal sealed class VehicleTareInfo<T0, T1, T2, T3, T4, T5, T6, T7>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T0 _stationId;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T1 _stationName;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T2 _serialNumber;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T3 _carNumber;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T4 _poundType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T5 _unit1;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T6 _tareWeight;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly T7 _tareWeightTime;

    [DebuggerHidden]
    public VehicleTareInfo(T0 stationId, T1 stationName, T2 serialNumber, T3 carNumber, T4 poundType, T5 unit1, T6 tareWeight, T7 tareWeightTime)
    {
        _stationId = stationId;
        _stationName = stationName;
        _serialNumber = serialNumber;
        _carNumber = carNumber;
        _poundType = poundType;
        _unit1 = unit1;
        _tareWeight = tareWeight;
        _tareWeightTime = tareWeightTime;
    }

    public T0 stationId
    {
        get
        {
            return _stationId;
        }
    }

    public T1 stationName
    {
        get
        {
            return _stationName;
        }
    }

    public T2 serialNumber
    {
        get
        {
            return _serialNumber;
        }
    }

    public T3 carNumber
    {
        get
        {
            return _carNumber;
        }
    }

    public T4 poundType
    {
        get
        {
            return _poundType;
        }
    }

    public T5 unit1
    {
        get
        {
            return _unit1;
        }
    }

    public T6 tareWeight
    {
        get
        {
            return _tareWeight;
        }
    }

    public T7 tareWeightTime
    {
        get
        {
            return _tareWeightTime;
        }
    }

    [DebuggerHidden]
    public override bool Equals(object obj)
    {
        VehicleTareInfo<T0, T1, T2, T3, T4, T5, T6, T7> other = obj as VehicleTareInfo<T0, T1, T2, T3, T4, T5, T6, T7>;
        // Equal only when the other object has the same eight type arguments and every field pair
        // matches under that type's default comparer, checked in field order and stopping at the
        // first mismatch.
        return (object)this == other || (other != null && EqualityComparer<T0>.Default.Equals(_stationId, other._stationId) && EqualityComparer<T1>.Default.Equals(_stationName, other._stationName) && EqualityComparer<T2>.Default.Equals(_serialNumber, other._serialNumber) && EqualityComparer<T3>.Default.Equals(_carNumber, other._carNumber) && EqualityComparer<T4>.Default.Equals(_poundType, other._poundType) && EqualityComparer<T5>.Default.Equals(_unit1, other._unit1) && EqualityComparer<T6>.Default.Equals(_tareWeight, other._tareWeight) && EqualityComparer<T7>.Default.Equals(_tareWeightTime, other._tareWeightTime));
    }

    [DebuggerHidden]
    public override int GetHashCode()
    {
        // Folds each field's hash into a running value by multiply and add, so field order affects
        // the result and equal instances always hash alike.
        return (((((((-258438506 + EqualityComparer<T0>.Default.GetHashCode(_stationId)) * -1521134295 + EqualityComparer<T1>.Default.GetHashCode(_stationName)) * -1521134295 + EqualityComparer<T2>.Default.GetHashCode(_serialNumber)) * -1521134295 + EqualityComparer<T3>.Default.GetHashCode(_carNumber)) * -1521134295 + EqualityComparer<T4>.Default.GetHashCode(_poundType)) * -1521134295 + EqualityComparer<T5>.Default.GetHashCode(_unit1)) * -1521134295 + EqualityComparer<T6>.Default.GetHashCode(_tareWeight)) * -1521134295 + EqualityComparer<T7>.Default.GetHashCode(_tareWeightTime);
    }

    [DebuggerHidden]
    public override string ToString()
    {
        // Null fields are passed as null, which string.Format renders as empty text.
        return string.Format(null, StringTable.ady(-284240292), new object[]
        {
            (_stationId != null) ? _stationId.ToString() : null,
            (_stationName != null) ? _stationName.ToString() : null,
            (_serialNumber != null) ? _serialNumber.ToString() : null,
            (_carNumber != null) ? _carNumber.ToString() : null,
            (_poundType != null) ? _poundType.ToString() : null,
            (_unit1 != null) ? _unit1.ToString() : null,
            (_tareWeight != null) ? _tareWeight.ToString() : null,
            (_tareWeightTime != null) ? _tareWeightTime.ToString() : null
        });
    }
}

internal sealed class Int64Value : hm
{
	private long _value;

	public Int64Value()
		: base(13)
	{
	}

	/// <summary>
	/// Chains to the parameterless constructor so the base still receives 13 before the value is
	/// stored.
	/// </summary>
	public Int64Value(long value)
		: this()
	{
		_value = value;
	}

	public long GetValue()
	{
		return _value;
	}

	public void SetValue(long value)
	{
		_value = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object __n0540c093c4bba59c770d8e80()
	{
		return GetValue();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void __n0540c093c4bba59c770d8e80(object value)
	{
		// Numbers are narrowed with casts, which in the default unchecked context do not throw:
		// ulong 18446744073709551615 becomes -1, and 2.9 becomes 2.
		if (value is ulong)
		{
			SetValue((long)(ulong)value);
		}
		else if (value is float)
		{
			SetValue((long)(float)value);
		}
		else if (value is double)
		{
			SetValue((long)(double)value);
		}
		else
		{
			// Convert.ToInt64 returns 0 for null, parses numeric strings and rounds decimals to
			// the nearest even integer, so 2.5m becomes 2.
			SetValue(Convert.ToInt64(value));
		}
	}

	public override hm __n848217d5785e988dcb5d07af()
	{
		Int64Value copy = new Int64Value();
		copy.SetValue(_value);
		// The copy gets this object's value and also its jvm() result, passed to the copy's bcs.
		copy.bcs(jvm());
		return copy;
	}

	public override hm __n0540c093c4bba59c770d8e80(hm source)
	{
		// Taken from the source before the switch, so a source with an unsupported code still
		// leaves this value changed when the exception is thrown.
		this.bcs(source.jvm());
		switch (source.bcs())
		{
		case 15:
			// The value first passes through Convert.ToByte, so only results from 0 to 255 reach
			// SetValue; larger numeric results make Convert throw.
			SetValue(Convert.ToByte(((gk)source).ayq()));
			break;
		case 12:
			SetValue((long)((ga)source).axr());
			break;
		case 26:
			SetValue((long)((gh)source).ayd());
			break;
		case 1:
			SetValue((long)((ca)source).afp());
			break;
		case 17:
			SetValue((long)((SByteValue)source).GetValue());
			break;
		case 16:
			SetValue((long)((an)source).abl());
			break;
		case 3:
			SetValue((long)((hq)source).bdb());
			break;
		case 13:
			SetValue(((Int64Value)source).GetValue());
			break;
		case 14:
			SetValue((long)((fx)source).axc());
			break;
		case 19:
			SetValue(Convert.ToInt64((object)((cn)source).agn()));
			break;
		case 7:
			SetValue(Convert.ToInt64(((cb)source).afr()));
			break;
		case 0:
			SetValue((long)((ct)source).ahk());
			break;
		case 20:
			// Read as ulong and then cast, so values above long.MaxValue wrap to negatives.
			SetValue((long)(ulong)((gf)source).axv());
			break;
		case 22:
			SetValue((long)((cj)source).agh());
			break;
		case 8:
			SetValue((long)((h)source).pp());
			break;
		default:
			// Any code not listed above is rejected, including 23.
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
