/*
 * Two concrete encrypted values: a float stored as 4 bytes and a long stored as 8 bytes, both
 * converted with BitConverter in the machine's byte order.
 */
using System;

namespace Shared.Data
{
    public sealed class CryptoFloat : CryptoDataSource<float>
    {
        public CryptoFloat(float initValue)
        {
            // Goes through the Value setter, which writes the clone and then Origin, so both
            // copies start equal.
            this.Value = initValue;
        }

        protected override int DataSize
        {
            get { return 4; }
        }

        protected override float Origin
        {
            get
            {
                byte[] stream = ReadOriginStream();
                // ReadOriginStream returns the shared scratch buffer, so the float is taken from
                // its first 4 bytes before any other read.
                float result = BitConverter.ToSingle(stream, 0);

                return result;
            }
            set
            {
                byte[] stream = BitConverter.GetBytes(value);
                WriteOriginStream(stream);
            }
        }

        protected override float Value
        {
            get
            {
                byte[] stream = ReadCloneStream();
                float result = BitConverter.ToSingle(stream, 0);

                return result;
            }
            set
            {
                byte[] stream = BitConverter.GetBytes(value);
                WriteCloneStream(stream);
                
                // Origin is written after the clone so both copies hold the same value. Skipping
                // it would make the next Data read see a mismatch.
                this.Origin = value;
            }
        }
    }
}

public sealed class CryptoInt64 : CryptoDataSource<long>
{
    public CryptoInt64(long initValue)
    {
        this.Value = initValue;
    }

    protected override int DataSize
    {
        // Fixed 8 bytes, inside the 4-to-16 range that the base class checks.
        get { return 8; }
    }

    protected override long Origin
    {
        get
        {
            byte[] stream = ReadOriginStream();
            long result = BitConverter.ToInt64(stream, 0);

            return result;
        }
        set
        {
            byte[] stream = BitConverter.GetBytes(value);
            WriteOriginStream(stream);
        }
    }

    protected override long Value
    {
        get
        {
            byte[] stream = ReadCloneStream();
            long result = BitConverter.ToInt64(stream, 0);

            return result;
        }
        set
        {
            byte[] stream = BitConverter.GetBytes(value);
            WriteCloneStream(stream);

            this.Origin = value;
        }
    }
}
