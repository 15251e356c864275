/*
 * Four members, which take the values 0 to 3 in order.
 */
namespace Net
{
    internal enum ALLQIANGHUANGMOVETYPE_ZHUANGBEI
    {
        ALLQIANGHUANGMOVETYPE_ZHUANGBEI_0,
        ALLQIANGHUANGMOVETYPE_ZHUANGBEI_1,
        ALLQIANGHUANGMOVETYPE_ZHUANGBEI_2,
        ALLQIANGHUANGMOVETYPE_ZHUANGBEI_3,
    };
}
