using System.Collections.Generic;
using System.Linq;
using MelreRel.Query.Irc.Protocol;

namespace MelreRel.Query.Irc
{
    /// <summary>
    /// Asks the server list where the chat server is, then lists the chat server's channels and
    /// the users in each.
    /// </summary>
    public class NoxClientIrc : NoxClient
    {
        private const string Nick = "MelreRel";

        private readonly string host;
        private readonly int port;

        public NoxClientIrc(string host, int port)
        {
            this.host = host;
            this.port = port;
        }

        public override bool GetServers(out Dictionary<string, NoxServer> servers, out Dictionary<string, NoxPlayer> users)
        {
            NoxMessage605 chat;
            using (var list = new IrcClient(host, port))
            {
                list.WriteLine("whereto");
                chat = (NoxMessage605)ReadUntil(list, 605).Last();
                list.Quit();
            }

            servers = new Dictionary<string, NoxServer>();
            users = new Dictionary<string, NoxPlayer>();
            using (var irc = new IrcClient(chat.HostName, chat.Port))
            {
                irc.WriteLine("NICK " + Nick);
                irc.WriteLine("USER " + Nick + " 0 * :" + Nick);

                // A game's 326 is a 327 too.
                irc.WriteLine("LIST");
                foreach (var channel in ReadUntil(irc, 323).OfType<NoxMessage327>())
                    servers[channel.Channel] = new NoxServerIrc { Server = channel };

                foreach (NoxServerIrc server in servers.Values)
                {
                    irc.WriteLine("NAMES " + server.Channel);
                    foreach (var names in ReadUntil(irc, 366).OfType<NoxMessage353>())
                        server.Users = names;

                    foreach (var name in server.Players)
                        users[name] = new NoxPlayerIrc(server, name);
                }

                if (users.Count > 0)
                {
                    var names = string.Join(" ", users.Keys);
                    irc.WriteLine("GETLOCALE " + names);
                    foreach (var pair in ((NoxMessage309or328)ReadUntil(irc, 309).Last()).Values)
                        ((NoxPlayerIrc)users[pair.Key]).SetLocale(pair.Value);

                    irc.WriteLine("GETCODEPAGE " + names);
                    foreach (var pair in ((NoxMessage309or328)ReadUntil(irc, 328).Last()).Values)
                        ((NoxPlayerIrc)users[pair.Key]).SetCodepage(pair.Value);
                }

                irc.Quit();
            }

            return true;
        }

        /// <summary>
        /// Reads replies up to and including the first one with the given code.
        /// </summary>
        private static IEnumerable<NoxMessage> ReadUntil(IrcClient irc, int code)
        {
            NoxMessage msg;
            do
            {
                msg = irc.ReadMessage();
                yield return msg;
            }
            while (msg.Code != code);
        }
    }
}
