/*
 * Loads a product table mapping id to name from XML into static storage. The serializer's instance
 * properties fill the static members that lookups read.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

public class ProductProperty
{
	[XmlAttribute("ID")]
	public int id;
	[XmlAttribute("Name")]
	public string name;
}

[XmlRoot("ProductTable")]
public class ProductTable
{
	public static int Count
	{
		get 
		{
			return s_productList.Count; 
		}
	}

	static string s_appName = string.Empty;
	public static string AppName 
	{
		get { return s_appName; }
	}

	/// <summary>
	/// Setting this during deserialization replaces the shared app name for every reader.
	/// </summary>
	[XmlAttribute("AppName")]
	public string AppNameInternal 
	{
		get { return s_appName; }
		set { s_appName = value; }
	}
	
	[XmlArray("Products"), XmlArrayItem("Product")]
	public ProductProperty[] ProductProperties
	{
		// This returns a new array each time, so changes to it do not reach the table.
		get { return s_productList.ToArray () ; } 
		set { s_productList = new List<ProductProperty> (value ) ; } 
	}

	static List<ProductProperty> s_productList = new List<ProductProperty>();
	public static string GetProperty(int id)
	{
		ProductProperty productProperty = s_productList.Find (
			rhs => rhs.id == id);
		if (productProperty != null)
			return productProperty.name;
		// Unknown ids yield an empty string.
		return string.Empty;
	}
}
