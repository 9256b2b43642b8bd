using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MelreRel.Query.Irc;
using MelreRel.Query.Irc.Protocol;
using MelreRel.Query.Stubs;
using Xunit;

namespace MelreRel.Query.Tests
{
    public class IrcListingTests
    {
        [Fact]
        public void GetServersListsChannelsAndUsersFromLobbyServer()
        {
            Dictionary<string, NoxServer> servers;
            Dictionary<string, NoxPlayer> users;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(() => LobbyServer.Serve(listener, "listing.xml"));

            try
            {
                var port = ((IPEndPoint)listener.LocalEndpoint).Port;
                Assert.True(new NoxClientIrc("127.0.0.1", port).GetServers(out servers, out users));
            }
            finally
            {
                listener.Stop();
            }

            XmlListingTests.AssertListing(servers, users);
        }

        [Fact]
        public void ChannelThatIsNoLobbyParses()
        {
            var channel = Assert.IsType<NoxMessage327>(NoxMessage.Parse("327 MelreRel #chat 4 0 0"));

            Assert.Equal("#chat", channel.Channel);
            Assert.Equal(4, channel.NumUsers);
        }

        [Fact]
        public void ChatServerParsesWhateverTheCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // Neither its minus sign nor its decimal separator is the protocol's.
            CultureInfo.CurrentCulture = new CultureInfo("ar-SA");
            try
            {
                var chat = (NoxMessage605)NoxMessage.Parse("605 MelreRel chat.example 4005 'Chat' -5 -73.98 40.75");

                Assert.Equal(-5, chat.Timezone);
                Assert.Equal(-73.98, chat.Longitude);
                Assert.Equal(40.75, chat.Latitude);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
