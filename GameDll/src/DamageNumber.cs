/*
 * Draws battle feedback as 2D overlays and effect instances: floating damage or heal numbers above
 * fighters, a combo readout at the right edge, skill images from their own textures, a full-screen
 * frame, and 3D effect instances moved in screen space. LoadTexture must run before anything is
 * added or drawn: it reads sprite rectangles from damage.csv into static fields and m_ListRect,
 * then loads the shared atlas and material. Add* methods queue entries stamped with
 * BattleManager.m_fBattleTime. Update moves effect instances and Render draws the queued 2D items;
 * each samples a KeyFrameConverter by elapsed time and drops its entry once GetFrame returns
 * false. All state is static and shared, and Destroy frees the textures, materials and instances
 * created here.
 */
using UnityEngine;
using System.Collections.Generic;

// 其中基本类型：hurt，critical，recover，recover_critical
//              incsp，decsp，dodge
// 附加类型指示：gedang，fanshang，xixue，wushifangyu，wudi
//              zhongdu，zhuoshao，chudian，huifu
//              wudi，xuanyun，mianyi

// 命中计数的渲染包括：命中计数标记图像，逐位的计数数字图像，合计伤害标记图像，逐位的伤害数字图像

static internal class DamageNumber
{
    /// <summary>
    /// A named atlas rectangle from any damage.csv row whose name has no dedicated field; GetRect
    /// finds it for skill images and full-screen frames.
    /// </summary>
    internal class RectConfig
    {
        internal string m_strName;
        internal Rect m_Rect;
    }

    /// <summary>
    /// One queued floating number built by AddDamage; m_Render holds atlas rectangles in drawing
    /// order, left to right.
    /// </summary>
    internal class Damage
    {
        internal DamageType m_Type;
        internal List<Rect> m_Render;
        /// <summary>
        /// World point that RenderNumber projects to the screen each frame; UpdateDamageFirstPos
        /// can move it to follow the fighter.
        /// </summary>
        internal Vector3 m_vFirstPos;
        /// <summary>
        /// Index into AIManager.m_FightObject used by UpdateDamageFirstPos.
        /// </summary>
        internal int m_nFighterPos;
        /// <summary>
        /// Battle time at which drawing begins; it may lie in the future when AddDamage gets a
        /// delay, and RenderNumber skips the entry until then.
        /// </summary>
        internal float m_fStartTime;
        /// <summary>
        /// Sum of the glyph widths and the tallest glyph height, in atlas pixels, from
        /// GetRenderSize; used to centre and clamp the block on screen.
        /// </summary>
        internal int m_nWidth;
        internal int m_nHeight;
        /// <summary>
        /// Index into m_KeyFrameHurt: 0 for fixed-position numbers, 1 to 7 for randomly placed
        /// ones.
        /// </summary>
        internal int m_nKeyFrame;
    }

    /// <summary>
    /// One combo readout: digits of the hit count from the combo table and digits of the total
    /// damage from the zong table.
    /// </summary>
    internal class HitCount
    {
        internal List<Rect> m_Count;
        internal List<Rect> m_Damage;
        /// <summary>
        /// Filled from the size of the m_HitCount marker, not from the count digits.
        /// </summary>
        internal int m_nCountWidth;
        internal int m_nCountHeight;
        internal int m_nDamageWidth;
        internal int m_nDamageHeight;
    }

    /// <summary>
    /// An image cut from a separate texture; m_Rect is in that texture's pixels, and m_uAlign 1
    /// centres it vertically, 2 puts it at the bottom, and any other value leaves it at the top.
    /// </summary>
    internal class SkillImage
    {
        internal Rect m_Rect;
        internal float m_fStartTime;
        internal KeyFrameConverter m_KeyFrame;
        internal uint m_uAlign;
    }

    /// <summary>
    /// An effect instance whose position and scale Update drives from its key frame curve.
    /// </summary>
    internal class SkillEffectImage
    {
        internal IRenderInstance m_Instance;
        internal float m_fStartTime;
        internal KeyFrameConverter m_KeyFrame;
    }

    /// <summary>
    /// One loaded texture and material per file name, shared by every SkillImage cut from that
    /// file; RenderSkillImage frees both once its last image finishes.
    /// </summary>
    internal class SkillImageTexture
    {
        internal string m_strFileName;
        internal Material m_Material;
        internal Texture2D m_Texture;
        internal List<SkillImage> m_ListSkillImage = new List<SkillImage>();
    }

    /// <summary>
    /// Either nine named rectangles drawn as a frame with 64-pixel borders, or, when m_SingleRect
    /// is set, one rectangle stretched over the whole screen.
    /// </summary>
    internal class FullScreenImage
    {
        internal float m_fStartTime;
        internal KeyFrameConverter m_KeyFrame;
        /// <summary>
        /// Slots stay null for names missing from m_ListRect; RenderFullScreenGrid skips them.
        /// </summary>
        internal RectConfig[] m_Rect = new RectConfig[9];
        internal RectConfig m_SingleRect = null;
    }

    /// <summary>
    /// Chooses the digit table and prefix marker in GetRender; Dodge, Wudi, Xuanyun and Mianyi get
    /// a marker with no digits.
    /// </summary>
    internal enum DamageType
    {
        Hurt,
        Crtical,
        Recover,
        RecoverCrtical,
        IncSP,
        DecSP,
        Dodge,
        Gedang,
        Fanshang,
        Xixue,
        Wushifangyu,
        Wudi,
        Zhongdu,
        Zhuoshao,
        Chudian,
        Huifu,
        Xuanyun,
        Mianyi,
        TypeMax,
    }

    /// <summary>
    /// Width of damage.png, used as both width and height divisor in GetUV; stays 0 until the image
    /// loads.
    /// </summary>
    static float m_fTextureSize = 0f;
    static Texture2D m_Texture = null;
    static Material m_Material = null;

    static KeyFrameConverter m_KeyFrameHitCountMarker = null;            // 命中标记关键帧
    static KeyFrameConverter m_KeyFrameHitCountNumber = null;            // 命中计数关键帧
    static KeyFrameConverter m_KeyFrameAllHurtMarker = null;             // 总伤害标记关键帧
    static KeyFrameConverter m_KeyFrameAllHurtNumber = null;             // 总伤害数字关键帧

