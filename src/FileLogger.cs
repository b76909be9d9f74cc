/*
 * Sends every log level to one text file per day, with each line stamped with the current time.
 * The file is opened lazily on the first write and appended to. Close flushes and releases it, and
 * a later write reopens the file named for that day.
 */
using System;
using System.IO;
using UnityEngine;
using Shared.UnityDebug;
using SharedEngine;

public class FileLogger
 : ILogger 
{
	public void
	Error(string message)
	{
		Write( message );
	}
	
	public void
	Warning(string message)
	{
		Write( message );
	}
	
	public void
	Info(string message)
	{
		Write( message );
	}
	
	public void
	Always(string message)
	{
		Write( message );
	}
	
	public void
	Desc(string message)
	{
		Write( message );
	}
	
	public void
	Break()
	{	
	}
	
	public void
	Close()
	{
		if( null == m_textWriter )
		{
			return;
		}

		lock( m_textWriter )			
		{
			m_textWriter.Flush();
			m_textWriter.Close();
			// Clearing the writer makes the next Write open the file again.
			m_textWriter = null;
		}
	}
	
	private void
	Write(object log)
	{
		if( null == m_textWriter )
		{
			string dir = Util.GetDataPath( "Log/" );
			if( Directory.Exists( dir ) == false )
			{
				Directory.CreateDirectory( dir );
			}
			
			// The format gives names such as Log_{year}_{month}_{day}.txt under the data path's
			// Log folder; month and day are not zero-padded.
			string filename = string.Format( m_filenameFormat, new object[] { dir, DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day } );
			// OpenOrCreate followed by a seek to the end appends to an existing file for the same
			// day instead of overwriting it.
			FileStream fileStream = new FileStream( filename, FileMode.OpenOrCreate );
			fileStream.Seek( 0, SeekOrigin.End );
			m_textWriter = new StreamWriter( fileStream );
		}

		lock( m_textWriter )
		{
			m_textWriter.WriteLine( string.Format("[{0}] {1}", DateTime.Now, log ) );
			// Flushing after every line keeps the file current even if Close is never called.
			m_textWriter.Flush();
		}
	}
	
	TextWriter 	m_textWriter = null;
	string		m_filenameFormat = "{0}Log_{1}_{2}_{3}.txt";
};
