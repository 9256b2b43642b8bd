/*
 * Wraps one XML element that describes a server and answers the NoxServer properties by reading
 * its attributes and its players/player children on every access, with nothing cached. The "type"
 * attribute decides which case applies: when it equals "Lobby", game-only properties return fixed
 * defaults instead of reading attributes. Users yields a NoxPlayerXml for each player element, and
 * Creator scans those wrappers. A missing attribute or a malformed number surfaces as an exception
 * from the lookup or parse.
 */
using System.Collections.Generic;
using System.Net;
using System.Xml.Linq;

namespace MelreRel.Query.Xml
{
    public class NoxServerXml : NoxServer
    {
        /// <summary>
        /// Every property reads this element again, so later changes to it show up in later reads.
        /// </summary>
        public XElement Element { get; private set; }

        public NoxServerXml(XElement element)
        {
            Element = element;
        }

        public IEnumerable<NoxPlayerXml> Users
        {
            get
            {
                // Lazily yields; each enumeration walks the players element again and creates new
                // wrappers that hold this server as their parent.
                foreach (XElement player in Element.Element("players").Elements("player"))
                    yield return new NoxPlayerXml(this, player);
            }
        }

        #region Overriding

        public override bool IsGameServer
        {
            get { return (Element.Attribute("type").Value != "Lobby"); }
        }
        public override string Name
        {
            get { return Element.Attribute("name").Value; }
        }
        public override string Channel
        {
            get { return Element.Attribute("channel").Value; }
        }
        public override string Creator
        {
            get
            {
                // Returns the first user in document order whose rank is exactly "@"; an empty
                // list or no match gives null.
                foreach (NoxPlayerXml user in Users)
                    if (user.Rank == "@")
                        return user.Name;
                return null;
            }
        }
        public override string GameType
        {
            get { return Element.Attribute("type").Value; }
        }
        public override int PlayersCount
        {
            // A lobby reports its user count instead, so numusers="5" on a lobby gives 5.
            get { return (IsGameServer) ? (int.Parse(Element.Attribute("players").Value)) : (UsersCount); }
        }
        public override int UsersCount
        {
            get { return int.Parse(Element.Attribute("numusers").Value); }
        }
        public override int MaxPlayers
        {
            // A lobby gives -1 here, the same value MaxPing returns for a lobby.
            get { return (IsGameServer) ? (int.Parse(Element.Attribute("maxplayers").Value)) : (-1); }
        }
        public override string[] Players
        {
            get
            {
                var players = new List<string>();
                foreach (XElement player in Element.Element("players").Elements("player"))
                    players.Add(player.Attribute("name").Value);
                return players.ToArray();
            }
        }
        public override string Access
        {
            get { return (IsGameServer) ? (Element.Attribute("access").Value) : "Open"; }
        }
        public override string MapName
        {
            get { return (IsGameServer) ? (Element.Attribute("mapname").Value) : (null); }
        }
        public override IPAddress IP
        {
            get { return (IsGameServer) ? (IPAddress.Parse(Element.Attribute("ip").Value)) : (IPAddress.None); }
        }
        public override string Resolution
        {
            // A lobby gives the text form of the default Resolution value.
            get { return (IsGameServer) ? (Element.Attribute("resolution").Value) : (default(Resolution).ToString()); }
        }
        public override Classes AllowedClasses
        {
            get
            {
                if (IsGameServer)
                {
                    var c = Classes.None;
                    // Only each child's element name is tested, so any other name leaves c
                    // unchanged; warrior and conjurer children give All without those two flags.
                    foreach (XElement disallowed in Element.Element("disallowedclasses").Elements())
                    {
                        if (disallowed.Name == "warrior") c |= Classes.Warrior;
                        if (disallowed.Name == "wizard") c |= Classes.Wizard;
                        if (disallowed.Name == "conjurer") c |= Classes.Conjurer;
                    }
                    // Inverts the disallowed set within All, so no flag outside it can come back;
                    // an empty disallowedclasses element yields All.
                    return Classes.All & ~c;
                }
                // A lobby allows every class without reading disallowedclasses.
                return Classes.All;
            }
        }
        public override int MinPing
        {
            // For a lobby, MinPing and LessonLimit return 0 here and TimeLimit below does the
            // same.
            get { return (IsGameServer) ? (int.Parse(Element.Attribute("minping").Value)) : (0); }
        }
        public override int MaxPing
        {
            get { return (IsGameServer) ? (int.Parse(Element.Attribute("maxping").Value)) : (-1); }
        }
        public override int LessonLimit
        {
            get { return (IsGameServer) ? (int.Parse(Element.Attribute("lessonlimit").Value)) : (0); }
        }
        public override int TimeLimit
        {
            get { return (IsGameServer) ? (int.Parse(Element.Attribute("timelimit").Value)) : (0); }
        }

        #endregion
    }
}
