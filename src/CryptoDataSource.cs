/*
 * Keeps a value of type T only in encrypted form, held twice: once as an origin copy and once as a
 * clone copy. Each copy is a 16-byte buffer encrypted with AES through CryptoStreamCreator, using
 * a key and IV that KeyIV gives for that buffer. Subclasses define DataSize and convert T to bytes
 * and back, and their Value setter writes the clone first and then Origin. Reading Data decrypts
 * both copies and calls the static CryptoValue.s_checker when they differ. Outside writes go
 * through the lazily built Delegator, whose setter and getter wrap SetData and GetData.
 */
using System;
using System.IO;
using Shared.Security;
using Shared.UnityDebug;
using System.Security.Cryptography;

public abstract class CryptoDataSource<T> : CryptoValue
{
    /// <summary>
    /// Exactly one AES block. The zero-padded ciphertext of a DataSize value must fit here, because
    /// a MemoryStream built on an existing array cannot grow.
    /// </summary>
    const int StreamSize = 16;
    const int MinDataSize = 4;

    private Shared.Data.DataDelegator<T> m_dataDelegator = null;
    /// <summary>
    /// Set by either write method. GetData and the read-side checks depend on it.
    /// </summary>
    private bool m_isWrited = false;
    protected byte[] m_originStream = new byte[CryptoDataSource<T>.StreamSize];
    protected byte[] m_cloneStream = new byte[CryptoDataSource<T>.StreamSize];
	/// <summary>
	/// Scratch buffer shared by both read methods and returned to callers, so a result must be
	/// converted before the next read overwrites it.
	/// </summary>
	private byte[] m_stream;
    
    #region (Abstract Function)

    protected abstract T Value { get; set; }
	protected abstract T Origin { get; set; }

	protected abstract int DataSize { get; }
    
    #endregion

    #region (Public Property)

    public Shared.Data.DataDelegator<T> Delegator
    {
        get
        {
            if (m_dataDelegator == null)
            {
                m_dataDelegator = new Shared.Data.DataDelegator<T>(new Shared.Data.DataSetter<T>(this.SetData), new Shared.Data.DataGetter<T>(this.GetData));
            }
            return m_dataDelegator;
        }
    }


    public T Data
    {
        get
        {
            T value =this.Value;
            // A mismatch between the decrypted clone and origin goes to s_checker, but the clone's
            // value is still returned. s_checker must be assigned before a mismatch can occur,
            // since invoking a null delegate throws.
            if (!this.Origin.Equals(value))
            {
                CryptoValue.s_checker();
            }
            return value;
        }
        set
        {
            this.Delegator.SetData(value, true);
        }
    }


    public byte[] CryptoStream
    {
        get { return m_cloneStream; }
    }
	#endregion

	public CryptoDataSource()
	{
		// DataSize is an override called from the base constructor, so it runs before the subclass
		// constructor body and must not depend on subclass fields.
		m_stream = new byte[DataSize];
	}

    #region (Delegator Function)
    private T GetData()
    {
        // Before any write, this returns default(T) instead of decrypting a buffer that was never
        // filled.
        if (!m_isWrited)
            return default(T);
        
        return this.Value;
    }
    
    private bool SetData(T value)
    {
        this.Value = value;
        return true;
    }

    #endregion

    #region (Don't Use this function..!)
    protected byte[] ReadOriginStream()
    {
        // Log.Error only reports when its condition is false and then returns, so decryption goes
        // ahead regardless.
        Log.Error(true == m_isWrited, "(CryptoDataSource.ReadStream) Writing 된적이 없는 데이타를 읽으려 합니다. 미쳤군요.");

        MemoryStream mStream = new MemoryStream(m_originStream);
        byte[] key = null;
        byte[] iv = null;

        KeyIV.RetrieveKey(m_originStream, out key, out iv);

        CryptoStream cStream = CryptoStreamCreator.CreateCryptoStream(mStream, CryptoStreamMode.Read, key, iv);

        int length = DataSize;
        Log.Error((length <= CryptoDataSource<T>.StreamSize), "(CryptoDataSource.ReadStream) DataSize는 당연히 StreamSize 보다는 작을때만 이 클래스가 유효하답니다. 돌았군요.");
        Log.Error((length >= CryptoDataSource<T>.MinDataSize), "(CryptoDataSource.ReadStream) DataSize는 당연히 MinDataSize 보다는 커야 암호화가 가능하답니다. 돌았군요.");

        // Only DataSize bytes are taken and the rest of the block is zero padding: a 4-byte float
        // decrypts to 16 bytes, 12 of them zeros.
        cStream.Read(m_stream, 0, DataSize);
        cStream.Close();

        return m_stream;
    }

    protected void WriteOriginStream(byte[] stream)
    {
        Log.Error(DataSize == stream.Length, "(CryptoDataSource.WriteStream) DataSize와 stream의 Length는 같아야만 합니다. DataSize가 이상하게 구현되어 있을 가능성이 큽니다.");

        m_isWrited = true;

        byte[] key = null;
        byte[] iv = null;

        KeyIV.RetrieveKey(m_originStream, out key, out iv);
        MemoryStream mStream = new MemoryStream(m_originStream);
        CryptoStream cStream = CryptoStreamCreator.CreateCryptoStream(mStream, CryptoStreamMode.Write, key, iv);

        cStream.Write(stream, 0, DataSize);
        // Close flushes the final padded block into m_originStream. Without it the buffer would
        // not receive the ciphertext. For DataSize 8, the 8 bytes plus 8 zero bytes become one
        // 16-byte block.
        cStream.Close();
    }

    protected byte[] ReadCloneStream()
    {
        Log.Error(true == m_isWrited, "(CryptoDataSource.ReadStream) Writing 된적이 없는 데이타를 읽으려 합니다. 미쳤군요.");

        MemoryStream mStream = new MemoryStream(m_cloneStream);
        byte[] key = null;
        byte[] iv = null;

        KeyIV.RetrieveKey(m_cloneStream, out key, out iv);

        CryptoStream cStream = CryptoStreamCreator.CreateCryptoStream(mStream, CryptoStreamMode.Read, key, iv);

        int length = DataSize;
        Log.Error((length <= CryptoDataSource<T>.StreamSize), "(CryptoDataSource.ReadStream) DataSize는 당연히 StreamSize 보다는 작을때만 이 클래스가 유효하답니다. 돌았군요.");
        Log.Error((length >= CryptoDataSource<T>.MinDataSize), "(CryptoDataSource.ReadStream) DataSize는 당연히 MinDataSize 보다는 커야 암호화가 가능하답니다. 돌았군요.");

        cStream.Read(m_stream, 0, DataSize);

        cStream.Close();

        return m_stream;
    }
    protected void WriteCloneStream(byte[] stream)
    {
        Log.Error(DataSize == stream.Length, "(CryptoDataSource.WriteStream) DataSize와 stream의 Length는 같아야만 합니다. DataSize가 이상하게 구현되어 있을 가능성이 큽니다.");

        m_isWrited = true;

        byte[] key = null;
        byte[] iv = null;

        // Same steps as WriteOriginStream, but on the clone buffer with the key and IV retrieved
        // for that buffer.
        KeyIV.RetrieveKey(m_cloneStream, out key, out iv);
        MemoryStream mStream = new MemoryStream(m_cloneStream);
        CryptoStream cStream = CryptoStreamCreator.CreateCryptoStream(mStream, CryptoStreamMode.Write, key, iv);

        cStream.Write(stream, 0, DataSize);

        cStream.Close();
    }
    #endregion
}
