/*
 * Wraps an integer id with value equality: two instances with the same Id are equal and hash
 * alike, so they work as dictionary keys; only this assembly can create one.
 */
namespace BranoVex.Network.Packets
{
    public class PacketId
    {
        public readonly int Id;

        internal PacketId(int id)
        {
            Id = id;
        }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(null, other))
                return false;
            if (ReferenceEquals(this, other))
                return true;
            return other is PacketId && ((PacketId)other).Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public override string ToString()
        {
            return ("PacketId: " + Id);
        }
    }
}
