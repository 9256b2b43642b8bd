/*
 * Presents one IRC channel as a NoxServer, either a game or a lobby. It is built from two protocol
 * messages assigned after construction: Server, a 327 line or a 326 line for a game, and
 * optionally Users, a 353 name list. IsGameServer checks which kind Server holds. Each getter then
 * reads a field from the game's decoded topic or falls back to a fixed lobby value, such as
 * "Lobby", "Open", 0 or -1. Most getters dereference Server, so it must be assigned before they
 * are read.
 */
using System.Linq;
using MelreRel.Query.Irc.Protocol;

namespace MelreRel.Query.Irc
{
    public class NoxServerIrc : NoxServer
    {
        /// <summary>
        /// Holds 53 lobby names, indexed by the Id that NoxMessage327 parses from a
        /// "#Lob_&lt;game&gt;_&lt;id&gt;" channel. A channel without that form leaves Id at 0 and
        /// so maps to the first name.
        /// </summary>
        private static string[] lobbyNames = new string[] {
            "Brin", "Ix", "Dun Mir", "Galava", "Grok Torr", "Crossroads", "Wizards Tower", "Smugglers Den",
            "Hideout", "Graveyard", "The Gauntlet", "Hero's Hall", "Fortress", "Temple of Ix", "Forest Glen",
            "Grotto", "Urchin Den", "Meadowlands", "Wastelands", "Mana Mines", "Ogre Outpost", "Dismal Swamp",
            "Town Square", "The Dungeon", "Orchards", "Tavern", "Max's Inn", "Nomad Camp", "The War Room",
            "The Armory", "Catacombs", "Ancient City", "Wine Cellar", "The Sewers", "The Library", "Den of Vice",
            "Gypsy Tent", "Guild Museum", "Pixie Vale", "Trader Camp", "Rogues Den", "Town Gates", "Sacred Haven",
            "Magic Shop", "Apothecary", "Mages Guild", "Underworld", "Laboratory", "Torture Room", "Sanctuary",
            "Marketplace", "Town Market", "Trollhollow",
        };

        public NoxMessage327 Server { get; set; }

        public NoxMessage353 Users { get; set; }

        public override bool IsGameServer
        {
            // NoxMessage326 derives from NoxMessage327, so a Server property typed as 327 can hold
            // either kind, and the runtime type decides.
            get { return Server is NoxMessage326; }
        }

        public NoxMessage326 GameServer
        {
            get { return Server as NoxMessage326; }
        }

        public override string Name
        {
            // A game takes its name from topic bytes 20 to 34. A lobby looks up its Id in the
            // table, so "#Lob_1_3" gives Id 3 and the name "Galava".
            get { return IsGameServer ? GameServer.Name : lobbyNames[Server.Id]; }
        }

        public override string Channel
        {
            get { return Server.Channel; }
        }

        public override string Creator
        {
            // For a game, the creator is cut out of a channel of the form "#<user>'s_game". A
            // lobby has no creator and returns null.
            get { return IsGameServer ? GameServer.Creator : null; }
        }

        public override string GameType
        {
            get { return IsGameServer ? GameServer.Type.ToString() : "Lobby"; }
        }

        public override int PlayersCount
        {
            // A lobby has no player field, so it reports its user count, which comes from the
            // numusers field of the 327 line.
            get { return IsGameServer ? GameServer.Players : UsersCount; }
        }

        public override int UsersCount
        {
            get { return Server.NumUsers; }
        }

        public override int MaxPlayers
        {
            get { return IsGameServer ? GameServer.MaxPlayers : -1; }
        }

        public override string[] Players
        {
            get
            {
                // Returns an empty array until a 353 list is assigned. Only the names are
                // returned, and the '@' or '+' rank is dropped.
                return Users == null ?
                    new string[] { } :
                    Users.Users.Select(u => u.Name).ToArray();
            }
        }

        public override string Access
        {
            get { return IsGameServer ? GameServer.Access.ToString() : "Open"; }
        }

        public override string MapName
        {
            get { return IsGameServer ? GameServer.MapName : null; }
        }

        public override System.Net.IPAddress IP
        {
            get { return IsGameServer ? GameServer.IP : System.Net.IPAddress.None; }
        }

        public override string Resolution
        {
            // For a lobby, a default Resolution has width and height 0, so this returns "0x0".
            get { return (IsGameServer ? GameServer.CreatorResolution : new Query.Resolution()).ToString(); }
        }

        public override Classes AllowedClasses
        {
            // The topic stores the classes that are not allowed, so masking them out of All gives
            // the allowed set.
            get { return IsGameServer ? Classes.All & ~GameServer.DisallowedClasses : Classes.All; }
        }

        public override int MinPing
        {
            get { return IsGameServer ? GameServer.MinPing : 0; }
        }

        public override int MaxPing
        {
            // Lobbies report -1 here and for MaxPlayers. They report 0 for MinPing, LessonLimit
            // and TimeLimit.
            get { return IsGameServer ? GameServer.MaxPing : -1; }
        }

        public override int LessonLimit
        {
            get { return IsGameServer ? GameServer.LessonLimit : 0; }
        }

        public override int TimeLimit
        {
            get { return IsGameServer ? GameServer.TimeLimit : 0; }
        }
    }
}
