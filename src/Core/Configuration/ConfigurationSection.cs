/*
 * Reads an XML configuration element as nested sections: each child element becomes a section in
 * turn, and attributes come straight from the element. Sections hold only their element and are
 * made anew on each access.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace BrariVan.Core.Configuration
{
    /// <summary>
    /// An element of Service.config: its child elements are its parameters, each a section too.
    /// </summary>
    public class ConfigurationSection
    {
        private readonly XElement _element;

        public ConfigurationSection(XElement element)
        {
            _element = element;
        }

        public IEnumerable<ConfigurationSection> Parameters
        {
            // Lazy: each enumeration wraps the child elements again, in document order.
            get { return _element.Elements().Select(e => new ConfigurationSection(e)); }
        }

        public ConfigurationSection GetParameter(string name)
        {
            // With no child of that name, the section wraps null and its later calls throw.
            return new ConfigurationSection(_element.Element(name));
        }

        public XAttribute GetAttribute(string name)
        {
            // Null when the element has no such attribute.
            return _element.Attribute(name);
        }
    }
}
