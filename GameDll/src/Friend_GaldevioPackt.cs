/// <summary>
/// Friend packet ids counted implicitly from 8192 to 8218. CS and SC ids are not strictly paired,
/// so each value depends on its exact position.
/// </summary>
internal enum Friend_GaldevioPackt
{
    Friend_CS_SuggistRequest = 8192,
    Friend_SC_SuggistRequest,
    Friend_CS_AddFriendRequest,
    /// <summary>
    /// Sits at 8195, right after the add request; the CS_FriendList it could pair with comes much
    /// later, at 8207.
    /// </summary>
    Friend_SC_FriendList,
    Friend_CS_AddFriendRequestByName,
    Friend_CS_FriendAgree,
    Friend_SC_FriendAgree,
    Friend_SC_AddFriendNotify,
    Friend_CS_RequestApplyList,
    Friend_SC_RequestApplyList,
    Friend_CS_JingLiGift,
    Friend_SC_JingLiGift,
    Friend_SC_JingLiGiftAll,
    Friend_CS_GetJingLiGift,
    Friend_SC_GetJingLiGift,
    Friend_CS_FriendList,
    Friend_CS_ChangeFriendType,
    Friend_SC_ChangeFriendType,
    Friend_CS_BattleWithOtherPlayer,
    Friend_SC_BattleWithOtherPlayer,
    Friend_SC_JingLiGiftFrom,
    Friend_SC_AddFriendRequest,
    Friend_SC_FriendBlackAddOne,

    /// <summary>
    /// The implicit count continues from 8214, so FriendSync is 8215 and FriendMax is 8218.
    /// </summary>
    Friend_SC_FriendSync,
    Friend_SC_FriendAdd,
    Friend_SC_FriendRemove,
    Friend_SC_FriendMax,
}