    /// <summary>
    /// Effect instances advanced by Update; each is destroyed when its curve ends or in Destroy.
    /// </summary>
    static internal List<SkillEffectImage> m_ListEffectImage = new List<SkillEffectImage>();

    /// <summary>
    /// Searched newest-first by GetRect, so a later row with a repeated name hides the earlier one.
    /// </summary>
    static internal List<RectConfig> m_ListRect = new List<RectConfig>();
    static internal List<Damage> m_ListDamage = new List<Damage>();
    static internal List<SkillImageTexture> m_ListSkillImageTexture = new List<SkillImageTexture>();
    /// <summary>
    /// Only one full-screen image exists at a time; AddFullScreen replaces it and
    /// RenderFullScreenImage nulls it when it ends.
    /// </summary>
    static internal FullScreenImage m_FullScreenImage = null;

    /// <summary>
    /// Only the front entry is drawn; the rest wait in order.
    /// </summary>
    static internal List<HitCount> m_ListHitCount = new List<HitCount>();
    /// <summary>
    /// Battle time when the front combo entry started showing; reset each time the front entry is
    /// removed.
    /// </summary>
    static internal float m_fHitCountStartTime = 0f;
    /// <summary>
    /// Longest time any combo entry may show while another waits; RenderHitCount only lowers it,
    /// and ClearHitCount puts it back to 1.
    /// </summary>
    static float m_fSingleTime = 1f;

    /// <summary>
    /// Marker rectangles in atlas pixels, with y negated by LoadRect.
    /// </summary>
    static Rect m_Crtical;
    static Rect m_RecoverCrtical;
    static Rect m_Dodge;
    static Rect m_Gedang;
    static Rect m_Fanshang;
    static Rect m_Xixue;
    static Rect m_Wushifangyu;
    static Rect m_Wudi;
    static Rect m_Zhongdu;
    static Rect m_Zhuoshao;
    static Rect m_Chudian;
    static Rect m_Xuanyun;
    static Rect m_Mianyi;
    static Rect m_SP;
    static Rect m_All;
    static Rect m_HitCount;     // “连击”
    static Rect m_HitCountX;    // “倍数”
    /// <summary>
    /// Eight curves from key frame configs 101 to 108: slot 0 for fixed numbers and slots 1 to 7
    /// for random ones.
    /// </summary>
    static KeyFrameConverter[] m_KeyFrameHurt = new KeyFrameConverter[8];
    static Rect[] m_NumberAllHurt = null;

    /// <summary>
    /// Digit tables read by LoadNumber: eleven rectangles each unless a count is given, and
    /// GetRender indexes 0 to 9 only. m_NumberHurt still being null is what makes LoadTexture parse
    /// the CSV.
    /// </summary>
    static Rect[] m_NumberRecoverCrtical = null;

    static Rect[] m_NumberHurt = null;
    static Rect[] m_NumberCrtical = null;
    static Rect[] m_NumberRecover = null;
    static Rect[] m_NumberCombo = null;

    /// <summary>
    /// Destroys effect instances, skill textures, their materials and the atlas, and empties the
    /// queues; the parsed rectangles and m_Material are kept, so the next LoadTexture skips the CSV
    /// but reloads the atlas and rebinds the material.
    /// </summary>
    static internal void Destroy()
    {
        for (int i = m_ListEffectImage.Count - 1; i >= 0; --i)
        {
            m_ListEffectImage[i].m_Instance.Destroy();
        }
        m_ListEffectImage.Clear();
        m_ListHitCount.Clear();
        m_ListDamage.Clear();
        m_FullScreenImage = null;
        for (int i = m_ListSkillImageTexture.Count - 1; i >= 0; --i)
        {
            SkillImageTexture Image = m_ListSkillImageTexture[i];
            GameObject.DestroyImmediate(Image.m_Material);
            GameObject.DestroyImmediate(Image.m_Texture);
        }
        m_ListSkillImageTexture.Clear();
        if (m_Texture != null)
        {
            GameObject.DestroyImmediate(m_Texture);
            m_Texture = null;
        }
    }

    /// <summary>
    /// Reads four floats as left, top, right and bottom. x and width come from left and right,
    /// while y spans from -bottom to -top; top 10 and bottom 30 give y -30 and height 20. Setting x
    /// before xMax, and y before yMax, makes the width and height come out as the differences.
    /// </summary>
    static void LoadRect(CSVReader csv,out Rect rc)
    {
        rc = new Rect();

        rc.x = csv.NextFloat();
        float fTop = csv.NextFloat();
        rc.xMax = csv.NextFloat();
        float fBottom = csv.NextFloat();

        rc.y = -fBottom;
        rc.yMax = -fTop;
    }

    /// <summary>
    /// The first rectangle sits on the current line after its name; every later digit moves to the
    /// next CSV line and skips that line's name cell. The digits must therefore be on consecutive
    /// lines in order from 0, and the names of those lines are ignored.
    /// </summary>
    static void LoadNumber(CSVReader csv, out Rect[] rc, uint uCount = 11)
    {
        rc = new Rect[uCount];
        for (int i = 0; i < rc.Length; ++i)
        {
            LoadRect(csv, out rc[i]);
            if (i < rc.Length - 1)
            {
                csv.NextLine();
                csv.NextString();
            }
        }
    }

