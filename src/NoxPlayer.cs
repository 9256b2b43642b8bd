namespace MelreRel.Query
{
    /// <summary>
    /// A user seen in a lobby or a game.
    /// </summary>
    public abstract class NoxPlayer
    {
        public abstract string Name { get; }
        public abstract int Codepage { get; }
        public abstract int Locale { get; }
        public abstract string LocaleName { get; }
        public abstract NoxServer Server { get; }
    }
}
