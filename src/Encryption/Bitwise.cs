namespace MelreRel.Query.Encryption
{
    /// <summary>
    /// The topic's settings are sent with every bit inverted, so that their many zero bytes travel
    /// inside a text line as 0xFF. A plain byte of 0xF2 or 0xF5 still comes out as CR or LF.
    /// </summary>
    public static class Bitwise
    {
        /// <summary>
        /// Restores the settings in place; the length stays.
        /// </summary>
        public static void Decrypt(byte[] data)
        {
            for (int i = 0; i < data.Length; i++)
                data[i] = (byte)~data[i];
        }
    }
}
