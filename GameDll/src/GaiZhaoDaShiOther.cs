/// <summary>
/// Master types of UIGaiZhaoDaShiTips.ShowMaster beyond the four GAOZAOTYPE ones: 5 is the
/// bloodline (天命, "xuemaiCC") master.
/// </summary>
internal enum GaiZhaoDaShiOther
{
    TIANMING_MASTER_OPEN = 5,
}
