using System;

namespace MelreRel.Query
{
    /// <summary>
    /// The high nibble of topic byte 0.
    /// </summary>
    public enum ServerAccess
    {
        Open = 0,
        Private = 1,
        Closed = 2,
    }

    /// <summary>
    /// The low three bits of topic byte 0, which name the classes that are barred.
    /// </summary>
    [Flags]
    public enum Classes
    {
        None = 0,
        Warrior = 1,
        Wizard = 2,
        Conjurer = 4,
        All = Warrior | Wizard | Conjurer,
    }

    /// <summary>
    /// The high nibble of topic byte 2.
    /// </summary>
    [Flags]
    public enum ServerFlags
    {
        LimitResolution = 1,
    }

    /// <summary>
    /// The game-mode bits 3 to 12 of the 16-bit field at topic offset 63.
    /// </summary>
    [Flags]
    public enum GameType
    {
        KingOfTheRealm = 0x0010,
        CaptureTheFlag = 0x0020,
        FlagBall = 0x0040,
        Chat = 0x0080,
        Arena = 0x0100,
        Elimination = 0x0400,
        Quest = 0x1000,
    }
}
