/*
 * Business header fields: byte encryption and zip indicators, a short kind and an int length.
 */
namespace Privovex.Models
{
    public struct PacketBusinessHead
    {
        public byte IsEncrypted;

        public byte IsZipped;

        public short Kind;

        public int PacketLength;
    }
}
