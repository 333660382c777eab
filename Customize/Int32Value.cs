/*
 * c subclass holding an int that can copy from another object with the 0x17 code it passes to its
 * base, or be copied into a new one.
 */
using System;

internal sealed class Int32Value : c
{
    private int _value;

    public Int32Value() : base(0x17)
    {
    }

    public int GetValue() =>
        this._value;

    public void SetValue(int value)
    {
        this._value = value;
    }

    public override hm __n0540c093c4bba59c770d8e80(hm value)
    {
        // Runs before the code check, so a rejected source still leaves its jvm() value set here.
        this.bcs(value.jvm());
        if (value.bcs() != 0x17)
        {
            throw new ArgumentOutOfRangeException();
        }
        this.SetValue(((Int32Value)value).GetValue());
        return this;
    }

    public override hm __n848217d5785e988dcb5d07af()
    {
        Int32Value copy = new Int32Value();
        copy.SetValue(this._value);
        copy.bcs(this.jvm());
        return copy;
    }
}
