/*
 * Loads dungeon chapter, stage, star-reward and page configuration from CSV files into static
 * lists, and answers lookups and navigation queries over them. Init has to run before any lookup.
 * It builds the chapters first, because stages and star rewards are attached to chapters found by
 * ID through GetChapter. Chapters and stages share the Node base. m_ListChapter holds Chapter
 * objects, and each chapter's m_ListStage holds Stage objects in file order. Previous and next
 * navigation walks m_ListChapter by each chapter's stored position and node type.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//副本配置
internal static class Duplicate
{
    /// <summary>
    /// Splits the text on ';' into entries and each entry on '-' into type, ID, count and an
    /// optional max count. For example, "1-1001-5;2-7-1-3" gives the items (1,1001,5,0) and
    /// (2,7,1,3). An entry with fewer than three parts still yields a DropItem, with every field
    /// zero. A part that fails to parse also stays zero, because TryParse writes 0 on failure. Null
    /// or empty input returns null.
    /// </summary>
    static DropItem[] LoadDropItem(string str)
    {
        if(str != null && str.Length > 0)
        {
            string[] szItems = str.Split(';');
            if(szItems != null && szItems.Length > 0)
            {
                DropItem[] items = new DropItem[szItems.Length];
                for(int i=0; i<items.Length; ++i)
                {
                    items[i] = new DropItem();
                    string[] szOne = szItems[i].Split('-');
                    if(szOne != null && szOne.Length >= 3)
                    {
                        uint.TryParse(szOne[0], out items[i].m_uType);
                        uint.TryParse(szOne[1], out items[i].m_uID);
                        uint.TryParse(szOne[2], out items[i].m_uCount);
                        // Only exactly four parts set the max. With five or more parts,
                        // m_uCountMax stays 0.
                        if(szOne.Length == 4)
                        {
                            uint.TryParse(szOne[3], out items[i].m_uCountMax);
                        }
                    }
                }

                return items;
            }
        }

        return null;
    }
	
    /// <summary>
    /// Reads one string-array cell and resolves each entry through MeshConfig.GetConfig. An entry
    /// that parses to 0 or fails to parse leaves a null slot. An unknown ID logs an error and also
    /// leaves null, so the result length always equals the entry count.
    /// </summary>
    static MeshConfig.Render[] LoadMeshRenderConfig(CSVReader csv)
    {
        string[] arrMeshRender = csv.NextStringArray();
		if (null != arrMeshRender && arrMeshRender.Length > 0)
        {
			MeshConfig.Render[]arrRender = new MeshConfig.Render[arrMeshRender.Length];
            for (int i = 0; i < arrRender.Length; i++)
            {
				uint uMeshRenderID = 0;
				uint.TryParse(arrMeshRender[i],out uMeshRenderID);
				if (uMeshRenderID != 0)
				{
					arrRender[i]=MeshConfig.GetConfig(uMeshRenderID);
					if (arrRender[i]==null)
					{
						MainLoop.LogError("invalid duplicate mesh:"+uMeshRenderID);
					}
				}
			}
		    return arrRender;
        }
		else
			return null;
    }

    /// <summary>
    /// Always consumes two float-array cells, so the caller's column order stays fixed whatever
    /// they contain. The first cell sets m_vUI only when it holds exactly two values. The second
    /// becomes point pairs only when its count is even and at least 2; for example, [1,2,3,4] gives
    /// (1,2),(3,4). Otherwise m_vPoint stays null. The method always returns true.
    /// </summary>
    static bool LoadNode(Node node, CSVReader csv)
    {
        float[] fUI = csv.NextFloatArray();
        if (null != fUI && fUI.Length == 2)
        {
            node.m_vUI.x = fUI[0];
            node.m_vUI.y = fUI[1];
        }

        fUI = csv.NextFloatArray();
        if (null != fUI && fUI.Length > 1 && (fUI.Length % 2) == 0)
        {
            node.m_vPoint = new Vector2[fUI.Length / 2];
            for (int i = 0; i < node.m_vPoint.Length; i++)
            {
                node.m_vPoint[i].x = fUI[i * 2];
                node.m_vPoint[i].y = fUI[i * 2 + 1];
            }
        }

        return true;
    }

    /// <summary>
    /// Reads dup_check_point.csv row by row in a fixed column order. A row whose parent chapter ID
    /// is not already loaded is skipped, which is why LoadChapter must run first. Each stage is
    /// appended to its parent's list, so stage order within a chapter is file order.
    /// </summary>
    static void LoadStage()
    {
        CSVReader csv = new CSVReader("config/dup_check_point.csv");
        while (csv.NextLine())
        {
            uint uID = csv.NextUInt();
            uint uParent = csv.NextUInt();
            Chapter parent = GetChapter(uParent);
            if (null == parent)
                continue;

            Stage stage = new Stage();
            stage.m_uID = uID;
            stage.m_Parent = parent;
            parent.m_ListStage.Add(stage);
            stage.m_strName = csv.NextString();
            stage.m_nColorIndex = csv.NextInt();

            stage.m_nTili = csv.NextInt();
            stage.m_uItem = LoadDropItem(csv.NextString());
            stage.m_uFirstItem = LoadDropItem(csv.NextString());

            // Read and discarded so that the following columns stay aligned.
            csv.NextUInt();

            // This drop list is not stored on the stage itself. It only feeds the item box built
            // at the end of the row, and only when it is non-empty.
            DropItem[] drop = LoadDropItem(csv.NextString());
            stage.m_nMaxFight = csv.NextInt();
            stage.m_strDesc = csv.NextString();
            stage.m_StageType = (Stage.StageType)csv.NextUInt();
            stage.m_NodeType = NodeType.StageNormal;
            LoadNode(stage, csv);

            // Expects "id;scale". For example, "12;1.5" gives mesh 12 and scale 1.5. Any other
            // number of parts leaves both values at zero.
            string strMesh = csv.NextString();
            string[] szMesh = strMesh.Split(';');
            if(szMesh != null && szMesh.Length == 2)
            {
                uint.TryParse(szMesh[0], out stage.m_uMeshID);
                float.TryParse(szMesh[1], out stage.m_fMeshScale);
            }

            //拿到宝藏头像图标
            stage.m_strHeadIcon = csv.NextString();

            //拿到宝箱图标地址
            stage.m_vItemPos = csv.NextVector2();

            // The box name column is read only when the drop list is non-empty. Because it is the
            // row's last read, skipping it does not shift other columns.
            if(drop != null && drop.Length > 0)
            {
                StageItem item = new StageItem();
                item.m_Owner = stage;
                item.m_uItem = drop;
                item.m_strItemBoxName = csv.NextString();

                stage.m_StageItemBox = item;
            }
        }
    }

    /// <summary>
    /// Reads dup_chapter.csv twice. The first pass builds Chapter objects in file order, skipping
    /// rows with ID 0, and records the last chapter of each type. The second pass reopens the same
    /// file and stores the ID, type and one later text column of every nonzero row as a
    /// ZhuanjiMapConfig, whatever the row's type.
    /// </summary>
    static void LoadChapter()
    {
        CSVReader csv = new CSVReader("config/dup_chapter.csv");
        int nChapterNormal=0;
        int nChapterHard=0;
        int nChapterTiaozhan=0;
        Chapter LastNormalChapter=null;        
        Chapter LastHardChapter=null;        
        Chapter LastTiaozhanChapter=null;        
        Chapter LastZhuanjiChapter=null;        
        while (csv.NextLine())
        {
            uint uID = csv.NextUInt();
            if (0 == uID)
                continue;

            Chapter chapter = new Chapter();
            // Taken before Add, so it equals the chapter's index in m_ListChapter.
            // GetPreviousChapter and GetNextChapter rely on this.
            chapter.m_nAllIndex = m_ListChapter.Count;
            m_ListChapter.Add(chapter);
            chapter.m_uID = uID;
            chapter.m_strName = csv.NextString();
            chapter.m_NodeType = (NodeType)csv.NextUInt();
            chapter.m_uViewLevel = csv.NextUInt();
            chapter.m_uEnterLevel = csv.NextUInt();
            chapter.m_uPreChapter = csv.NextUInt();
            chapter.m_strTitle = csv.NextString();
            chapter.m_strHead = csv.NextString();
            
            chapter.m_nDupRoleCount = 0;
            
            LoadNode(chapter, csv);
            chapter.m_strBG = csv.NextString();
            chapter.m_strTex = csv.NextString();
            chapter.m_vTexSize = csv.NextVector2();
            chapter.m_strStageBG = csv.NextString();
            chapter.m_nPage = csv.NextInt();
            chapter.m_vEffectPos = csv.NextVector2();
            chapter.m_uEffectID = csv.NextUInt();


            
            // Turns a positive page number into a 0-based value; for example, 3 becomes 2. A value
            // of 0 or below is kept unchanged.
            if(chapter.m_nPage>0)
            {
                chapter.m_nPage--;
            }

            // Created empty here so that LoadStage and LoadStarReward can append to it later.
            chapter.m_ListStage = new List<Node>();

            chapter.m_ListStarReward = new List<ChapterStarReward>();

            //记录每个类型中最后一个索引,所有类型中的最后一个索引
            switch(chapter.m_NodeType)
            {
                // The per-type counters give m_nTypeIndex, the chapter's 0-based position among
                // chapters of its own type; for example, the third Hard chapter in the file gets
                // 2. Zhuanji chapters only update their last-chapter reference and keep
                // m_nTypeIndex at 0. Other types, such as Richang, touch neither.
                case NodeType.ChapterNormal:
                LastNormalChapter=chapter;
                chapter.m_nTypeIndex=nChapterNormal;
                nChapterNormal++;
                break;
                case NodeType.ChapterHard:
                LastHardChapter=chapter;
                chapter.m_nTypeIndex=nChapterHard;
                nChapterHard++;
                break;
                case NodeType.ChapterTiaozhan:
                LastTiaozhanChapter=chapter;
                chapter.m_nTypeIndex=nChapterTiaozhan;
                nChapterTiaozhan++;
                break;
                case NodeType.ChapterZhuanji:
                LastZhuanjiChapter=chapter;
                break;
            }            
        }
        
        
        // Each value is the last chapter of that type in file order, or null if the file has none
        // of that type.
        m_LastNormalChapterInCsv=LastNormalChapter;
        m_LastHardChapterInCsv=LastHardChapter;
        m_LastTiaozhanChapterInCsv=LastTiaozhanChapter;
        m_LastZhuanjiChapterInCsv=LastZhuanjiChapter;

        //记录专辑中的代码信息
        CSVReader csvZhuanjiMap = new CSVReader("config/dup_chapter.csv");
        while (csvZhuanjiMap.NextLine())
        {
            // The skipped reads below must stay in step with the columns the first pass reads.
            // Adding or moving a column before the map string means changing both passes.
            uint uID = csvZhuanjiMap.NextUInt();
            if (0 == uID)
                continue;

            ZhuanjiMapConfig ZhuanjiMap = new ZhuanjiMapConfig();
            ZhuanjiMap.m_defineid = uID;
            csvZhuanjiMap.NextString();
            ZhuanjiMap.m_Type = csvZhuanjiMap.NextUInt();
            csvZhuanjiMap.NextUInt();
            csvZhuanjiMap.NextUInt();
            csvZhuanjiMap.NextUInt();
            csvZhuanjiMap.NextString();
            csvZhuanjiMap.NextString();
            csvZhuanjiMap.NextString();
            csvZhuanjiMap.NextString();
            csvZhuanjiMap.NextString();
            ZhuanjiMap.m_MapString = csvZhuanjiMap.NextString();
            m_ListZhuanjiMap.Add(ZhuanjiMap);
        }        
    }

    /// <summary>
    /// Adds each row's star requirement and rewards to its chapter's m_ListStarReward in file
    /// order. Rows with parent 0 or with an unknown chapter are skipped. The lists exist only after
    /// LoadChapter has run.
    /// </summary>
    static void LoadStarReward()
    {
        CSVReader csv = new CSVReader("config/dup_chapter_star_reward.csv");
        while (csv.NextLine())
        {
            string strName = csv.NextString();
            uint uParent = csv.NextUInt();
            if (0 == uParent)
                continue;

            Chapter parent = GetChapter(uParent);
            if (null == parent)
                continue;

            ChapterStarReward star = new ChapterStarReward();

            star.m_uStar = csv.NextUInt();
            star.m_uItem = LoadDropItem(csv.NextString());

            parent.m_ListStarReward.Add(star);
        }
    }

    /// <summary>
    /// Rebuilds m_ListPage on each call. Rows with page 0 are skipped. When a page number repeats,
    /// the first row wins, because GetPage already finds it and the later row is ignored.
    /// </summary>
    static void LoadPage()
    {
        m_ListPage = new List<ChapterPage>();
        CSVReader csv = new CSVReader("config/dup_chapter_page.csv");
        while (csv.NextLine())
        {
            uint uPage = csv.NextUInt();
            if (0 == uPage)
                continue;

            ChapterPage page = GetPage(uPage);
            if (null != page)
                continue;

            page = new ChapterPage();
            page.m_uPage = uPage;
            page.m_strBG = csv.NextString();
            page.m_vEffectPos = csv.NextVector2();
            page.m_uEffectID = csv.NextUInt();
            m_ListPage.Add(page);
        }
    }

    /// <summary>
    /// The load order matters. Chapters have to exist before stages and star rewards can find them
    /// by ID. The chapter and Zhuanji lists are replaced here, so calling Init again rebuilds them
    /// rather than appending.
    /// </summary>
    internal static void Init()
    {
        m_ListChapter = new List<Node>();
        m_ListZhuanjiMap = new List<ZhuanjiMapConfig>();
        LoadChapter();
        LoadStage();
        LoadStarReward();
		LoadPage();
	}


    /// <summary>
    /// Searches from the end of the list, so if two chapters share an ID, the one loaded later is
    /// returned. Returns null when no chapter matches. The cast holds because only LoadChapter adds
    /// to m_ListChapter.
    /// </summary>
    internal static Chapter GetChapter(uint uID)
    {
        for (int i = m_ListChapter.Count - 1; i >= 0; --i)
        {
            Chapter obj = (Chapter)m_ListChapter[i];
            if (obj.m_uID == uID)
            {
                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// Same backward search as GetChapter. LoadPage keeps page numbers unique, so at most one page
    /// can match.
    /// </summary>
    internal static ChapterPage GetPage(uint uPage)
    {
        for (int i = m_ListPage.Count - 1; i >= 0; --i)
        {
            ChapterPage obj = m_ListPage[i];
            if (obj.m_uPage == uPage)
            {
                return obj;
            }
        }

        return null;
    }

    /// <summary>
    /// Counts every node appended by LoadStage for this chapter.
    /// </summary>
    internal static uint GetChapterChildCount(Chapter chapter)
    {
        return (uint)chapter.m_ListStage.Count;
    }

    /// <summary>
    /// Scans every stage of every chapter, checking the node type before casting. Chapters are
    /// scanned from last to first, so with duplicate stage IDs a stage in a later chapter wins.
    /// </summary>
    internal static Stage GetChapterStage(uint uID)
    {
        for (int i = m_ListChapter.Count - 1; i >= 0; --i)
        {
            Chapter obj = (Chapter)m_ListChapter[i];
            for (int j = 0; j < obj.m_ListStage.Count; ++j)
            {
                if (obj.m_ListStage[j].m_NodeType == NodeType.StageNormal)
                {
                    Stage stage = (Stage)obj.m_ListStage[j];
                    if (stage.m_uID == uID)
                    {
                        return stage;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Finds the stage in its parent's list and returns the first StageNormal node after it, which
    /// is the next stage in file order. Returns null for the last stage of a chapter. Stages in
    /// other chapters are never considered.
    /// </summary>
    internal static Stage GetNextStage(Stage stage)
    {
        Chapter parent = stage.m_Parent;
        for (int i = parent.m_ListStage.Count - 1; i >= 0; --i)
        {
            if (stage == parent.m_ListStage[i])
            {
                for (int j = i + 1; j < parent.m_ListStage.Count; j++)
                {
                    if (parent.m_ListStage[j].m_NodeType == NodeType.StageNormal)
                    {
                        return (Stage)parent.m_ListStage[j];
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Null when the stage's drop column was empty.
    /// </summary>
    internal static StageItem GetStageItem(Stage stage)
    {
        return stage.m_StageItemBox;
    }

    /// <summary>
    /// For Zhuanji chapters, the previous chapter is chosen by ID minus one rather than by file
    /// order. For example, 6002 looks up 6001, and null is returned if that ID is not loaded. Other
    /// types return the nearest earlier chapter of the same type in file order.
    /// </summary>
    internal static Chapter GetPreviousChapter(Chapter chapter)
    {
        if (chapter.m_NodeType == NodeType.ChapterZhuanji)
        {
            return GetChapter(chapter.m_uID - 1);
        }
        else
        {
            for (int i = chapter.m_nAllIndex - 1; i >= 0; --i)
            {
                Chapter obj = (Chapter)m_ListChapter[i];
                if (obj.m_NodeType == chapter.m_NodeType)
                    return obj;
            }

            return null;
        }
    }

    /// <summary>
    /// Returns the nearest later chapter in file order with the same node type, for Zhuanji
    /// chapters too, unlike GetPreviousChapter. Returns null after the last chapter of that type.
    /// </summary>
    internal static Chapter GetNextChapter(Chapter chapter)
    {
        int count = m_ListChapter.Count;
        for (int i = chapter.m_nAllIndex + 1;i < count; i++)
        {
            Chapter other = (Chapter)m_ListChapter[i];
            if (other.m_NodeType == chapter.m_NodeType)
                return other;
        }

        return null;
    }

    /// <summary>
    /// Common base for chapters and stages. Callers test m_NodeType before casting: chapters take
    /// it from the CSV, while stages are always StageNormal.
    /// </summary>
    internal class Node
    {
        internal uint m_uID;
        internal NodeType m_NodeType;
        internal Vector2 m_vUI;
        /// <summary>
        /// Null when the point column is missing or holds an odd number of values.
        /// </summary>
        internal Vector2[] m_vPoint;
    }

    internal class ChapterStarReward
    {
        internal uint m_uStar;
        internal DropItem[] m_uItem;
    }


    /// <summary>
    /// Built by LoadChapter. Its stage and star-reward lists are filled afterwards by LoadStage and
    /// LoadStarReward.
    /// </summary>
    internal class Chapter : Node
    {
        //记录每个类型中最后一个索引,所有类型中的最后一个索引
        internal int m_nTypeIndex;
        /// <summary>
        /// Index of this chapter in m_ListChapter, used as the starting point for previous and next
        /// navigation.
        /// </summary>
        internal int m_nAllIndex;

        internal string m_strName;
        internal string m_strTitle;
        internal string m_strHead;
        internal int m_nPage;

        internal uint m_uViewLevel;
        internal uint m_uEnterLevel;
        internal uint m_uPreChapter;

        internal int m_nDupRoleCount;

        internal string m_strBG;
        internal string m_strTex;
        internal Vector2 m_vTexSize;
        internal string m_strStageBG;
        internal Vector2 m_vEffectPos;
        internal uint m_uEffectID;
        internal List<Node> m_ListStage;
        internal List<ChapterStarReward> m_ListStarReward;
    }

    internal class ChapterPage
    {
        internal uint m_uPage;
        internal string m_strBG;
        internal Vector2 m_vEffectPos;
        internal uint m_uEffectID;
    }

    internal class DropItem
    {
        internal uint m_uType;
        internal uint m_uID;
        internal uint m_uCount;
        /// <summary>
        /// Zero when the drop entry has only three parts.
        /// </summary>
        internal uint m_uCountMax;
    }

    internal class StageItem
    {
        internal Stage m_Owner;
        internal string m_strItemBoxName;
        
        internal DropItem[] m_uItem;
    }

    /// <summary>
    /// Built by LoadStage, which links each stage both to its parent chapter and into that
    /// chapter's m_ListStage.
    /// </summary>
    internal class Stage : Node
    {
        internal enum StageType
        {
            Normal,
            Leader,
            Boss,
        }

        internal Chapter m_Parent;
        internal StageType m_StageType;
        internal string m_strName;
        internal string m_strDesc;
        internal int m_nColorIndex;
        internal int m_nTili;
        internal int m_nMaxFight;

        internal Vector2 m_vHeadPos;
        internal string m_strHeadIcon;
        internal uint m_uMeshID;
        internal float m_fMeshScale;
        internal Vector2 m_vItemPos;
        internal DropItem[] m_uFirstItem;
        internal DropItem[] m_uItem;
        /// <summary>
        /// Set only when the stage's drop column parses to a non-empty list.
        /// </summary>
        internal StageItem m_StageItemBox;
    }

    //专辑副本配置
    internal class ZhuanjiMapConfig
    {
        internal uint m_defineid;
        internal uint m_Type;
        internal string m_MapString;
    }

    //用以记录专辑中的配置
    internal static List<ZhuanjiMapConfig> m_ListZhuanjiMap = new List<ZhuanjiMapConfig>();

    //记录csv中各种副本类型的最后一个副本
    internal static Chapter m_LastNormalChapterInCsv=null;
    internal static Chapter m_LastHardChapterInCsv=null;
    internal static Chapter m_LastTiaozhanChapterInCsv=null;
    internal static Chapter m_LastZhuanjiChapterInCsv=null;
    /// <summary>
    /// Chapter values are cast directly from the CSV type column, so an unlisted number still loads
    /// but matches no case in LoadChapter's switch. StageNormal is assigned in code rather than
    /// read from a file.
    /// </summary>
    internal enum NodeType
    {
        NodeNone = 0,
        ChapterNormal = 1,
        ChapterHard = 2,
        ChapterRichang = 3,
        ChapterTiaozhan = 4,
        ChapterTimeLimit = 5,
        ChapterZhuanji = 6,
        StageNormal = 7,
        Waidiruqin = 999,
    }

    /// <summary>
    /// Holds only Chapter objects, typed as Node, in file order. It is filled by Init.
    /// </summary>
    internal static List<Node> m_ListChapter;
    /// <summary>
    /// Created by LoadPage. It holds one entry per distinct nonzero page number.
    /// </summary>
    internal static List<ChapterPage> m_ListPage;
}
