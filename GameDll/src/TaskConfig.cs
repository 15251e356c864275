/*
 * Loads study task rows from config/studyTask.csv into a static table keyed by uint task id.
 * GetTask returns the matching row, or null if there is none.
 */
using System.Collections;


class TaskConfig
{
    internal class TaskItem
    {
        internal uint m_uTaskID;
        internal uint m_uNPCID;
        internal uint m_uFlag;
        internal EStudyTaskType m_uTaskType;
        internal string m_strReward;
        internal string m_strParam;
        internal string m_strName;
        internal string m_strDesc;
        internal string m_strOverCondition;
        internal bool m_bHoldDup;
    }


    internal static Hashtable m_TaskList = new Hashtable();


    internal static void Init()
    {

        CSVReader mCSVReader = new CSVReader("config/studyTask.csv");

        while (mCSVReader.NextLine())
        {
            // Columns are read in a fixed order: id, NPC id, reward, flag, task type, param, name,
            // description, over condition, hold flag.
            uint uTaskID = mCSVReader.NextUInt();
            // Rows with id 0 are skipped before any other column is read.
            if (uTaskID == 0)
                continue;
            TaskItem TaskInfo = new TaskItem();
            TaskInfo.m_uTaskID = uTaskID;
            TaskInfo.m_uNPCID = mCSVReader.NextUInt();
            TaskInfo.m_strReward = mCSVReader.NextString();
            TaskInfo.m_uFlag = mCSVReader.NextUInt();
            TaskInfo.m_uTaskType = (EStudyTaskType)mCSVReader.NextUInt();
            TaskInfo.m_strParam = mCSVReader.NextString();
            TaskInfo.m_strName = mCSVReader.NextString();
            TaskInfo.m_strDesc = mCSVReader.NextString();
            TaskInfo.m_strOverCondition = mCSVReader.NextString();
            TaskInfo.m_bHoldDup = mCSVReader.NextBool();

            // A repeated id makes Hashtable.Add throw ArgumentException, which ends the load.
            m_TaskList.Add(uTaskID, TaskInfo);
        }
    }


    /// <summary>
    /// Keys are boxed uints, so a lookup only matches when given a uint.
    /// </summary>
    internal static TaskItem GetTask(uint uID)
    {
        if (m_TaskList.ContainsKey(uID))
            return (TaskItem)m_TaskList[uID];
        return null;
    }

}
