/*
 * Represents a player seen over IRC. The name and the owning server are fixed when the player is
 * created. Codepage and locale start at 0 and stay there until SetCodepage and SetLocale fill them
 * in. LocaleName turns the locale number into text by indexing a fixed table of 27 names.
 */
namespace MelreRel.Query.Irc
{
    public class NoxPlayerIrc : NoxPlayer
    {
        /// <summary>
        /// Indexed by locale number. Index 0, "Unknown", is what a new player reports before
        /// SetLocale is called.
        /// </summary>
        private static readonly string[] localeNames = new[] { "Unknown", "not listed", "United States", "United Kingdom", "Canada", "Germany", "France", "Spain", "Netherlands", "Belgium", "Austria", "Switzerland", "Italy", "Denmark", "Sweden", "Norway", "Finland", "Israel", "South Africa", "Japan", "South Korea", "China", "Singapore", "Taiwan", "Malaysia", "Australia", "New Zealand" };

        private readonly string name;
        private readonly NoxServerIrc server;
        private int codepage;
        private int locale;

        public override string Name
        {
            get { return name; }
        }

        public override int Codepage
        {
            get { return codepage; }
        }

        public override int Locale
        {
            get { return locale; }
        }

        public override string LocaleName
        {
            // Locale is used as the array index directly, so locale 2 gives "United States". Any
            // value below 0 or above 26 throws IndexOutOfRangeException.
            get { return localeNames[Locale]; }
        }

        public override NoxServer Server
        {
            get { return server; }
        }

        public NoxPlayerIrc(NoxServerIrc server, string name)
        {
            this.name = name;
            this.server = server;
        }

        /// <summary>
        /// Until this is called, Codepage reads 0.
        /// </summary>
        public void SetCodepage(int codepage)
        {
            this.codepage = codepage;
        }

        public void SetLocale(int locale)
        {
            this.locale = locale;
        }
    }
}
