/*
 * Five unnumbered members, which take the values 0 to 4 in order.
 */
namespace Net
{
    internal enum ALLQIANGHUANGMOVETYPE_HUOBAN
    {
        ALLQIANGHUANGMOVETYPE_HUOBAN_0,
        ALLQIANGHUANGMOVETYPE_HUOBAN_1,
        ALLQIANGHUANGMOVETYPE_HUOBAN_2,
        ALLQIANGHUANGMOVETYPE_HUOBAN_3,
        ALLQIANGHUANGMOVETYPE_HUOBAN_4,
    };
}
