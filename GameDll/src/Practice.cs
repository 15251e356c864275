/*
 * Loads partner practice rows from config/partneryinengxiulian.csv into a static table keyed by
 * int id, and looks rows up by id or by level. Init must run before either lookup.
 */
using System.Collections;
using System.Collections.Generic;


    class Practice
    {
        internal class PracticeItem
        {
            public int m_nID;
            public int m_nLevel;
            public float[] m_fBase;
		}

        internal static Hashtable m_PartnerPractice = new Hashtable();


        internal static void Init()
        {
            LoadPartnerPractice();
        }

        private static void LoadPartnerPractice()
        {
            CSVReader mCSVReader = new CSVReader("config/partneryinengxiulian.csv");
            while (mCSVReader.NextLine())
            {
                int n = mCSVReader.NextInt();
                // Id 0 is skipped, and a repeated id keeps its first row, leaving the rest of that
                // line unread.
                if (n == 0 || m_PartnerPractice.ContainsKey(n))
                    continue;
                PracticeItem refreshItem = new PracticeItem();
                refreshItem.m_nID = n;
                refreshItem.m_nLevel = mCSVReader.NextInt();
                refreshItem.m_fBase = mCSVReader.NextFloatArray();

                m_PartnerPractice.Add(refreshItem.m_nID, refreshItem);
            }
        }


        internal static Practice.PracticeItem GetPartnerPractice(int uID)
        {
            // Keys are boxed ints, so only an int argument finds a row; a missing id returns null.
            return (Practice.PracticeItem)m_PartnerPractice[uID];
        }

        internal static Practice.PracticeItem GetPracticeByLevel( int nLevel)
        {
            // Ids are sorted highest first, and the first row whose level is at or below nLevel is
            // returned. With ids 1, 2 and 3 at levels 1, 10 and 20, level 15 returns id 2. If no
            // level qualifies, the method returns null.
            ArrayList iList = new ArrayList(m_PartnerPractice.Keys);
            iList.Sort(0, iList.Count, new SortDes());
            foreach (int nID in iList)
            {
                PracticeItem pItem = (PracticeItem)m_PartnerPractice[nID];
                if (pItem.m_nLevel <= nLevel)
                {
                    return pItem;
                }
            }
            return null;
        }

        private class SortDes : IComparer
        {
            int IComparer.Compare(object a, object b)
            {
                return (int)b - (int)a;
            }
        }
    }
