/*
 * Friend record whose id, name and Facebook id are fixed at construction; only the contents of its
 * Online container change afterwards.
 */
using BranoVex.Data;

namespace BranoVex.Friend
{
    public class FriendData
    {
        public readonly long Id;
        public readonly string Name;
        public readonly long FacebookId;
        public readonly DataContainer<bool> Online;

        public FriendData(long id, string name, long facebookId, DataContainer<bool> online)
        {
            Name = name;
            Id = id;
            FacebookId = facebookId;
            Online = online;
        }
    }
}
