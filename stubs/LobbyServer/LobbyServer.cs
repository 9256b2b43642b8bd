// A plain stand-in for the game's lobby server (its server list and its chat server), not a
// rebuild of it. It serves the lobbies, games and players of an XML listing, as NoxClientXml
// reads it, on 127.0.0.1, to one client after another. It answers whereto, LIST, NAMES,
// GETLOCALE, GETCODEPAGE and QUIT, and ignores every other command. Fields that the listing
// does not hold (a game's number, its channel type, a name list's two numbers, the resolution
// limit flag) are sent as 0.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using MelreRel.Query.Irc.Protocol;
using MelreRel.Query.Xml;

namespace MelreRel.Query.Stubs
{
    public static class LobbyServer
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: LobbyServer <port> <listing path>");
                return 2;
            }

            var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("Serving {0} on {1}", args[1], listener.LocalEndpoint);
            Serve(listener, args[1]);
            return 0;
        }

        /// <summary>
        /// Reads the listing, then answers each client that the listener accepts, until it stops.
        /// </summary>
        public static void Serve(TcpListener listener, string listing)
        {
            Dictionary<string, NoxServer> servers;
            Dictionary<string, NoxPlayer> users;
            new NoxClientXml(listing).GetServers(out servers, out users);

            while (true)
            {
                using (var tcp = listener.AcceptTcpClient())
                    Answer(tcp, (IPEndPoint)listener.LocalEndpoint, servers, users);
            }
        }

        private static void Answer(TcpClient tcp, IPEndPoint local, Dictionary<string, NoxServer> servers, Dictionary<string, NoxPlayer> users)
        {
            var reader = new StreamReader(tcp.GetStream(), IrcClient.DataEncoding);
            var writer = new StreamWriter(tcp.GetStream(), IrcClient.DataEncoding);
            writer.NewLine = "\r\n";
            writer.AutoFlush = true;

            var nick = "*";
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                var words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                switch (words[0].ToUpperInvariant())
                {
                    case "NICK":
                        nick = words[1];
                        break;
                    case "WHERETO":
                        writer.WriteLine("605 {0} {1} {2} 'Stand-in chat' 0 0 0", nick, local.Address, local.Port);
                        break;
                    case "LIST":
                        foreach (var server in servers.Values)
                            writer.WriteLine(server.IsGameServer
                                ? Game(nick, server)
                                : string.Format("327 {0} {1} {2} 0 0", nick, server.Channel, server.UsersCount));
                        writer.WriteLine("323 {0} :End of LIST", nick);
                        break;
                    case "NAMES":
                        var names = ((NoxServerXml)servers[words[1]]).Users.Select(u => u.Rank + u.Name + ",0,0");
                        writer.WriteLine("353 {0} = {1} :{2}", nick, words[1], string.Join(" ", names));
                        writer.WriteLine("366 {0} {1} :End of NAMES", nick, words[1]);
                        break;
                    case "GETLOCALE":
                        writer.WriteLine("309 {0} {1}", nick, Pairs(words, users, u => u.Locale));
                        break;
                    case "GETCODEPAGE":
                        writer.WriteLine("328 {0} {1}", nick, Pairs(words, users, u => u.Codepage));
                        break;
                    case "QUIT":
                        return;
                }
            }
        }

        /// <summary>
        /// name`value for each listed user that the command names.
        /// </summary>
        private static string Pairs(string[] words, Dictionary<string, NoxPlayer> users, Func<NoxPlayer, int> value)
        {
            return string.Join(" ", words.Skip(1).Where(users.ContainsKey).Select(n => n + "`" + value(users[n])));
        }

        /// <summary>
        /// A game's 326: its IP as a number with the first octet in the low byte, and a topic of
        /// "G1P3", three more characters and the settings, laid out as NoxMessage326 reads them
        /// and with every bit inverted.
        /// </summary>
        private static string Game(string nick, NoxServer server)
        {
            var topic = new byte[78];
            var access = (int)Enum.Parse(typeof(ServerAccess), server.Access);
            topic[0] = (byte)((access << 4) | (int)(Classes.All & ~server.AllowedClasses));
            topic[2] = (byte)Enumerable.Range(0, 4).First(m => new Resolution(m).ToString() == server.Resolution);
            topic[3] = (byte)server.PlayersCount;
            topic[4] = (byte)server.MaxPlayers;
            BitConverter.GetBytes((short)server.MinPing).CopyTo(topic, 5);
            BitConverter.GetBytes((short)server.MaxPing).CopyTo(topic, 7);
            IrcClient.DataEncoding.GetBytes(server.MapName, 0, Math.Min(server.MapName.Length, 9), topic, 11);
            IrcClient.DataEncoding.GetBytes(server.Name, 0, Math.Min(server.Name.Length, 15), topic, 20);
            BitConverter.GetBytes((short)(GameType)Enum.Parse(typeof(GameType), server.GameType)).CopyTo(topic, 63);
            BitConverter.GetBytes((short)server.LessonLimit).CopyTo(topic, 65);
            topic[67] = (byte)server.TimeLimit;
            // Inverting the bits is its own inverse, so Decrypt scrambles too.
            Encryption.Bitwise.Decrypt(topic);

            var ip = server.IP.GetAddressBytes();
            long ipLong = ip[0] | ip[1] << 8 | ip[2] << 16 | (long)ip[3] << 24;
            return string.Format("326 {0} {1} {2} 0 0 0 0 {3} 0::G1P3000{4}",
                nick, server.Channel, server.UsersCount, ipLong, IrcClient.DataEncoding.GetString(topic));
        }
    }
}
