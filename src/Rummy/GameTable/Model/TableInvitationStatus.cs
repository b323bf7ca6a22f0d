/*
 * SUCCESS is 0, and each value from 1 to 7 names a reason the invitation did not go through.
 */
namespace Rummy.GameTable.Model
{
    public enum TableInvitationStatus
    {
        SUCCESS = 0,
        NOT_A_FRIEND = 1,
        NOT_IN_A_TABLE = 2,
        TABLE_IS_FULL = 3,
        INVALID_IS_OFFLINE = 4,
        INVALID_INVITATION = 5,
        SAME_TABLE = 6,
        CANNOT_JOIN_TABLE = 7
    }
}
