/// <summary>
/// Mutable hs subclass holding a flag byte, a name, a head and a tail cf, and two cf arrays. Each
/// value is read and replaced through its own getter and setter with no checks, and the overridden
/// member always returns 0.
/// </summary>
internal sealed class CompositeMessage : hs
{
	private byte _flags;

	private cf _head;

	private string _name;

	private cf[] _items;

	private cf[] _extraItems;

	private cf _tail;

	public CompositeMessage()
	{
	}

	public byte GetFlags()
	{
		return _flags;
	}

	public void SetFlags(byte value)
	{
		_flags = value;
	}

	/// <summary>
	/// Tests bit 0, while IsSecondFlagSet tests bit 1, so flags 3 sets both and flags 2 sets only
	/// the second.
	/// </summary>
	public bool IsFirstFlagSet()
	{
		return (GetFlags() & 1) != 0;
	}

	public bool IsSecondFlagSet()
	{
		return (GetFlags() & 2) != 0;
	}

	public cf GetHead()
	{
		return _head;
	}

	public void SetHead(cf value)
	{
		_head = value;
	}

	public string GetName()
	{
		return _name;
	}

	public void SetName(string value)
	{
		_name = value;
	}

	public cf[] GetItems()
	{
		return _items;
	}

	public void SetItems(cf[] value)
	{
		_items = value;
	}

	public cf[] GetExtraItems()
	{
		return _extraItems;
	}

	public void SetExtraItems(cf[] value)
	{
		_extraItems = value;
	}

	public cf GetTail()
	{
		return _tail;
	}

	public void SetTail(cf value)
	{
		_tail = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override byte __nb33faf4983c1b9df9c7a8f58()
	{
		return 0;
	}
}
