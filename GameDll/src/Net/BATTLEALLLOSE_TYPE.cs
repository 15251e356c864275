/*
 * BATTLEALLLOSE_TYPE_MAX equals 4, which is the count of the members before it.
 */
namespace Net
{
    internal enum BATTLEALLLOSE_TYPE
    {
        BATTLEALLLOSE_TYPE_1,
        BATTLEALLLOSE_TYPE_2,
        BATTLEALLLOSE_TYPE_3,
        BATTLEALLLOSE_TYPE_4,
        BATTLEALLLOSE_TYPE_MAX,
    };
}
