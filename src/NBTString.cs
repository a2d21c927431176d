/*
 * Wraps a string as an NBT element of type String. ToString returns the raw value, equality and
 * hashing compare Value by content, and Read and Write move it through the DataInput and
 * DataOutput String methods. A string converts implicitly into a new element.
 */
using System;
using JetBrains.Annotations;

public class NBTString : NBTElement
{
    public const int Flag = 256;

    public override NBTType Type
    {
        get
        {
            return NBTType.String;
        }
    }

    public string Value { get; set; }

    public NBTString()
    {
    }

    public NBTString(string value)
    {
        this.Value = value;
    }

    public override string ToString()
    {
        return this.Value;
    }

    public static implicit operator NBTString(string value)
    {
        return new NBTString(value);
    }

    /// <summary>
    /// The same reference returns true at once. Any other type, or null, returns false.
    /// String.Equals compares ordinally and is case-sensitive.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (!object.ReferenceEquals((object) this, obj))
        {
            NBTString nbtString = obj as NBTString;
            if (nbtString != null)
                return this.Value.Equals(nbtString.Value);
            return false;
        }
        return true;
    }

    public override int GetHashCode()
    {
        // A null Value throws here and in Equals.
        return this.Value.GetHashCode();
    }

    public override void Read(DataInput data)
    {
        this.Value = data.String();
    }

    public override void Write(DataOutput data)
    {
        data.String(this.Value);
    }

    public override NBTElement Copy()
    {
        return (NBTElement) new NBTString(this.Value);
    }
}
