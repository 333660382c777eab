/// <summary>
/// Value type pairing an int id with a read-only kind byte. Equality, the == and != operators, the
/// hash and the text form all use only the id, so (5, 1) and (5, 2) are equal and both print as 5.
/// The kind is fixed at construction, while the id can be changed through SetId.
/// </summary>
internal struct KeyedValue
{
	private int _id;

	private readonly byte _kind;

	public KeyedValue(int id, byte kind)
		: this()
	{
		SetId(id);
		_kind = kind;
	}

	[f]
	public int GetId()
	{
		return _id;
	}

	public void SetId(int value)
	{
		_id = value;
	}

	[f]
	public byte GetKind()
	{
		return _kind;
	}

	public override bool Equals(object obj)
	{
		if (obj is KeyedValue)
		{
			KeyedValue other = (KeyedValue)obj;
			return Equals(other);
		}
		return false;
	}

	public bool Equals(KeyedValue other)
	{
		return other.GetId() == GetId();
	}

	public static bool operator ==(KeyedValue left, KeyedValue right)
	{
		return left.Equals(right);
	}

	public static bool operator !=(KeyedValue left, KeyedValue right)
	{
		return !(left == right);
	}

	public override int GetHashCode()
	{
		return GetId().GetHashCode();
	}

	public override string ToString()
	{
		return GetId().ToString();
	}
}
