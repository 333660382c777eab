/*
 * hm subclass that stores an sbyte and passes code 17 to its base. It accepts boxed numbers of
 * many types and can copy from other hm values chosen by their code.
 */
using System;

internal sealed class SByteValue : hm
{
	private sbyte _value;

	public SByteValue()
		: base(17)
	{
	}

	public sbyte GetValue()
	{
		return _value;
	}

	public void SetValue(sbyte value)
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
		// Each numeric type is cast directly, which in the default unchecked context keeps only
		// the low byte of integers: int 200 becomes -56, and 300 becomes 44.
		if (value is byte)
		{
			SetValue((sbyte)(byte)value);
		}
		else if (value is short)
		{
			SetValue((sbyte)(short)value);
		}
		else if (value is int)
		{
			SetValue((sbyte)(int)value);
		}
		else if (value is long)
		{
			SetValue((sbyte)(long)value);
		}
		else if (value is ushort)
		{
			SetValue((sbyte)(ushort)value);
		}
		else if (value is uint)
		{
			SetValue((sbyte)(uint)value);
		}
		else if (value is ulong)
		{
			SetValue((sbyte)(ulong)value);
		}
		else if (value is float)
		{
			SetValue((sbyte)(float)value);
		}
		else if (value is double)
		{
			SetValue((sbyte)(double)value);
		}
		else
		{
			// Convert.ToSByte throws OverflowException outside -128 to 127 and returns 0 for null.
			SetValue(Convert.ToSByte(value));
		}
	}

	public override hm __n848217d5785e988dcb5d07af()
	{
		SByteValue copy = new SByteValue();
		copy.SetValue(_value);
		copy.bcs(jvm());
		return copy;
	}

	public override hm __n0540c093c4bba59c770d8e80(hm source)
	{
		// Copied from the source before the code check, so a source with an unsupported code still
		// leaves this value changed when the exception is thrown.
		this.bcs(source.jvm());
		switch (source.bcs())
		{
		case 15:
			SetValue(Convert.ToSByte(((gk)source).ayq()));
			break;
		case 17:
			SetValue(((SByteValue)source).GetValue());
			break;
		case 19:
			SetValue(Convert.ToSByte((object)((cn)source).agn()));
			break;
		case 12:
			SetValue((sbyte)((ga)source).axr());
			break;
		case 26:
			SetValue((sbyte)((gh)source).ayd());
			break;
		case 1:
			SetValue((sbyte)((ca)source).afp());
			break;
		case 16:
			SetValue((sbyte)((an)source).abl());
			break;
		case 3:
			SetValue((sbyte)((hq)source).bdb());
			break;
		case 13:
			// An Int64Value source is truncated to its low byte, so 256 becomes 0.
			SetValue((sbyte)((Int64Value)source).GetValue());
			break;
		case 14:
			SetValue((sbyte)((fx)source).axc());
			break;
		case 7:
			SetValue(Convert.ToSByte(((cb)source).afr()));
			break;
		case 0:
			SetValue((sbyte)(int)((ct)source).ahk());
			break;
		case 22:
			SetValue((sbyte)((cj)source).agh());
			break;
		case 8:
			SetValue((sbyte)((h)source).pp());
			break;
		default:
			// Code 20 is handled by Int64Value but not here, so it throws.
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}
}
