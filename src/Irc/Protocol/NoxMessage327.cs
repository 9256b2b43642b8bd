/*
 * Parses a channel listing line into its channel, its user count and, for lobby channels, the game
 * number and lobby id. The protected ref constructor skips this regex, so NoxMessage326 can fill
 * the same properties through their setters.
 */
using System.Text.RegularExpressions;

namespace MelreRel.Query.Irc.Protocol
{
    public class NoxMessage327 : NoxMessage
    {
        /// <summary>
        /// A "#Lob_&lt;game&gt;_&lt;id&gt;" channel fills game and id. Any other channel leaves
        /// them empty, and Game and Id stay 0.
        /// </summary>
        private static readonly Regex parseRegex = new Regex(@"^(?<channel>#Lob_(?<game>\d+)_(?<id>\d+)|\S+) (?<numusers>\S+) (\S+) (\S+)$", RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        public int Id { get; private set; }
        public string Channel { get; protected set; }
        public int Game { get; protected set; }
        public int NumUsers { get; protected set; }

        protected NoxMessage327(ref string msg)
            : base(ref msg)
        {}

        /// <summary>
        /// For example, "#Lob_1_3 12 a b" gives Channel "#Lob_1_3", Game 1, Id 3 and NumUsers 12.
        /// </summary>
        public NoxMessage327(string msg)
            : base(ref msg)
        {
            var parts = parseRegex.Match(msg);

            Channel = parts.Groups["channel"].Value;
            if (parts.Groups["game"].Success)
            {
                Game = int.Parse(parts.Groups["game"].Value);
                Id = int.Parse(parts.Groups["id"].Value);
            }
            // A line that does not match leaves numusers empty, and int.Parse then throws
            // FormatException.
            NumUsers = int.Parse(parts.Groups["numusers"].Value);
        }
    }
}
