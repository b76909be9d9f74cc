/*
 * Holds a gold amount and a short id, defaulting to 0 and -1.
 */
using System.Xml.Serialization;

using Shared;

public class DropInfo
{
	public int gold = 0;
	public short id = -1;
}
