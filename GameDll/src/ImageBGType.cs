/// <summary>
/// The nine pieces of an NPC dialog box background, row by row (ObjectDialogRender).
/// </summary>
internal enum ImageBGType
{
    IMAGE_TOP_LEFT = 0,
    IMAGE_TOP_CENTER,
    IMAGE_TOP_RIGHT,
    IMAGE_MIDDLE_LEFT,
    IMAGE_MIDDLE_CENTER,
    IMAGE_MIDDLE_RIGHT,
    IMAGE_BOTTOM_LEFT,
    IMAGE_BOTTOM_CENTER,
    IMAGE_BOTTOM_RIGHT,
    DIALOG_TYPE_MAX
}
