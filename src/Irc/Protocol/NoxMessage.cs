/*
 * Gives a first parse of one server line. The line is split into at most three tokens: a numeric
 * code, a second field kept as Unknown, and the rest of the text as Message. Parse reads the code
 * first. If that code has a registered subclass, it parses the raw line again through that
 * subclass; otherwise it returns the base message. Subclasses chain through the protected ref
 * constructor, which swaps their argument for Message so their own regex sees only the tail.
 */
using System;
using System.Collections.Generic;

namespace MelreRel.Query.Irc.Protocol
{
    public class NoxMessage
    {
        public string Response { get; private set; }

        public int Code
        {
            get { return code; }
        }
        private readonly int code;
        public string Unknown { get; private set; }
        public string Message { get; private set; }

        /// <summary>
        /// Maps a numeric code to the subclass that parses it. Codes 309 and 328 share one parser.
        /// </summary>
        private static readonly Dictionary<int, Func<string, NoxMessage>> constructors = new Dictionary<int, Func<string, NoxMessage>>
        {
            { 605, m => new NoxMessage605(m) },
            { 326, m => new NoxMessage326(m) },
            { 353, m => new NoxMessage353(m) },
            { 327, m => new NoxMessage327(m) },
            { 309, m => new NoxMessage309or328(m) },
            { 328, m => new NoxMessage309or328(m) },
        };


        public NoxMessage(string msg)
        {
            Response = msg;

            // Separators at the start are dropped as empty entries, and the limit of 3 keeps the
            // spaces and colons inside the last token. For example, "326 me #x 4 rest" gives
            // "326", "me" and "#x 4 rest".
            var parts = msg.Split(new[] { ':', ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);

            // A non-numeric first token yields -1, which no entry in constructors matches.
            code = int.TryParse(parts[0], out code) ? code : -1;
            // Unknown and Message are null when the line has fewer tokens.
            Unknown = parts.Length >= 2 ? parts[1] : null;
            Message = parts.Length >= 3 ? parts[2] : null;
        }

        /// <summary>
        /// Used by subclasses: after the base parse, msg is replaced with Message, the text after
        /// the code and the second field.
        /// </summary>
        protected NoxMessage(ref string msg)
            : this(msg)
        {
            msg = Message;
        }

        public override string ToString()
        {
            return Response;
        }

        public static NoxMessage Parse(string message)
        {
            var msg = new NoxMessage(message);
            Func<string, NoxMessage> constructor;
            // The subclass receives the raw line rather than Message, because its ref constructor
            // strips the line again itself.
            return constructors.TryGetValue(msg.Code, out constructor)
                ? constructor(message)
                : msg;
        }
    }
}
