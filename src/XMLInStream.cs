using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

/// <summary>
/// Reads an XML text element by element. It starts at the root; Start enters a child, End goes
/// back up, List visits each child of a name, and Attribute reads the current element.
/// </summary>
public class XMLInStream
{
	private readonly Stack<XElement> elements = new Stack<XElement>();

	public XMLInStream(string xml)
	{
		elements.Push(XDocument.Parse(xml).Root);
	}

	private XElement Current
	{
		get { return elements.Peek(); }
	}

	public bool Has(string tag)
	{
		return Current.Element(tag) != null;
	}

	/// <summary>
	/// Enters the first child named tag.
	/// </summary>
	public XMLInStream Start(string tag)
	{
		elements.Push(Current.Element(tag));
		return this;
	}

	public XMLInStream End()
	{
		elements.Pop();
		return this;
	}

	/// <summary>
	/// Calls callback once per child named tag, in document order, with the stream on that child.
	/// </summary>
	public XMLInStream List(string tag, Action<XMLInStream> callback)
	{
		foreach (XElement element in Current.Elements(tag))
		{
			elements.Push(element);
			callback(this);
			elements.Pop();
		}
		return this;
	}

	public XMLInStream Attribute(string name, out string value)
	{
		value = Current.Attribute(name).Value;
		return this;
	}

	public XMLInStream Attribute(string name, out int value)
	{
		value = int.Parse(Current.Attribute(name).Value, CultureInfo.InvariantCulture);
		return this;
	}

	public XMLInStream Attribute(string name, out long value)
	{
		value = long.Parse(Current.Attribute(name).Value, CultureInfo.InvariantCulture);
		return this;
	}

	public XMLInStream Attribute(string name, out float value)
	{
		value = float.Parse(Current.Attribute(name).Value, CultureInfo.InvariantCulture);
		return this;
	}

	public XMLInStream Attribute(string name, out bool value)
	{
		value = bool.Parse(Current.Attribute(name).Value);
		return this;
	}
}
