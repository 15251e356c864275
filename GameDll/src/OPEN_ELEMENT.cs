/// <summary>
/// Open-limit ids of the jewelry store's four rooms (the same ids JewelryStoreManage checks).
/// </summary>
enum OPEN_ELEMENT
{
    O_FUDI = 73,                //修炼
    O_FUDI_SONGLI = 74,         //送礼
    O_JUBAO_SHUANGXIU = 75,     //双修
    O_JUBAO_AN_MO = 76,         //按摩
}
