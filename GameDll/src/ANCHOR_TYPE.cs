/// <summary>
/// Alignment of a 3D UI object within its rect (UIObject3D.m_nAlignX / m_nAlignY): 1 is the
/// centre.
/// </summary>
internal enum ANCHOR_TYPE
{
    ANCHOR_CENTRE = 1
}
