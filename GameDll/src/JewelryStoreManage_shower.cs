/*
 * Loads maid id's model into the given UIObject3D and chooses its initial animation from how far
 * its knead count has progressed through the chest thresholds in maid.csv. The animation fields
 * are set only when the object has a render instance after loading, and a missing config means no
 * model is loaded at all.
 */
using UnityEngine;

internal static partial class JewelryStoreManage
{
    internal static void ShowShiNvModelAnimation(UIObject3D shiNv, uint id)
    {
        if (shiNv == null)
        {
            return;
        }
        JewelryShiNvConfig shiNvDataById = JewelryStoreManage.GetShiNvDataById(id);
        if (shiNvDataById != null)
        {
            shiNv.Load(shiNvDataById.m_modelId, false, 0);
            JewelryShiNvAllData jewelryShiNvSeverData = JewelryStoreManage.getJewelryShiNvSeverData(shiNvDataById.m_id);
            if (jewelryShiNvSeverData != null)
            {
                // num becomes the last nonzero threshold, found by scanning from chest 4 down; it
                // stays 0 when all thresholds are 0.
                uint times = jewelryShiNvSeverData.m_kead.times;
                uint num = 0u;
                for (int i = 3; i >= 0; i--)
                {
                    if (shiNvDataById.m_anMoGiftNum[i] != 0u)
                    {
                        num = shiNvDataById.m_anMoGiftNum[i];
                        break;
                    }
                }
                // With thresholds 5, 10, 20 and 0 (num 20), 3 kneads give "jiudian_zhanli", 5 or
                // 15 give "daiji_yuyue", and 20 or more give "daiji_jinxing".
                if (times < shiNvDataById.m_anMoGiftNum[0])
                {
                    if (shiNv.m_RenderInstance != null)
                    {
                        // Every branch also clears the special animation and the blend time and
                        // turns m_bChangeAnim off.
                        shiNv.m_strInitAnimName = "jiudian_zhanli";
                        shiNv.m_strSpecialAnimName = "";
                        shiNv.m_bChangeAnim = false;
                        shiNv.m_fBlendTime = 0f;
                    }
                }
                else if (times == shiNvDataById.m_anMoGiftNum[0] && shiNv.m_RenderInstance != null)
                {
                    if (shiNv.m_RenderInstance != null)
                    {
                        shiNv.m_strInitAnimName = "daiji_yuyue";
                        shiNv.m_strSpecialAnimName = "";
                        shiNv.m_fBlendTime = 0f;
                        shiNv.m_bChangeAnim = false;
                    }
                }
                else if (times < num && shiNv.m_RenderInstance != null)
                {
                    if (shiNv.m_RenderInstance != null)
                    {
                        shiNv.m_strInitAnimName = "daiji_yuyue";
                        shiNv.m_strSpecialAnimName = "";
                        shiNv.m_fBlendTime = 0f;
                        shiNv.m_bChangeAnim = false;
                    }
                }
                else if (times == num && shiNv.m_RenderInstance != null)
                {
                    if (shiNv.m_RenderInstance != null)
                    {
                        shiNv.m_strInitAnimName = "daiji_jinxing";
                        shiNv.m_strSpecialAnimName = "";
                        shiNv.m_fBlendTime = 0f;
                        shiNv.m_bChangeAnim = false;
                    }
                }
                else if (shiNv.m_RenderInstance != null)
                {
                    if (shiNv.m_RenderInstance != null)
                    {
                        shiNv.m_strInitAnimName = "daiji_jinxing";
                        shiNv.m_strSpecialAnimName = "";
                        shiNv.m_fBlendTime = 0f;
                        shiNv.m_bChangeAnim = false;
                    }
                }
            }
            else if (shiNv.m_RenderInstance != null)
            {
                // A maid without a cached record gets the same animation as one below the first
                // threshold.
                if (shiNv.m_RenderInstance != null)
                {
                    shiNv.m_strInitAnimName = "jiudian_zhanli";
                    shiNv.m_strSpecialAnimName = "";
                    shiNv.m_fBlendTime = 0f;
                    shiNv.m_bChangeAnim = false;
                }
            }
        }
    }
}
