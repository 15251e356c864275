/*
 * NOMAL is 0, so BUYATTCKTIMES_TYPE_0 is 1 and BUYATTCKTIMES_TYPE_1 is 2.
 */
namespace Net
{
    internal enum BUYATTCKTIMES_TYPE
    {
        BUYATTCKTIMES_TYPE_NOMAL = 0,
        BUYATTCKTIMES_TYPE_0,
        BUYATTCKTIMES_TYPE_1,
    };
}
