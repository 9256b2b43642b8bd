using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Xml;
using MelreRel.Query.Xml;
using Xunit;

namespace MelreRel.Query.Tests
{
    public class XmlListingTests
    {
        [Fact]
        public void GetServersMapsLobbiesGamesAndUsers()
        {
            Dictionary<string, NoxServer> servers;
            Dictionary<string, NoxPlayer> users;
            var source = new Uri(Path.GetFullPath("listing.xml")).AbsoluteUri;

            Assert.True(new NoxClientXml(source).GetServers(out servers, out users));

            AssertListing(servers, users);
        }

        [Fact]
        public void MalformedListingCarriesSourceAndText()
        {
            Dictionary<string, NoxServer> servers;
            Dictionary<string, NoxPlayer> users;
            var path = Path.GetTempFileName();
            File.WriteAllText(path, "<servers><server></servers>");

            var ex = Assert.Throws<XmlException>(() => new NoxClientXml(path).GetServers(out servers, out users));

            Assert.Equal(path, ex.Data["SourceUri"]);
            Assert.Equal("<servers><server></servers>", ex.Data["XmlSource"]);
            File.Delete(path);
        }

        /// <summary>
        /// What both sources must give for example/listing.xml.
        /// </summary>
        internal static void AssertListing(Dictionary<string, NoxServer> servers, Dictionary<string, NoxPlayer> users)
        {
            Assert.Equal(new[] { "#Lob_1_0", "#Bob's_game", "#Eve's_game" }, servers.Keys);
            var lobby = servers["#Lob_1_0"];
            Assert.False(lobby.IsGameServer);
            Assert.Equal("Brin", lobby.Name);
            Assert.Equal(3, lobby.PlayersCount);
            Assert.Equal(-1, lobby.MaxPlayers);
            Assert.Equal("Open", lobby.Access);
            Assert.Equal(IPAddress.None, lobby.IP);
            Assert.Equal(Classes.All, lobby.AllowedClasses);
            Assert.Equal(new[] { "Ann", "Bert", "Yuki" }, lobby.Players);

            var game = servers["#Bob's_game"];
            Assert.True(game.IsGameServer);
            Assert.Equal("Bob's Arena", game.Name);
            Assert.Equal("Bob", game.Creator);
            Assert.Equal("Arena", game.GameType);
            Assert.Equal(2, game.PlayersCount);
            Assert.Equal(16, game.MaxPlayers);
            Assert.Equal(3, game.UsersCount);
            Assert.Equal("estate", game.MapName);
            Assert.Equal(IPAddress.Parse("192.168.1.5"), game.IP);
            Assert.Equal("800x600", game.Resolution);
            Assert.Equal(Classes.Warrior | Classes.Wizard, game.AllowedClasses);
            Assert.Equal(250, game.MaxPing);
            Assert.Equal(15, game.LessonLimit);
            Assert.Equal(20, game.TimeLimit);
            Assert.Equal(new[] { "Bob", "Cid", "Dana" }, game.Players);
            Assert.Equal(Classes.All, servers["#Eve's_game"].AllowedClasses);
            Assert.Equal("Private", servers["#Eve's_game"].Access);

            Assert.Equal(8, users.Count);
            Assert.Same(lobby, users["Yuki"].Server);
            Assert.Equal(19, users["Yuki"].Locale);
            Assert.Equal("Japan", users["Yuki"].LocaleName);
            Assert.Equal(932, users["Yuki"].Codepage);
        }
    }
}
