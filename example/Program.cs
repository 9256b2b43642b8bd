using System;
using System.Collections;
using System.Collections.Generic;
using MelreRel.Query;
using MelreRel.Query.Irc;
using MelreRel.Query.Xml;

namespace MelreRel.Query.Example
{
    /// <summary>
    /// Lists the servers and users of an XML listing, given by URI or path, or of a lobby server,
    /// given by its server list's host and port.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1 && args.Length != 2)
            {
                Console.Error.WriteLine("usage: Example <listing URI or path> | <host> <port>");
                return 2;
            }

            NoxClient client = args.Length == 1
                ? (NoxClient)new NoxClientXml(args[0])
                : new NoxClientIrc(args[0], int.Parse(args[1]));
            Dictionary<string, NoxServer> servers;
            Dictionary<string, NoxPlayer> users;
            try
            {
                client.GetServers(out servers, out users);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                foreach (DictionaryEntry entry in ex.Data)
                    Console.Error.WriteLine("{0}: {1}", entry.Key, entry.Value);
                return 1;
            }

            foreach (NoxServer s in servers.Values)
            {
                Console.WriteLine("{0} \"{1}\" {2}, players {3}/{4}, users {5}, {6}, map {7}, {8}, {9}, classes {10}, ping {11}..{12}, lessons {13}, time {14}",
                    s.Channel, s.Name, s.GameType, s.PlayersCount, s.MaxPlayers, s.UsersCount, s.Access, s.MapName,
                    s.IP, s.Resolution, s.AllowedClasses, s.MinPing, s.MaxPing, s.LessonLimit, s.TimeLimit);
                Console.WriteLine("    {0}", string.Join(", ", s.Players));
            }

            foreach (NoxPlayer u in users.Values)
                Console.WriteLine("{0} in {1}: locale {2} ({3}), codepage {4}", u.Name, u.Server.Channel, u.Locale, u.LocaleName, u.Codepage);

            return 0;
        }
    }
}
