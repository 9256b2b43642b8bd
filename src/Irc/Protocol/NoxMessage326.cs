/*
 * Describes a game channel. It extends the 327 fields (channel, user count, game) with an IP
 * address, a channel type and a decoded binary topic. If the topic text starts with "G1P3" in any
 * letter case, the bytes from offset 7 on are decrypted in place. Any other topic becomes all
 * zeros. The topic is always at least 78 bytes, so every getter can read its fixed offsets, up to
 * byte 67. Multi-byte fields are read with BitConverter, which uses the host's byte order.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace MelreRel.Query.Irc.Protocol
{
    public class NoxMessage326 : NoxMessage327
    {
        /// <summary>
        /// The unnamed groups match fields that are then thrown away. The topic comes after "::"
        /// and may contain spaces.
        /// </summary>
        private static readonly Regex parseRegex = new Regex(@"^(?<channel>\S+) (?<numusers>\S+) (\S+) (?<game>\S+) (\S+) (\S+) (?<iplong>\S+) (?<channeltype>\S+)::(?<channeltopic>.*)$", RegexOptions.Compiled | RegexOptions.ExplicitCapture);
        /// <summary>
        /// For example, "#bob's_game" gives "bob". A channel of any other form gives an empty
        /// string.
        /// </summary>
        private static readonly Regex channelRegex = new Regex(@"^#(?<user>.+)'s_game$", RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        public long IPLong { get; private set; }
        public int ChannelType { get; private set; }
        public byte[] ChannelTopic { get; private set; }

        public System.Net.IPAddress IP
        {
            get
            {
                // The address arrives as a number with the first octet in the low byte, which is
                // what IPAddress takes in its long on every host.
                return new System.Net.IPAddress(IPLong);
            }
        }

        public string Creator
        {
            get { return channelRegex.Match(Channel).Groups["user"].Value; }
        }

        public ServerAccess Access
        {
            // Byte 0 packs two fields: the high nibble is the access, and the low nibble is the
            // disallowed classes. For example, 0x23 gives access 2 and classes 3.
            get { return (ServerAccess)((ChannelTopic[0] & 0xF0) >> 4); }
        }

        public Classes DisallowedClasses
        {
            get { return (Classes)(ChannelTopic[0] & 0x0F); }
        }

        public ServerFlags Flags
        {
            // Byte 2 is split the same way: the high nibble holds the flags, and the low nibble
            // holds the resolution mode.
            get { return (ServerFlags)((ChannelTopic[2] & 0xF0) >> 4); }
        }

        public bool LimitedResolution
        {
            get { return (Flags & ServerFlags.LimitResolution) != 0; }
        }

        public Resolution CreatorResolution
        {
            get { return new Resolution(ChannelTopic[2] & 0x0F); }
        }

        public int Players
        {
            get { return ChannelTopic[3]; }
        }

        public int MaxPlayers
        {
            get { return ChannelTopic[4]; }
        }

        public int MinPing
        {
            // Bytes 5 and 6 form a signed 16-bit value. On a little-endian host, 0x32 followed by
            // 0x00 reads as 50.
            get { return BitConverter.ToInt16(ChannelTopic, 5); }
        }

        public int MaxPing
        {
            get { return BitConverter.ToInt16(ChannelTopic, 7); }
        }

        public string MapName
        {
            // Bytes 11 to 19 hold a NUL-padded string, and the first non-empty piece is returned.
            // An all-zero field returns null.
            get { return IrcClient.DataEncoding.GetString(ChannelTopic, 11, 9).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(); }
        }

        public string Name
        {
            // Bytes 20 to 34 form a 15-byte field, decoded the same way as MapName.
            get { return IrcClient.DataEncoding.GetString(ChannelTopic, 20, 15).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(); }
        }

        public GameType Type
        {
            // Bytes 63 and 64 are masked with 0x1FF8, which keeps bits 3 through 12 only.
            get { return (GameType)(BitConverter.ToInt16(ChannelTopic, 63) & 0x1FF8); }
        }

        public int LessonLimit
        {
            get { return BitConverter.ToInt16(ChannelTopic, 65); }
        }

        public int TimeLimit
        {
            // Byte 67 is a single byte, so the value ranges from 0 to 255.
            get { return ChannelTopic[67]; }
        }

        public NoxMessage326(string msg)
            : base(ref msg)
        {
            var parts = parseRegex.Match(msg);
            Channel = parts.Groups["channel"].Value;
            // If the line does not match the regex, every group is empty and int.Parse throws
            // FormatException.
            NumUsers = int.Parse(parts.Groups["numusers"].Value);
            Game = int.Parse(parts.Groups["game"].Value);
            IPLong = long.Parse(parts.Groups["iplong"].Value);
            ChannelType = int.Parse(parts.Groups["channeltype"].Value);

            var chantopic = parts.Groups["channeltopic"].Value;
            if (chantopic.StartsWith("G1P3", StringComparison.InvariantCultureIgnoreCase))
            {
                // The bytes before offset 7, which begin with the "G1P3" marker, are skipped
                // before decryption.
                const int offset = 7;

                // Windows-1252 maps each character to exactly one byte, so character offsets and
                // byte offsets agree.
                var data = IrcClient.DataEncoding.GetBytes(chantopic);
                // Math.Max gives an empty array when the topic is shorter than 7 bytes, instead of
                // a negative length.
                var topic = new byte[Math.Max(data.Length - offset, 0)];

                if (topic.Length > 0)
                {
                    Array.Copy(data, offset, topic, 0, topic.Length);

                    Encryption.Bitwise.Decrypt(topic);
                }

                // Padding to 78 bytes keeps the fixed-offset getters within range, even for short
                // or empty topics.
                if (topic.Length < 78)
                    Array.Resize(ref topic, 78);

                ChannelTopic = topic;
            }
            else
            {
                ChannelTopic = new byte[78];
            }
        }

        public override string ToString()
        {
            return string.Format("[NoxMessage326 Name={0}, Type={1}, NumUsers={2}]", Name, Type, NumUsers);
        }
    }
}
