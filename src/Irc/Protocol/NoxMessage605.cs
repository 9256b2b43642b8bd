/*
 * Parses a server-info line into its host, port, quoted name, timezone, longitude and latitude.
 * The name is matched greedily between single quotes, so it may contain spaces. The five fields
 * around it must not.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace MelreRel.Query.Irc.Protocol
{
    public class NoxMessage605 : NoxMessage
    {
        /// <summary>
        /// For example, "h 1 'a b' 2 3 4" gives the name "a b".
        /// </summary>
        private static readonly Regex parseRegex = new Regex(@"^(?<hostname>\S+) (?<port>\S+) '(?<name>.+)' (?<timezone>\S+) (?<longitude>\S+) (?<latitude>\S+)$", RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        public string HostName { get; private set; }
        public int Port { get; private set; }
        public string Name { get; private set; }
        public int Timezone { get; private set; }
        public double Longitude { get; private set; }
        public double Latitude { get; private set; }

        public NoxMessage605(string msg)
            : base(ref msg)
        {
            var parts = parseRegex.Match(msg);

            HostName = parts.Groups["hostname"].Value;
            // A line that does not match leaves the groups empty, and int.Parse then throws
            // FormatException.
            Port = int.Parse(parts.Groups["port"].Value);
            Name = parts.Groups["name"].Value;
            // The protocol sends a plain minus sign and dot decimals, whatever the culture here.
            Timezone = int.Parse(parts.Groups["timezone"].Value, CultureInfo.InvariantCulture);
            Longitude = double.Parse(parts.Groups["longitude"].Value, CultureInfo.InvariantCulture);
            Latitude = double.Parse(parts.Groups["latitude"].Value, CultureInfo.InvariantCulture);
        }
    }
}
