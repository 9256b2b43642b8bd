/*
 * Downloads an XML server list from a URI. It builds one dictionary of servers keyed by channel
 * and another of players keyed by name, with one server for each "server" element under the root.
 * On failure the exception keeps propagating: the inner handler adds the downloaded text and the
 * outer handler adds the URI to Exception.Data, so a parse error carries both. The method either
 * returns true or throws.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Xml.Linq;

namespace MelreRel.Query.Xml
{
    public class NoxClientXml : NoxClient
    {
        private readonly string source;
        /// <summary>
        /// This single WebClient is reused for every call on this instance.
        /// </summary>
        private WebClient webc = new WebClient();

        public NoxClientXml(string sourceUri)
        {
            source = sourceUri;
        }

        public override bool GetServers(out Dictionary<string, NoxServer> servers, out Dictionary<string, NoxPlayer> users)
        {
            string xmlSource = null;
            try
            {
                xmlSource = webc.DownloadString(source);

                try
                {
                    var doc = XDocument.Parse(xmlSource);
                    servers = new Dictionary<string, NoxServer>();
                    users = new Dictionary<string, NoxPlayer>();

                    foreach (var server in doc.Root.Elements("server"))
                    {
                        var sn = new NoxServerXml(server);
                        // A later server with the same channel replaces the earlier one.
                        servers[sn.Channel] = sn;

                        foreach (var user in sn.Users)
                            users[user.Name] = user;
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    ex.Data["XmlSource"] = xmlSource;
                    // A bare throw rethrows with the original stack trace, so the outer catch
                    // still sees the same exception.
                    throw;
                }
            }
            catch (Exception ex)
            {
                ex.Data["SourceUri"] = source;
                throw;
            }
        }
    }
}
