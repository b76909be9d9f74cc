/*
 * Stores an int through the CryptoDataSource base by converting it to and from 4-byte arrays with
 * BitConverter. Reading Value uses the clone stream, and setting Value writes the clone stream
 * first and then assigns Origin, so both byte streams receive the same number.
 */
using System;
using System.Text;
using Shared.Security;

public sealed class CryptoInt : CryptoDataSource<int>
{
    public CryptoInt(int initValue)
    {
        Value = initValue;
    }

    protected override int Origin
    {
        get
        {
            byte[] stream = ReadOriginStream();
            return BitConverter.ToInt32(stream, 0);
        }
        set
        {
            byte[] stream = BitConverter.GetBytes(value);
            WriteOriginStream(stream);
        }
    }
    protected override int Value
    {
        get
        {
            byte[] stream = ReadCloneStream();
            return BitConverter.ToInt32(stream, 0);
        }
        set
        {
            byte[] stream = BitConverter.GetBytes(value);
            WriteCloneStream(stream);
            Origin = value;
        }
    }

    protected override int DataSize
    {
        get { return sizeof(int); }
    }
}