    /// <summary>
    /// Linear search from the end of the list; returns null when the name is absent.
    /// </summary>
    static RectConfig GetRect(string strName)
    {
        for (int i = m_ListRect.Count - 1; i >= 0; --i)
        {
            if (m_ListRect[i].m_strName == strName)
            {
                return m_ListRect[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Parses damage.csv only on the first call, or while no hurt0 row has been seen, but loads the
    /// atlas image and binds it to the material on every call.
    /// </summary>
    static internal void LoadTexture()
    {
        if (m_NumberHurt == null)
        {
            // Config IDs 101 to 108 fill hurt slots 0 to 7.
            for (uint i = 0; i < 8; ++i)
            {
                m_KeyFrameHurt[i] = KeyFrameConfig.GetConfig(101 + i);
            }
            m_KeyFrameHitCountMarker = KeyFrameConfig.GetConfig(5);
            m_KeyFrameHitCountNumber = KeyFrameConfig.GetConfig(4);
            m_KeyFrameAllHurtMarker = KeyFrameConfig.GetConfig(7);
            m_KeyFrameAllHurtNumber = KeyFrameConfig.GetConfig(6);

            CSVReader csv = new CSVReader("config/damage.csv");
            // The first cell of each line names the row; lines with an empty name are skipped.
            while (csv.NextLine())
            {
                string name = csv.NextString();
                if (name == null || name.Length == 0)
                {
                    continue;
                }
                if (name == "hurt0")
                {
                    LoadNumber(csv, out m_NumberHurt);
                    continue;
                }
                if (name == "critical0")
                {
                    LoadNumber(csv, out m_NumberCrtical);
                    continue;
                }
                if (name == "recover0")
                {
                    LoadNumber(csv, out m_NumberRecover);
                    continue;
                }
                if (name == "combo0")
                {
                    LoadNumber(csv, out m_NumberCombo,10);
                    continue;
                }
                if (name == "huifubaoji0")
                {
                    LoadNumber(csv, out m_NumberRecoverCrtical);	// huifubaoji 0依然排在前面
                    continue;
                }
                if (name == "zong0")
                {
                    LoadNumber(csv, out m_NumberAllHurt, 10);
                    continue;
                }
                if (name == "baoji")
                {
                    LoadRect(csv, out m_Crtical);
                    continue;
                }
                if (name == "huifubaoji")
                {
                    LoadRect(csv, out m_RecoverCrtical);
                    continue;
                }
                if (name == "shanbi")
                {
                    LoadRect(csv, out m_Dodge);
                    continue;
                }
                if (name == "nuqi")
                {
                    LoadRect(csv, out m_SP);
                    continue;
                }
                if (name == "zongshanghai")
                {
                    LoadRect(csv, out m_All);
                    continue;
                }
                if (name == "lianji")
                {
                    LoadRect(csv, out m_HitCount);
                    continue;
                }
                if (name == "beishu")
                {
                    LoadRect(csv, out m_HitCountX);
                    continue;
                }
                if (name == "gedang")
                {
                    LoadRect(csv, out m_Gedang);
                    continue;
                }
                if (name == "fanshang")
                {
                    LoadRect(csv, out m_Fanshang);
                    continue;
                }
                if (name == "xixue")
                {
                    LoadRect(csv, out m_Xixue);
                    continue;
                }
                if (name == "wushifangyu")
                {
                    LoadRect(csv, out m_Wushifangyu);
                    continue;
                }
                if (name == "wudi")
                {
                    LoadRect(csv, out m_Wudi);
                    continue;
                }
                if (name == "zhongdu")
                {
                    LoadRect(csv, out m_Zhongdu);
                    continue;
                }
                if (name == "zhuoshao")
                {
                    LoadRect(csv, out m_Zhuoshao);
                    continue;
                }
                if (name == "chudian")
                {
                    LoadRect(csv, out m_Chudian);
                    continue;
                }
                if (name == "xuanyun")
                {
                    LoadRect(csv, out m_Xuanyun);
                    continue;
                }
                if (name == "mianyi")
                {
                    LoadRect(csv, out m_Mianyi);
                    continue;
                }

                // Any other name becomes a generic rectangle for skill images and full-screen
                // frames.
                RectConfig config = new RectConfig();
                config.m_strName = name;
                LoadRect(csv, out config.m_Rect);
                m_ListRect.Add(config);
            }
        }
        // If the image file is missing, m_Texture keeps its previous value, which is null after
        // Destroy, and the material is bound to that.
        byte[] Data = GameFile.GetFile("uitexture/damage.png");
        if (Data != null)
        {
            // The 0x0 texture is resized by LoadImage to match the image; Apply(false, true)
            // uploads it and frees the CPU-side copy.
            m_Texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
            m_Texture.name = "damage.png";
            m_Texture.LoadImage(Data);
            m_Texture.Apply(false, true);
            m_fTextureSize = m_Texture.width;// m_Texture.height = m_Texture.width
        }
        if( m_Material == null )
        {
            // Created once and reused across LoadTexture calls; SetTexture below rebinds it to the
            // newly loaded atlas.
            m_Material = new Material(Shader.Find("UI/UITexture"));
        }
        m_Material.SetTexture("_MainTex", m_Texture);
    }

    /// <summary>
    /// Peels off the lowest digit with % 10 and inserts it at the front, so the list reads most
    /// significant first. For 305 it builds [5], then [0,5], then [3,0,5]; 0 gives one zero glyph.
    /// Callers reject negative numbers, which would yield a negative index.
    /// </summary>
    static List<Rect> GetRender(Rect[] rc,long nNumber,bool bAddHeader)
    {
        List<Rect> list = new List<Rect>();
        while (true)
        {
            long n = nNumber % 10;
            list.Insert(0, rc[n]);
            if (nNumber >= 10)
            {
                nNumber /= 10;
            }
            else
            {
                break;
            }
        }
        return list;
    }

    /// <summary>
    /// First picks a digit table by type; types without one leave list null. Numbers with a table
    /// then get their marker inserted before the digits (Hurt, Recover and Huifu get none), while
    /// table-less types get only their marker. TypeMax yields an empty list, which AddDamage
    /// discards.
    /// </summary>
    static List<Rect> GetRender(DamageType type, long nNumber)
    {
        List<Rect> list = null;
        switch (type)
        {
            case DamageType.Hurt:
                list = GetRender(m_NumberHurt, nNumber, true);
                break;

            case DamageType.Gedang:
            case DamageType.Fanshang:
            case DamageType.Wushifangyu:
            case DamageType.Zhongdu:
            case DamageType.Zhuoshao:
            case DamageType.Chudian:
                list = GetRender(m_NumberHurt, nNumber, true);
                break;

            case DamageType.DecSP:
                list = GetRender(m_NumberHurt, nNumber, true);
                break;

            case DamageType.Crtical:
                list = GetRender(m_NumberCrtical, nNumber, true);
                break;

            case DamageType.IncSP:
                list = GetRender(m_NumberRecover, nNumber, true);
                break;

            case DamageType.Recover:
            case DamageType.Xixue:
                list = GetRender(m_NumberRecover, nNumber, true);
                break;

            case DamageType.RecoverCrtical:
                list = GetRender(m_NumberRecoverCrtical, nNumber, true);
                break;

            case DamageType.Huifu:
                list = GetRender(m_NumberRecover, nNumber, true);
                break;
        }
        if (list != null)
        {
            switch (type)
            {
                case DamageType.Crtical:
                    {
                        list.Insert(0, m_Crtical);
                    }
                    break;

                case DamageType.RecoverCrtical:
                    {
                        list.Insert(0, m_RecoverCrtical);
                    }
                    break;
                case DamageType.Zhongdu:
                    {
                        list.Insert(0, m_Zhongdu);
                    }
                    break;

                case DamageType.Zhuoshao:
                    {
                        list.Insert(0, m_Zhuoshao);
                    }
                    break;

                case DamageType.Chudian:
                    {
                        list.Insert(0, m_Chudian);
                    }
                    break;

                case DamageType.IncSP:
                case DamageType.DecSP:
                    {
                        list.Insert(0, m_SP);
                    }
                    break;

                case DamageType.Gedang:
                    {
                        list.Insert(0, m_Gedang);
                    }
                    break;

                case DamageType.Fanshang:
                    {
                        list.Insert(0, m_Fanshang);
                    }
                    break;

                case DamageType.Xixue:
                    {
                        list.Insert(0, m_Xixue);
                    }
                    break;

                case DamageType.Wushifangyu:
                    {
                        list.Insert(0, m_Wushifangyu);
                    }
                    break;
            }
        }
        else
        {
            list = new List<Rect>();
            switch (type)
            {
                case DamageType.Dodge:
                    list.Add(m_Dodge);
                    break;
                case DamageType.Gedang:
                    list.Add(m_Gedang);
                    break;
                case DamageType.Fanshang:
                    list.Add(m_Fanshang);
                    break;
                case DamageType.Xixue:
                    list.Add(m_Xixue);
                    break;
                case DamageType.Wushifangyu:
                    list.Add(m_Wushifangyu);
                    break;
                case DamageType.Wudi:
                    list.Add(m_Wudi);
                    break;
                case DamageType.Xuanyun:
                    list.Add(m_Xuanyun);
                    break;
                case DamageType.Mianyi:
                    list.Add(m_Mianyi);
                    break;
            }
        }
        return list;
    }

    /// <summary>
    /// Width is the sum of each glyph's truncated width and height is the tallest glyph; widths
    /// 20.6 and 18 give 38.
    /// </summary>
    static void GetRenderSize(List<Rect> list,out int nWidth,out int nHeight)
    {
        nWidth = 0;
        nHeight = 0;
        for (int i = list.Count - 1; i >= 0; --i)
        {
            Rect rc = list[i];
            int w = (int)rc.width;
            int h = (int)rc.height;
            nWidth += w;
            if (nHeight < h)
            {
                nHeight = h;
            }
        }
    }

    /// <summary>
    /// Moves every queued number to its fighter's current position, lifted by the name height from
    /// the render config, or by 2 units when the fighter has no render object; a null fighter slot
    /// leaves the old position.
    /// </summary>
    static internal void UpdateDamageFirstPos()
    {
        for (int i = m_ListDamage.Count - 1; i >= 0; --i)
        {
            Damage damage = m_ListDamage[i];
            AIFightObject FightObject = AIManager.m_FightObject[damage.m_nFighterPos];
            if (FightObject != null)
            {
                damage.m_vFirstPos = FightObject.GetPosition();
                if (FightObject.m_Object != null)
                {
                    damage.m_vFirstPos.y += FightObject.m_Object.m_ObjectRender.m_RenderConfig.m_fNameHeight;
                }
                else
                {
                    damage.m_vFirstPos.y += 2f;
                }
            }
        }
    }

    /// <summary>
    /// True when any queued number already uses slot n; AddDamage uses it to spread random numbers
    /// over slots.
    /// </summary>
    static bool KeyFrameDamageExist(int n)
    {
        for (int i = 0; i < m_ListDamage.Count; ++i)
        {
            if (m_ListDamage[i].m_nKeyFrame == n)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Negative numbers are logged and rejected, and a type that renders nothing is dropped without
    /// a log.
    /// </summary>
    static internal void AddDamage(DamageType type, int nFighterPos, Vector3 vPos, long nNumber, float fDelay, bool bRandPos)
    {
        if (nNumber < 0)
        {
            MainLoop.LogError("invalid damage:" + nNumber);
            return;
        }
        Damage damage = new Damage();
        damage.m_Type = type;
        damage.m_nFighterPos = nFighterPos;
        damage.m_Render = GetRender(type, nNumber);
        if (damage.m_Render == null || damage.m_Render.Count == 0)
        {
            return;
        }
        damage.m_vFirstPos = vPos;
        // The delay pushes the start into the future so RenderNumber waits before showing it.
        damage.m_fStartTime = BattleManager.m_fBattleTime + fDelay;
        if (bRandPos)
        {
            // Picks a slot from 1 to 7. Each probe step (k + 1) % 7 + 1 advances by two around the
            // cycle 1, 3, 5, 7, 2, 4, 6. If all seven slots are taken, the seventh step lands back
            // on the starting slot, which is then shared.
            damage.m_nKeyFrame = (UnityEngine.Random.Range(0, 1000) % 7 + 1);
            for (int i = 0; i < 7; ++i)
            {
                if ( ! KeyFrameDamageExist(damage.m_nKeyFrame) )
                {
                    break;
                }
                damage.m_nKeyFrame = ( damage.m_nKeyFrame + 1 ) % 7 + 1;
            }
        }
        else
        {
            damage.m_nKeyFrame = 0;
        }
        m_ListDamage.Add(damage);
        // Size is filled after the entry is queued; RenderNumber reads it only on later draws.
        GetRenderSize(damage.m_Render, out damage.m_nWidth, out damage.m_nHeight);
    }

    /// <summary>
    /// Negative damage is logged and rejected. The first entry into an empty queue starts the combo
    /// timer; later entries wait behind it.
    /// </summary>
    static internal void AddHitCount(int nCount,long nDamage)
    {
        if (nDamage < 0)
        {
            MainLoop.LogError("invalid damage:" + nDamage);
            return;
        }
        if (m_ListHitCount.Count == 0)
        {
            m_fHitCountStartTime = BattleManager.m_fBattleTime;
        }

        HitCount hitcount = new HitCount();
        hitcount.m_Count = GetRender(m_NumberCombo, nCount, false);
        hitcount.m_Damage = GetRender(m_NumberAllHurt, nDamage, false);
        // The count width and height come from the m_HitCount marker rectangle.
        hitcount.m_nCountWidth = (int)m_HitCount.width;
        hitcount.m_nCountHeight = (int)m_HitCount.height;
        GetRenderSize(hitcount.m_Damage, out hitcount.m_nDamageWidth, out hitcount.m_nDamageHeight);
        m_ListHitCount.Add(hitcount);
    }

    /// <summary>
    /// Does nothing when the key frame config ID is unknown. The instance goes on layer 4 when
    /// BattleAction.m_bLayered is set, else on layer 6, and fAdjustTime moves the start back so the
    /// curve begins that far in.
    /// </summary>
    static internal void AddSkillImageEffect(string strFileName,uint uFrameConfigID,float fAdjustTime)
    {
        KeyFrameConverter kf = KeyFrameConfig.GetConfig(uFrameConfigID);
        if (kf == null)
        {
            return;
        }
        SkillEffectImage image = new SkillEffectImage();
        image.m_Instance = ResourceManager.CreateInstance(strFileName, ResourceManager.EParentType.Effect,false, false, true);
        image.m_Instance.SetLayer(BattleAction.m_bLayered ? 4 : 6);
        image.m_fStartTime = BattleManager.m_fBattleTime - fAdjustTime;
        image.m_KeyFrame = kf;
        m_ListEffectImage.Add(image);
    }

    /// <summary>
    /// Takes the rectangle from m_ListRect by name, or else parses the name as x;y;w;h. Any other
    /// field count drops the image, and a field that fails to parse becomes 0 through TryParse.
    /// Parsed values are used as given, without the y negation LoadRect applies.
    /// </summary>
    static internal void AddSkillImage(string strFileName, string strRectName,uint uFrameConfigID,uint uAlign,float fAdjustTime)
    {
        KeyFrameConverter kf = KeyFrameConfig.GetConfig(uFrameConfigID);
        if (kf == null)
        {
            return;
        }

        SkillImage image = new SkillImage();
        RectConfig config = GetRect(strRectName);
        if (config == null)
        {
            string[] arrEx = strRectName.Split(';');
            if (arrEx.Length != 4)
            {
                return;
            }
            float x, y, w, h;
            float.TryParse(arrEx[0], out x);
            float.TryParse(arrEx[1], out y);
            float.TryParse(arrEx[2], out w);
            float.TryParse(arrEx[3], out h);
            image.m_Rect = new Rect();
            image.m_Rect.x = x;
            image.m_Rect.y = y;
            image.m_Rect.width = w;
            image.m_Rect.height = h;
        }
        else
        {
            image.m_Rect = config.m_Rect;
        }
        image.m_fStartTime = BattleManager.m_fBattleTime - fAdjustTime;
        image.m_KeyFrame = kf;
        image.m_uAlign = uAlign;

        // Reuses a texture already loaded for this file name; otherwise loads it and makes a new
        // material. A missing file drops the image without creating a group.
        SkillImageTexture skty = null;
        for (int i = m_ListSkillImageTexture.Count - 1; i >= 0; --i)
        {
            if (m_ListSkillImageTexture[i].m_strFileName == strFileName)
            {
                skty = m_ListSkillImageTexture[i];
                break;
            }
        }
        if (skty == null)
        {
            byte[] Data = GameFile.GetFile(strFileName);
            if (Data == null)
            {
                return;
            }
            skty = new SkillImageTexture();
            m_ListSkillImageTexture.Add(skty);
            skty.m_strFileName = strFileName;
            skty.m_Texture = new Texture2D(0, 0, TextureFormat.ARGB32, false);
            skty.m_Texture.name = strFileName;
            skty.m_Texture.LoadImage(Data);
            skty.m_Texture.Apply(false, true);

            skty.m_Material = new Material(Shader.Find("UI/UITexture"));
            skty.m_Material.SetTexture("_MainTex", skty.m_Texture);
        }
        skty.m_ListSkillImage.Add(image);
    }

    /// <summary>
    /// Replaces any current full-screen image. With bNineRect, the names are strName plus 1 to 9,
    /// so "frame" looks up frame1 to frame9. If the single name is not found, m_SingleRect is null
    /// and RenderFullScreenImage takes the grid path, where every slot is null and nothing is
    /// drawn.
    /// </summary>
    static internal void AddFullScreen(string strName,uint uFrameConfigID, bool bNineRect, float fAdjustTime)
    {
        KeyFrameConverter kf = KeyFrameConfig.GetConfig(uFrameConfigID);
        if (kf == null)
        {
            return;
        }
        m_FullScreenImage = new FullScreenImage();
        m_FullScreenImage.m_fStartTime = BattleManager.m_fBattleTime - fAdjustTime;
        m_FullScreenImage.m_KeyFrame = kf;
        if (bNineRect)
        {
            for (int i = 0; i < m_FullScreenImage.m_Rect.Length; ++i)
            {
                m_FullScreenImage.m_Rect[i] = GetRect(strName + (i + 1));
            }
        }
        else
        {
            m_FullScreenImage.m_SingleRect = GetRect(strName);
        }
    }

    /// <summary>
    /// Drops only the queued damage numbers; combo, skill and full-screen state stay.
    /// </summary>
    static internal void Clear()
    {
        m_ListDamage.Clear();
    }

    /// <summary>
    /// Resets the per-entry display time along with the queue, so the next combo starts from a full
    /// 1.
    /// </summary>
    static internal void ClearHitCount()
    {
        m_fSingleTime = 1f;
        m_ListHitCount.Clear();
    }

    /// <summary>
    /// True once the combo queue is empty, either because RenderHitCount drained it or because
    /// ClearHitCount ran.
    /// </summary>
    static internal bool Complete()
    {
        return m_ListHitCount.Count == 0;
    }

    /// <summary>
    /// Turns a pixel rectangle into a normalized source rectangle for Graphics.DrawTexture by
    /// dividing by the texture size.
    /// </summary>
    static Rect GetUV(Rect uv, float fTextureWidth, float fTextureHeight)
    {
        Rect rc = uv;
        rc.x /= fTextureWidth;
        rc.y /= fTextureHeight;
        rc.width /= fTextureWidth;
        rc.height /= fTextureHeight;
        return rc;
    }

    static Rect GetUV(Rect uv)
    {
        return GetUV(uv,m_fTextureSize, m_fTextureSize);
    }

    /// <summary>
    /// Scales a rectangle in UI units to screen pixels by UIManager.m_fUIToPixel.
    /// </summary>
    static Rect GetPixelRect(Rect rc)
    {
        rc.x *= UIManager.m_fUIToPixel;
        rc.y *= UIManager.m_fUIToPixel;
        rc.width *= UIManager.m_fUIToPixel;
        rc.height *= UIManager.m_fUIToPixel;
        return rc;
    }

    /// <summary>
    /// Draws each number that has started using its slot's curve and removes it once the curve
    /// ends. The curve scale is multiplied by m_fUIToPixel and halved, and offset Y is converted to
    /// pixels.
    /// </summary>
    static void RenderNumber()
    {
        float fOpacity = 1.0f;
        float fOffsetX = 0f;
        float fOffsetY = 0f;
        float fScaleX = 1f;
        float fScaleY = 1f;
        float fRotate = 0f;
        for (int i = m_ListDamage.Count - 1; i >= 0; --i)
        {
            Damage d = m_ListDamage[i];
            if (d.m_fStartTime > BattleManager.m_fBattleTime)
            {
                continue;
            }
            float fTime = BattleManager.m_fBattleTime - d.m_fStartTime;
            if (!m_KeyFrameHurt[d.m_nKeyFrame].GetFrame(fTime, ref fOpacity, ref fOffsetX, ref fOffsetY, ref fScaleX, ref fScaleY, ref fRotate))
            {
                m_ListDamage.RemoveAt(i);
                continue;
            }
            fScaleX *= UIManager.m_fUIToPixel;
            fScaleY *= UIManager.m_fUIToPixel;

            fScaleX *= 0.5f;
            fScaleY *= 0.5f;
            fOffsetY *= UIManager.m_fUIToPixel;
            float w = d.m_nWidth * fScaleX;
            float h = d.m_nHeight * fScaleY;

            Vector2 vPos = Vector2.zero;
            // WorldToScreenPoint has its origin at the bottom left, while DrawTexture rectangles
            // start at the top left, hence the flip of y.
            vPos = Camera.main.WorldToScreenPoint(d.m_vFirstPos);
            vPos.y = Screen.height - vPos.y;

            // Centres the block on the anchor, then clamps it inside the screen. For example, w
            // 200 and anchor x 1900 on a 1920-wide screen give 1800, and since 1800 + 200 is more
            // than 1920 it moves to 1720.
            fOffsetX += vPos.x - w / 2;
            fOffsetY += vPos.y - h / 2;
            if (fOffsetX + w > Screen.width)
            {
                fOffsetX = Screen.width - w;
            }
            if (fOffsetY + h > Screen.height)
            {
                fOffsetY = Screen.height - h;
            }
            if (fOffsetX < 0)
            {
                fOffsetX = 0;
            }
            if (fOffsetY < 0)
            {
                fOffsetY = 0;
            }

            Color color = new Color(0.5f, 0.5f, 0.5f, fOpacity);

            int nCount = d.m_Render.Count;
            // Glyphs go left to right, each shifted up by half its unscaled atlas height, with the
            // cursor advancing by the scaled width.
            for (int j = 0; j < nCount; ++j)
            {
                Rect uv = d.m_Render[j];
                Rect rc = new Rect(fOffsetX, fOffsetY - uv.height / 2, fScaleX * uv.width, fScaleY * uv.height);
                fOffsetX += uv.width * fScaleX;
                Graphics.DrawTexture(rc, m_Texture, GetUV(uv), 0, 0, 0, 0, color);
            }
        }
    }

    /// <summary>
    /// Walks each texture group and its images from the end so removal keeps indices valid. An
    /// image whose curve has ended is removed, and the group's texture and material are destroyed
    /// once its list is empty.
    /// </summary>
    static void RenderSkillImage()
    {
        float fOpacity = 1.0f;
        float fOffsetX = 0f;
        float fOffsetY = 0f;
        float fScaleX = 1f;
        float fScaleY = 1f;
        float fRotate = 0f;

        for (int j = m_ListSkillImageTexture.Count - 1; j >= 0; --j)
        {
            SkillImageTexture Image = m_ListSkillImageTexture[j];
            for (int i = Image.m_ListSkillImage.Count - 1; i >= 0; --i)
            {
                SkillImage image = Image.m_ListSkillImage[i];
                if (image.m_fStartTime > BattleManager.m_fBattleTime)
                {
                    continue;
                }
                float fTime = BattleManager.m_fBattleTime - image.m_fStartTime;
                if (!image.m_KeyFrame.GetFrame(fTime, ref fOpacity, ref fOffsetX, ref fOffsetY, ref fScaleX, ref fScaleY, ref fRotate))
                {
                    Image.m_ListSkillImage.RemoveAt(i);
                    if (Image.m_ListSkillImage.Count == 0)
                    {
                        m_ListSkillImageTexture.RemoveAt(j);
                        if (Image.m_Texture != null)
                        {
                            GameObject.DestroyImmediate(Image.m_Texture);
                            Image.m_Texture = null;
                        }
                        GameObject.DestroyImmediate(Image.m_Material);
                        Image.m_Material = null;
                    }
                    continue;
                }

                Rect uv = image.m_Rect;
                // Offsets and size are in UI units and become pixels through GetPixelRect before
                // alignment.
                Rect rc = new Rect(fOffsetX, fOffsetY, fScaleX * uv.width, fScaleY * uv.height);

                Rect p = GetPixelRect(rc);
                if (image.m_uAlign == 1)
                {
                    // 垂直居中
                    p.y += Screen.height / 2 - p.height / 2;
                }
                else if (image.m_uAlign == 2)
                {
                    // Align 2 puts the image's bottom on the screen's bottom edge; for align 1 on
                    // a 1080-pixel screen with an image 200 high, y grows by 440.
                    p.y += Screen.height - p.height;
                }

                Graphics.DrawTexture(p, Image.m_Texture, GetUV(uv, Image.m_Texture.width, Image.m_Texture.height), 0, 0, 0, 0);
            }
        }
    }

    /// <summary>
    /// Smallest X scale over all frames of a curve, or float.MaxValue when it has none;
    /// RenderHitCount uses it to reserve space for the damage digits at their smallest size.
    /// </summary>
    static float GetKeyMinScale(KeyFrameConverter key)
    {
        float fMin = float.MaxValue;
        int nMax = key.m_FrameList.Count;
        for (int i = 0; i < nMax; ++i)
        {
            KeyFrameConverter.FrameMatrix km = key.m_FrameList[i];
            if (fMin > km.m_fScaleX)
            {
                fMin = km.m_fScaleX;
            }
        }
        return fMin;
    }

    /// <summary>
    /// Draws only the front combo entry. The front entry is removed and the timer restarts when
    /// another entry is waiting and its time is used up, or when any of its four curves ends. The
    /// loop then tries the next entry in the same frame.
    /// </summary>
    static void RenderHitCount()
    {
        float fOpacity = 1.0f;
        float fOffsetX = 0f;
        float fOffsetY = 0f;
        float fScaleX = 1f;
        float fScaleY = 1f;
        float fRotate = 0f;

        // 计算单次动画的总时间
        m_fSingleTime = System.Math.Min(m_fSingleTime, 1f / m_ListHitCount.Count);

        while (m_ListHitCount.Count > 0)
        {
            HitCount hit = m_ListHitCount[0];
            float fTime = BattleManager.m_fBattleTime - m_fHitCountStartTime;
            // 时间控制
            if (m_ListHitCount.Count > 1 && fTime > m_fSingleTime)
            {
                m_ListHitCount.RemoveAt(0);
                m_fHitCountStartTime = BattleManager.m_fBattleTime;
                continue;
            }
            if (!m_KeyFrameHitCountMarker.GetFrame(fTime, ref fOpacity, ref fOffsetX, ref fOffsetY, ref fScaleX, ref fScaleY, ref fRotate))
            {
                m_ListHitCount.RemoveAt(0);
                m_fHitCountStartTime = BattleManager.m_fBattleTime;
                continue;
            }

            float fMinScale = GetKeyMinScale(m_KeyFrameHitCountNumber);

            if (!m_KeyFrameHitCountNumber.GetFrame(fTime, ref fOpacity, ref fOffsetX, ref fOffsetY, ref fScaleX, ref fScaleY, ref fRotate))
            {
                m_ListHitCount.RemoveAt(0);
                m_fHitCountStartTime = BattleManager.m_fBattleTime;
                continue;
            }
            fScaleX *= 0.5f;
            fScaleY *= 0.5f;

            // The marker's right edge sits at the curve offset plus the screen width, and its
            // bottom sits at the curve Y plus half the screen height.
            fOffsetX += UIManager.m_fScreenWidth;   // 移动到屏幕最右边
            fOffsetX -= m_HitCount.width * fScaleX;             // 给后续数据预留一点空间
            float height = m_HitCount.height * fScaleY;         // 计算渲染高度

            Rect rcHitCount = new Rect(fOffsetX, fOffsetY + UIManager.m_fScreenHeight / 2f - height, m_HitCount.width * fScaleX, height);
            Graphics.DrawTexture(GetPixelRect(rcHitCount), m_Texture, GetUV(m_HitCount), 0, 0, 0, 0);
            // The cursor then moves back into the marker (half its width for THAI, three fifths
            // otherwise) and up a fifth of its height, so the count digits end there and run right
            // to left.
            if (RoleInfo.m_language == "THAI")
            {
                fOffsetX += m_HitCount.width * fScaleX * 1 / 2;
            }
            else
            {
                fOffsetX += m_HitCount.width * fScaleX * 3 / 5;
            }
            fOffsetY -= height * 1 / 5;     // 上移一些...

            // 右对齐 向左逐位渲染  将数字上移20%的高度
            Rect rc;
            int nCount = hit.m_Count.Count;
            for (int i = nCount - 1; i >= 0; --i)
            {
                rc = hit.m_Count[i];
                height = rc.height * fScaleY;
                fOffsetX -= rc.width * fScaleX;
                rcHitCount = new Rect(fOffsetX, fOffsetY + UIManager.m_fScreenHeight / 2f - height, rc.width * fScaleX, height);
                Graphics.DrawTexture(GetPixelRect(rcHitCount), m_Texture, GetUV(rc), 0, 0, 0, 0);
            }

            // 伤害动画
            // 移动伤害提示标记
            if (!m_KeyFrameAllHurtMarker.GetFrame(fTime, ref fOpacity, ref fOffsetX, ref fOffsetY, ref fScaleX, ref fScaleY, ref fRotate))
            {
                m_ListHitCount.RemoveAt(0);
                m_fHitCountStartTime = BattleManager.m_fBattleTime;
                continue;
            }
            fScaleX *= 0.5f;
            fScaleY *= 0.5f;

            fMinScale = GetKeyMinScale(m_KeyFrameAllHurtMarker);
            fOffsetX += UIManager.m_fScreenWidth;
            // The total-damage marker moves left by the damage digits' width at the curve's
            // smallest scale plus two fifths of its own width, so that the marker and the digits
            // fit at the right edge.
            fOffsetX -= (hit.m_nDamageWidth * fMinScale + m_All.width * fScaleX * 2 / 5);  // 给后续数据预留一点空间
            height = m_All.height * fScaleY;

            rcHitCount = new Rect(fOffsetX, fOffsetY + UIManager.m_fScreenHeight / 2f - height, m_All.width * fScaleX, height);
            Graphics.DrawTexture(GetPixelRect(rcHitCount), m_Texture, GetUV(m_All), 0, 0, 0, 0);

            if (!m_KeyFrameAllHurtNumber.GetFrame(fTime, ref fOpacity, ref fOffsetX, ref fOffsetY, ref fScaleX, ref fScaleY, ref fRotate))
            {
                m_ListHitCount.RemoveAt(0);
                m_fHitCountStartTime = BattleManager.m_fBattleTime;
                continue;
            }
            // The number curve's offset is shifted by the screen width again, then moved left by
            // the reserved digit width; THAI moves further left and lower instead of up.
            fOffsetX += UIManager.m_fScreenWidth;
            if (RoleInfo.m_language == "THAI")
            {
                fOffsetX -= (hit.m_nDamageWidth * fMinScale + m_All.width * fScaleX * 1 / 5);  // 给后续数据预留一点空间
                fOffsetY += height * 1 / 2;
            }
            else
            {
                fOffsetX -= hit.m_nDamageWidth * fMinScale;
                fOffsetY -= height * 1 / 5;     // 上移一些...
            }

            nCount = hit.m_Damage.Count;
            int n = 0;
            // Damage digits go left to right from the cursor, bottom-aligned like the marker.
            for (; n < nCount; ++n)
            {
                rc = hit.m_Damage[n];
                height = rc.height * fScaleY;
                rcHitCount = new Rect(fOffsetX, fOffsetY + UIManager.m_fScreenHeight / 2f - height, rc.width * fScaleX, height);
                fOffsetX += rc.width * fScaleX;
                Graphics.DrawTexture(GetPixelRect(rcHitCount), m_Texture, GetUV(rc), 0, 0, 0, 0);
            }
            break;
        }
    }

    /// <summary>
    /// Ends and nulls the image when its curve ends. A single rectangle is normalized and stretched
    /// over the whole screen at the curve's opacity; otherwise the nine cells are drawn in rows,
    /// top to bottom.
    /// </summary>
    static void RenderFullScreenImage()
    {
        float fOpacity = 1.0f;
        float fOffsetX = 0f;
        float fOffsetY = 0f;
        float fScaleX = 1f;
        float fScaleY = 1f;
        float fRotate = 0f;

        float fTime = BattleManager.m_fBattleTime - m_FullScreenImage.m_fStartTime;
        if (!m_FullScreenImage.m_KeyFrame.GetFrame(fTime, ref fOpacity, ref fOffsetX, ref fOffsetY, ref fScaleX, ref fScaleY, ref fRotate))
        {
            m_FullScreenImage = null;
            return;
        }
        if (m_FullScreenImage.m_SingleRect != null)
        {
            Rect rc = m_FullScreenImage.m_SingleRect.m_Rect;
            rc.x /= m_fTextureSize;
            rc.y /= m_fTextureSize;
            rc.width /= m_fTextureSize;
            rc.height /= m_fTextureSize;
            Graphics.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), m_Texture, rc, 0, 0, 0, 0, new Color(1.0f, 1.0f, 1.0f, fOpacity));
        }
        else
        {
            RenderFullScreenGrid(0, 0, 0, fOpacity);
            RenderFullScreenGrid(1, 64, 0, fOpacity);
            RenderFullScreenGrid(2, 16, 0, fOpacity);
            RenderFullScreenGrid(3, 0, 128, fOpacity);
            RenderFullScreenGrid(4, 64, 128, fOpacity);
            RenderFullScreenGrid(5, 16, 128, fOpacity);
            RenderFullScreenGrid(6, 0, 2, fOpacity);
            RenderFullScreenGrid(7, 64, 2, fOpacity);
            RenderFullScreenGrid(8, 16, 2, fOpacity);
        }
    }

    /// <summary>
    /// X codes 0, 64 and 16 mean left, middle and right, and Y codes 0, 128 and 2 mean top, middle
    /// and bottom; 1 is handled like 0. Corner cells are 64 pixels, and the middle cells stretch,
    /// so on a 1920x1080 screen the centre cell is at (64,64) with size 1792x952.
    /// </summary>
    static void RenderFullScreenGrid(int nIndex, uint uAlignX, uint uAlignY, float fOpacity)
    {
        RectConfig config = m_FullScreenImage.m_Rect[nIndex];
        if (config == null)
        {
            return;
        }
        float fGridX = 0f;
        float fGridY = 0f;
        float fGridW = 64f;
        float fGridH = 64f;
        switch (uAlignX)
        {
            case 0:
                break;
            case 64:
                fGridX = fGridW;
                fGridW = Screen.width - fGridW * 2;
                break;
            case 16:
                fGridX = Screen.width - fGridW;
                break;
        }
        switch (uAlignY)
        {
            case 0:
                break;
            case 128:
                fGridY = fGridH;
                fGridH = Screen.height - fGridH * 2;
                break;
            case 2:
                fGridY = Screen.height - fGridH;
                break;
            case 1:
                break;
        }
        Rect rect = new Rect(fGridX, fGridY, fGridW, fGridH);
        Graphics.DrawTexture(rect, m_Texture, GetUV(config.m_Rect), 0, 0, 0, 0, new Color(1.0f, 1.0f, 1.0f, fOpacity));
    }

    /// <summary>
    /// Moves each effect instance along its curve and destroys it when the curve ends. The offset,
    /// lifted by half the screen height, is turned into a world point by
    /// UIObjectRender.ScreenToWorld and pushed 1000 units along z; only X and Y scale are applied,
    /// not opacity or rotation.
    /// </summary>
    static internal void Update()
    {
        float fOpacity = 1.0f;
        float fOffsetX = 0f;
        float fOffsetY = 0f;
        float fScaleX = 1f;
        float fScaleY = 1f;
        float fRotate = 0f;

        for (int i = m_ListEffectImage.Count - 1; i >= 0; --i)
        {
            SkillEffectImage image = m_ListEffectImage[i];
            float fTime = BattleManager.m_fBattleTime - image.m_fStartTime;
            if ( ! image.m_KeyFrame.GetFrame(fTime, ref fOpacity, ref fOffsetX, ref fOffsetY, ref fScaleX, ref fScaleY, ref fRotate) )
            {
                image.m_Instance.Destroy();
                m_ListEffectImage.RemoveAt(i);
                continue;
            }

            fOffsetY += UIManager.m_fScreenHeight / 2;
            Vector3 vPos = UIObjectRender.ScreenToWorld(fOffsetX, fOffsetY, 0f);

            vPos.z += 1000;
            image.m_Instance.SetPosition(vPos);

            image.m_Instance.SetScale(new Vector3(fScaleX, fScaleY, 1));
        }
    }

    /// <summary>
    /// Draws numbers, then skill images, then the combo readout, then the full-screen image, so
    /// later ones are drawn over earlier ones; empty queues are skipped, which keeps RenderHitCount
    /// from dividing by a zero count.
    /// </summary>
    static internal void Render()
    {
        if (m_ListDamage.Count > 0)
        {
            RenderNumber();
        }
        if (m_ListSkillImageTexture.Count > 0)
        {
            RenderSkillImage();
        }
        if (m_ListHitCount.Count > 0)
        {
            RenderHitCount();
        }
        if (m_FullScreenImage != null)
        {
            RenderFullScreenImage();
        }
    }
}
