using System.Collections.Generic;

namespace MelreRel.Query
{
    /// <summary>
    /// A source of the server listing: servers keyed by channel, users keyed by name.
    /// </summary>
    public abstract class NoxClient
    {
        public abstract bool GetServers(out Dictionary<string, NoxServer> servers, out Dictionary<string, NoxPlayer> users);
    }
}
