/*
 * Holds one player's profile values, each in its own DataContainer so other code can read or
 * update a single field through it, plus two plain numeric ids. The eight containers are readonly
 * and set once in the constructor, so values change only through their Data, as SetImage does for
 * the picture. A FacebookId of zero marks a player without a Facebook link, and GetProgessValue
 * turns experience into a fraction of the next level's requirement.
 */
using UnityEngine;
using BranoVex.Util.Precondition;
using BranoVex.Data;

namespace Rummy.Player.Model
{
    public class PlayerInfoData
    {
        public readonly DataContainer<string> DisplayName;
        public readonly DataContainer<int> AvatarId;
        public readonly DataContainer<Texture> Image;
        public readonly DataContainer<int> Level;
        public readonly DataContainer<long> Exp;
        public readonly DataContainer<long> NextLevelExpRequired;
        public readonly DataContainer<long> Chips;
        public readonly DataContainer<string> Rank;

        /// <summary>
        /// Chains to the container-only constructor first, then stores the ids; that constructor
        /// alone leaves both ids at 0, so IsFacebookUser reads false.
        /// </summary>
        public PlayerInfoData(
            long uniqueId, long facebookId,
            DataContainer<string> displayName,
            DataContainer<int> avatarId,
            DataContainer<Texture> image,
            DataContainer<int> level,
            DataContainer<long> exp,
            DataContainer<long> nextLevelExpRequired,
            DataContainer<long> chips,
            DataContainer<string> rank)
            : this(displayName, avatarId, image, level, exp, nextLevelExpRequired, chips, rank)
        {
            UniqueId = uniqueId;
            FacebookId = facebookId;
        }

        public PlayerInfoData(
            DataContainer<string> displayName,
            DataContainer<int> avatarId,
            DataContainer<Texture> image,
            DataContainer<int> level,
            DataContainer<long> exp,
            DataContainer<long> nextLevelExpRequired,
            DataContainer<long> chips,
            DataContainer<string> rank)
        {
            this.DisplayName = displayName;
            this.AvatarId = avatarId;
            this.Image = image;
            this.Level = level;
            this.Exp = exp;
            this.NextLevelExpRequired = nextLevelExpRequired;
            this.Chips = chips;
            this.Rank = rank;
        }

        public long UniqueId { get; internal set; }
        public long FacebookId { get; internal set; }

        public bool IsFacebookUser
        {
            get
            {
                return FacebookId != 0;
            }
        }

        public float GetProgessValue()
        {
            Preconditions.CheckNotNullCondition(Exp, "Exp data container has not been set!");
            Preconditions.CheckNotNullCondition(NextLevelExpRequired, "Next level exp data cointainer has not been set");

            // Casts before dividing so the result is fractional, e.g. Exp 250 and a requirement of
            // 1000 give 0.25; a requirement of 0 yields float infinity or NaN rather than an
            // exception.
            return (float)Exp.Data / NextLevelExpRequired.Data;
        }

        /// <summary>
        /// Used only from MyPlayerData. Do not use from anyone else!
        /// </summary>
        /// <param name="texture"></param>
        internal void SetImage(Texture texture)
        {
            // Assigns into the existing container instead of replacing it, since Image is
            // readonly, so anything already holding that container sees the new texture.
            Image.Data = texture;
        }
    }
}
