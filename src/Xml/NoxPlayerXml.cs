/*
 * Represents a player backed by an XML element. Each property reads its attribute again on every
 * access, so changes to Element show up at once. A missing attribute throws
 * NullReferenceException, and a non-numeric localeid or codepage throws FormatException.
 */
using System.Xml.Linq;

namespace MelreRel.Query.Xml
{
    public class NoxPlayerXml : NoxPlayer
    {
        private readonly NoxServerXml server;

        public XElement Element { get; private set; }

        public override NoxServer Server
        {
            get { return server; }
        }

        public NoxPlayerXml(NoxServerXml server, XElement element)
        {
            Element = element;
            this.server = server;
        }

        public string Rank
        {
            get { return Element.Attribute("rank").Value; }
        }

        public override string Name
        {
            get { return Element.Attribute("name").Value; }
        }

        public override int Locale
        {
            // The value is parsed on every read, not cached.
            get { return int.Parse(Element.Attribute("localeid").Value); }
        }

        public override string LocaleName
        {
            get { return Element.Attribute("locale").Value; }
        }

        public override int Codepage
        {
            get { return int.Parse(Element.Attribute("codepage").Value); }
        }
    }
}
