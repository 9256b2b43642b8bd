using System.Net;

namespace MelreRel.Query
{
    /// <summary>
    /// A lobby or a game, as either source lists it.
    /// </summary>
    public abstract class NoxServer
    {
        public abstract bool IsGameServer { get; }
        public abstract string Name { get; }
        public abstract string Channel { get; }
        public abstract string Creator { get; }
        public abstract string GameType { get; }
        public abstract int PlayersCount { get; }
        public abstract int UsersCount { get; }
        public abstract int MaxPlayers { get; }
        public abstract string[] Players { get; }
        public abstract string Access { get; }
        public abstract string MapName { get; }
        public abstract IPAddress IP { get; }
        public abstract string Resolution { get; }
        public abstract Classes AllowedClasses { get; }
        public abstract int MinPing { get; }
        public abstract int MaxPing { get; }
        public abstract int LessonLimit { get; }
        public abstract int TimeLimit { get; }
    }
}
