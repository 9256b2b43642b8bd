/*
 * Topic decodes a game channel topic from raw bytes, using the same fixed layout as NoxMessage326.
 * Resolution maps a mode number to a screen size. An encrypted Topic is decrypted into a copy.
 * Every Topic is padded to 78 bytes and compared by content, so topics with equal bytes are equal
 * and hash alike.
 */
using System;
using System.Collections;
using System.Linq;
using System.Text;

namespace MelreRel.Query
{
    public struct Topic : IEquatable<Topic>
    {
        /// <summary>
        /// Windows-1252 is a single-byte encoding, so each character becomes one byte.
        /// </summary>
        private static Encoding encoding = CodePagesEncodingProvider.Instance.GetEncoding(1252);

        /// <summary>
        /// In default(Topic), Data is null, so the field getters throw NullReferenceException.
        /// </summary>
        public byte[] Data;

        /// <summary>
        /// The whole string is taken as data. No marker prefix is skipped here.
        /// </summary>
        public Topic(string data, bool encrypted)
            : this(encoding.GetBytes(data), encrypted)
        { }

        public Topic(byte[] data, bool encrypted)
        {
            if (encrypted)
            {
                // Decrypt works in place, so the Clone keeps the caller's array unchanged.
                Data = (byte[])data.Clone();
                Encryption.Bitwise.Decrypt(Data);
            }
            else
            {
                // The caller's array is kept only if it is at least 78 bytes long; a shorter one
                // is replaced by a resized copy.
                Data = data;
            }

            // Padding to 78 bytes keeps offsets up to 67 within range.
            if (Data.Length < 78)
                Array.Resize(ref Data, 78);
        }

        public ServerAccess Access
        {
            // Byte 0: the high nibble holds the access. For example, 0x23 gives 2.
            get { return (ServerAccess)((Data[0] & 0xF0) >> 4); }
        }

        public Classes DisallowedClasses
        {
            get { return (Classes)(Data[0] & 0x0F); }
        }

        public ServerFlags Flags
        {
            get { return (ServerFlags)((Data[2] & 0xF0) >> 4); }
        }

        public Resolution CreatorResolution
        {
            get { return new Resolution(Data[2] & 0x0F); }
        }

        public int Players
        {
            get { return Data[3]; }
        }

        public int MaxPlayers
        {
            get { return Data[4]; }
        }

        /// <summary>
        /// Bytes 5 and 6 are read in host byte order.
        /// </summary>
        public int MinPing
        {
            get { return BitConverter.ToInt16(Data, 5); }
        }

        public int MaxPing
        {
            get { return BitConverter.ToInt16(Data, 7); }
        }

        public string MapName
        {
            // Bytes 11 to 19 hold a NUL-padded string. An all-zero field gives null.
            get { return encoding.GetString(Data, 11, 9).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(); }
        }

        public string Name
        {
            get { return encoding.GetString(Data, 20, 15).Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries).FirstOrDefault(); }
        }

        public GameType Type
        {
            // The mask 0x1FF8 keeps only bits 3 through 12 of bytes 63 and 64.
            get { return (GameType)(BitConverter.ToInt16(Data, 63) & 0x1FF8); }
        }

        public int LessonLimit
        {
            get { return BitConverter.ToInt16(Data, 65); }
        }

        public int TimeLimit
        {
            get { return Data[67]; }
        }

        public override bool Equals(object obj)
        {
            return obj is Topic && Equals((Topic)obj);
        }

        public bool Equals(Topic other)
        {
            // Compares element by element. Arrays of different lengths are never equal, even if
            // the shorter one is a prefix of the longer.
            return StructuralComparisons.StructuralEqualityComparer.Equals(Data, other.Data);
        }

        public override int GetHashCode()
        {
            return StructuralComparisons.StructuralEqualityComparer.GetHashCode(Data);
        }

        public static bool operator ==(Topic left, Topic right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Topic left, Topic right)
        {
            return !left.Equals(right);
        }
    }

    public struct Resolution
    {
        public int Width { get; private set; }
        
        public int Height { get; private set; }

        public int Mode { get; private set; }

        /// <summary>
        /// Modes 0 to 3 map to screen sizes. Any other mode keeps width and height at 0 but still
        /// stores Mode, so mode 5 prints "0x0".
        /// </summary>
        public Resolution(int mode)
            : this()
        {
            switch (mode)
            {
                // Assigning to this overwrites every field, so Mode has to be set afterwards.
                case 0: this = new Resolution(640, 480); break; 
                case 1: this = new Resolution(800, 600); break;
                case 2: this = new Resolution(1024, 768); break;
                case 3: this = new Resolution(1280, 1024); break;
            }

            Mode = mode;
        }

        /// <summary>
        /// Mode stays 0 here, the same value that mode 0, 640x480, reports.
        /// </summary>
        public Resolution(int width, int height)
            : this()
        {
            Width = width;
            Height = height;
        }

        public override string ToString()
        {
            return Width + "x" + Height;
        }
    }
}
