/*
 * Hand check outcomes valued 0 to 4; ALL_GOOD is 4 and each other member names a failure.
 */
using UnityEngine;

namespace Rummy.GameTable.Model
{
    public enum ResultMessageType
    {
        HAS_LESS_CARDS_THAN_3_IN_GROUP = 0,
        NOT_HAVE_PURE_SEQUENCE = 1,
        NO_SECQUENCE = 2,
        CARDS_NOT_IN_HAND = 3,
        ALL_GOOD = 4
    }
}
