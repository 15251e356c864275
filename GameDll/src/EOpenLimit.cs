/// <summary>
/// Rows of config/level_limit.csv (OpenLimit): the cross-server boss, the same row as
/// OpenLimit.OpenLimitId.E_OPENID_STRONG_ENEMY.
/// </summary>
internal enum EOpenLimit
{
    eol_kfmboss = OpenLimit.OpenLimitId.E_OPENID_STRONG_ENEMY
}
