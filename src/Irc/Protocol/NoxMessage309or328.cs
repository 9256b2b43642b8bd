/*
 * Collects name`value pairs from the tail of a 309 or 328 line into Values. A later pair with the
 * same name overwrites the earlier one.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace MelreRel.Query.Irc.Protocol
{
    public class NoxMessage309or328 : NoxMessage
    {
        /// <summary>
        /// For example, "a`5 b`12" gives a=5 and b=12. Text that does not fit the pattern is
        /// skipped.
        /// </summary>
        private static readonly Regex parseRegex = new Regex(@"(?<name>\S+)`(?<value>\d+)", RegexOptions.Compiled | RegexOptions.ExplicitCapture);

        public Dictionary<string, int> Values { get; private set; }

        public NoxMessage309or328(string msg)
            : base(ref msg)
        {
            Values = new Dictionary<string, int>();
            foreach (Match match in parseRegex.Matches(msg))
                Values[match.Groups["name"].Value] = int.Parse(match.Groups["value"].Value);
        }
    }
}
