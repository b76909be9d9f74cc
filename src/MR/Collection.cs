/*
 * Tracks owned characters and cardmons as bit sets. Collection ID n maps to bit (n-1)%8 of byte
 * (n-1)/8, so ID 10 is bit 1 of byte 1.
 */
namespace MR
{
    public class Collection
    {
        public byte[] character { get; set; }
        public byte[] cardmon { get; set; }

        /// <summary>
        /// Neither array is allocated here; callers must assign both before any Has or Add call.
        /// </summary>
        public Collection()
        {
        }

        public bool HasCharacter(short characterColID)
        {
            // The byte cast limits the index to 0-255, which covers IDs 1 through 2048.
            byte byteIndex = (byte)((characterColID - 1) / 8);
            byte bitIndex = (byte)(1 << (characterColID - 1) % 8);
            return ((character[byteIndex] & bitIndex) != 0);
        }

        public bool HasCardmon(short cardmonColID)
        {
            byte byteIndex = (byte)((cardmonColID - 1) / 8);
            byte bitIndex = (byte)(1 << (cardmonColID - 1) % 8);
            return ((cardmon[byteIndex] & bitIndex) != 0);
        }

        public void AddCharacter(short characterColID)
        {
            byte byteIndex = (byte)((characterColID - 1) / 8);
            byte bitIndex = (byte)(1 << (characterColID - 1) % 8);
            character[byteIndex] |= bitIndex;
        }

        public void AddCardmon(short cardmonColID)
        {
            byte byteIndex = (byte)((cardmonColID - 1) / 8);
            byte bitIndex = (byte)(1 << (cardmonColID - 1) % 8);
            cardmon[byteIndex] |= bitIndex;
        }
    }
}
