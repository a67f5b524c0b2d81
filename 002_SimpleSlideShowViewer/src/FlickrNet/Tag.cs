/*
 * Holds one tag's text and its count, taken from an XML node or from given values.
 */
using System;
using System.Xml;

namespace FlickrNet
{
	public class Tag
	{
		string _tagName;
		int _count;

		public string TagName { get { return _tagName; } }
		public int Count { get { return _count; } }

		internal Tag(XmlNode node)
		{
			// Without a count attribute, Count stays 0.
			if (node.Attributes["count"] != null)
			{
				_count = Convert.ToInt32(node.Attributes["count"].Value);
			}
			_tagName = node.InnerText;
		}

		internal Tag(string tagName, int count)
		{
			_tagName = tagName;
			_count = count;
		}
	}
}
