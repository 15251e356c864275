/// <summary>
/// recycletype of CS_RecycleConfirm for a batch use from the bag. The other recycle types are the
/// literals the recycle screens send (1 partners, 2 equipment, 3 partner reset, 4 treasure reset,
/// 7 battle arrays, 8 spirit weapons); no code names the batch-use number, so it takes the free 5.
/// </summary>
internal enum eRecycleType
{
    ERecycleType_BatchUse = 5,
}
