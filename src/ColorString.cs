/*
 * Recognises, strips and parses inline colour tags of the form '#', six hex digits, '#'.
 * IsColorString tests whether a string starts with such a tag, RemoveColorString deletes every
 * tag, and GetColorFromString turns the hex digits into a Unity colour.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class ColorString
{
	public static bool IsColorString( string colorString )
	{
		if( colorString.Length < 8 )
		{
			return false;
		}

		if( '#' != colorString[0] || '#' != colorString[7] )
		{
			return false;
		}

		// Removing every '#' brings the six digits to the front for the anchored match, so
		// "#FF8000#Hi" becomes "FF8000Hi".
		colorString = colorString.Replace( "#", "" );		

		// The first six characters left after removing '#' must be hex digits.
		return Regex.IsMatch( colorString, "^[a-fA-F0-9]{6}" );
	}

	public static string RemoveColorString( string plain )
	{
		return Regex.Replace( plain, "#[a-fA-F0-9]{6}#", "" );
	}

	public static Color GetColorFromString( string colorString )
	{
    	Color	pcolor = Color.black;

		colorString = colorString.Replace( "#", "" );

        string	chr = colorString.Substring( 0, 2 );
        string	chg = colorString.Substring( 2, 2 );
		string	chb = colorString.Substring( 4, 2 );

        // Each pair is read as base 16 and scaled to 0..1, so "#FF8000#" gives r 1, g 128/255
        // (about 0.502) and b 0; alpha stays 1 from Color.black.
        pcolor.r = Convert.ToInt32( chr, 16 ) / 255.0f;
        pcolor.g = Convert.ToInt32( chg, 16 ) / 255.0f;
    	pcolor.b = Convert.ToInt32( chb, 16 ) / 255.0f;      	

		return ( pcolor );
	}
}
