/// <summary>
/// Mutable holder pairing an int value with an enabled flag; they start as 0 and false and change
/// only through their setters.
/// </summary>
internal sealed class ValueFlag
{
	private int _value;

	private bool _enabled;

	public ValueFlag()
	{
	}

	public int GetValue()
	{
		return _value;
	}

	public void SetValue(int value)
	{
		_value = value;
	}

	public bool IsEnabled()
	{
		return _enabled;
	}

	public void SetEnabled(bool value)
	{
		_enabled = value;
	}
}
