/*
 * The XML log model that LogEntry.ToXmlEntry writes into, backed by System.Xml. An appType wraps one
 * app element of an XmlDocument; each member of a type appends child elements of its own name.
 * Only writing is modelled: there is no schema, validation or reading back of log files.
 */
using System;
using System.Globalization;
using System.Xml;

namespace CentralError {

    /// <summary>
    /// Appends child elements of one name under a parent element and wraps each new one.
    /// </summary>
    public class ElementList<T> {
        private readonly XmlNode _parent;
        private readonly string _name;
        private readonly Func<XmlElement, T> _wrap;

        internal ElementList(XmlNode parent, string name, Func<XmlElement, T> wrap) {
            _parent = parent;
            _name = name;
            _wrap = wrap;
        }

        public T Append() {
            XmlElement element = _parent.OwnerDocument.CreateElement(_name, _parent.NamespaceURI);
            _parent.AppendChild(element);
            return _wrap(element);
        }
    }

    /// <summary>
    /// One element whose text is its value; numbers are written with the invariant culture, and a
    /// null or empty value leaves the element empty.
    /// </summary>
    public class ElementValue<T> {
        private readonly XmlElement _element;

        internal ElementValue(XmlElement element) {
            _element = element;
        }

        public T Value {
            set {
                // An empty text node would be indented into whitespace when the document is saved.
                string text = Convert.ToString(value, CultureInfo.InvariantCulture);
                if (text.Length > 0)
                    _element.InnerText = text;
                else
                    _element.IsEmpty = true;
            }
        }
    }

    /// <summary>
    /// One app element of a log document, holding its log entries.
    /// </summary>
    public class appType {
        public readonly ElementList<logentryType> logentry;

        public appType(XmlNode node) {
            logentry = new ElementList<logentryType>(node, "logentry", element => new logentryType(element));
        }
    }

    /// <summary>
    /// One logentry element. Type and severity hold numbers; type2 writes the element "type".
    /// </summary>
    public class logentryType {
        public readonly ElementList<ElementValue<string>> title, utcTstamp, id, tag, module, method, message, stack, step, site;
        public readonly ElementList<ElementValue<int>> type2, severity;

        internal logentryType(XmlNode node) {
            title = Values<string>(node, "title");
            utcTstamp = Values<string>(node, "utcTstamp");
            id = Values<string>(node, "id");
            type2 = Values<int>(node, "type");
            tag = Values<string>(node, "tag");
            module = Values<string>(node, "module");
            method = Values<string>(node, "method");
            message = Values<string>(node, "message");
            stack = Values<string>(node, "stack");
            severity = Values<int>(node, "severity");
            step = Values<string>(node, "step");
            site = Values<string>(node, "site");
        }

        private static ElementList<ElementValue<T>> Values<T>(XmlNode node, string name) {
            return new ElementList<ElementValue<T>>(node, name, element => new ElementValue<T>(element));
        }
    }
}
