/*
 * Parses one channel's name list into an access marker, the channel name and its users, each with
 * an optional rank. The regex repeats the user group, so each capture of the rank and name groups
 * belongs to one user. The two capture lists are zipped together in order. Creator is the first
 * user ranked '@'.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace MelreRel.Query.Irc.Protocol
{
    public class NoxMessage353 : NoxMessage
    {
        /// <summary>
        /// Each entry has the form "name,n,n". The two numbers must be present but are not kept.
        /// </summary>
        private static readonly Regex parseRegex = new Regex(@"^\s*(?<access>[=*@])\s*(?<channel>\S+)\s* :(\s*(?<rank>[@+]?)(?<name>[\S]+),(\d+),(\d+)\s*)*$", RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        public string Access { get; private set; }
        public string Channel { get; private set; }
        public User[] Users { get; private set; }

        public string Creator { 
            get { 
                // Returns the first user with rank '@' in list order, or null if there is none.
                foreach(var u in Users)
                    if(u.Rank == '@')
                        return u.Name;
                return null;
            } 
        }

        public NoxMessage353(string msg)
            : base(ref msg)
        {
            var parts = parseRegex.Match(msg);
            Access = parts.Groups["access"].Value;
            Channel = parts.Groups["channel"].Value;
            // The rank group captures even when it is empty, because "[@+]?" can match nothing, so
            // its capture count equals the name count and Zip pairs them one to one.
            Users = parts.Groups["rank"]
                         .Captures.Cast<Capture>()
                         .Zip(parts.Groups["name"].Captures.Cast<Capture>(), (r, n) => new User(r.Value, n.Value))
                         .ToArray();
        }

        public override string ToString()
        {
            return string.Join(", ", Users.Select(u => u.ToString()));
        }

        public class User
        {
            public readonly char Rank;
            public readonly string Name;
            public User(string rank, string name)
            {
                // An empty rank is stored as '\0'.
                Rank = rank.Length == 1 ? rank[0] : '\0';
                Name = name;
            }

            public override string ToString()
            {
                // A ranked user prints with the rank first, so '@' and "bob" give "@bob".
                return Rank == '\0' ? Name : Rank + Name;
            }
        }
    }
}
