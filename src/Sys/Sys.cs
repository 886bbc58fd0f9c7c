/*
 * Keeps two kinds of bounded, lock-guarded buffers. cQueue is a ring buffer over an ArrayList
 * whose slots hold cQueueItem objects, which are reused after dequeue; it doubles its capacity up
 * to a maximum and then drops the oldest value to make room. cLog wraps a System.Collections.Queue
 * of cLogItem records stamped with a running sequence number, and trims the oldest records when
 * its limit is reached. It exports them to XML or tab-separated text and moves a save mark, so
 * that "only new" exports skip what was already written. cLog also cuts its items into pages for a
 * grid view through iGUIStartIndex and iGUIPageSize.
 */
using System; 
using System.Collections;
using System.Xml; 
using System.IO; 
using System.Windows.Forms; 

namespace Sys 
{

#region Queue
    #region cQueueItem
    /// <summary>
    /// queue item
    /// </summary>
    public class cQueueItem
    {
        /// <summary>
        /// Slot position in the owning cQueue buffer. Enqueue resets it when the slot is reused and
        /// xxResize renumbers it when items move, so neighbour lookups start from this value.
        /// </summary>
        public int m_iIndex; // in M_oBuff
        public object m_oValue; // value - whatever
            
        public cQueueItem(int ziIndex, object zoValue)
        {
            m_iIndex = ziIndex;
            m_oValue = zoValue;
        }
        public int iIndex { get{return m_iIndex;} }
        public object oValue { get{return m_oValue;} set{m_oValue=value;} }
    }
    #endregion

    #region cQueue
    // composite queue of objects
    public class cQueue
    {
        /// <summary>
        /// Ring storage: live items run from m_iBeg up to but not including m_iEnd, wrapping at
        /// Capacity-1. Equal ends mean empty, and Dequeue resets both to 0 when it empties the
        /// queue.
        /// </summary>
        ArrayList m_oBuff;
        int m_iBeg;
        int m_iEnd;
        int m_iMaxLogSize;
            
        public cQueue(int ziCapacity, int ziMaxSize)
        {
            m_iBeg        = 0; // first item index in queue
            m_iEnd        = 0; // next to Log index
            m_oBuff=new ArrayList(ziCapacity);
            m_iMaxLogSize = ziMaxSize;
        }
#region properties
        /// <summary>
        /// When the range has wrapped, counts the tail part and the head part: with 8 slots, m_iBeg
        /// 6 and m_iEnd 2 the count is 8-6+2 = 4.
        /// </summary>
        public int Count         { get{ return (m_iEnd<m_iBeg) ? m_oBuff.Count-m_iBeg+m_iEnd : m_iEnd-m_iBeg;}}
        public int iCount        { get{ return (m_iEnd<m_iBeg) ? m_oBuff.Count-m_iBeg+m_iEnd : m_iEnd-m_iBeg;}}
        public int iCapacity     { get{ return m_oBuff.Capacity;} }
        public int iMaxCount     { get{ return m_iMaxLogSize;} set{m_iMaxLogSize=value;}    }
        public ArrayList oRawBuff { get{lock(this) return m_oBuff;} }
        public int iFirst        { get{ return m_iBeg;} }
        public int iNextToAdd    { get{ return m_iEnd;} }
#endregion
        /// <summary>
        /// Grows only while capacity is below m_iMaxLogSize: capacity doubles, capped at the
        /// maximum, so 8 with a max of 12 becomes 12. Items are copied in queue order from m_iBeg
        /// and renumbered from 0, so afterwards m_iBeg is 0 and m_iEnd equals the copied count.
        /// Returns false at the maximum, which makes Enqueue drop the oldest value instead.
        /// </summary>
        bool xxResize()
        {
            if(m_iMaxLogSize<=m_oBuff.Capacity)return false;
            int iNewCap = m_oBuff.Capacity*2;
            if(iNewCap > m_iMaxLogSize)
                iNewCap = m_iMaxLogSize;
            ArrayList oNew = new ArrayList(iNewCap);
            int i = m_iBeg;
            int iNewIndex = 0; 
            while(i>=0)
            {
                object o = m_oBuff[i];
                oNew.Add(o);
                if(o==null)
                    continue;
                cQueueItem oi = (cQueueItem)o;
                oi.m_iIndex = iNewIndex;
                iNewIndex++;
                i = xGetNextIndex(i);
            }
            m_oBuff=oNew;
            m_iBeg = 0;
            m_iEnd = m_oBuff.Count;            
            return true;
        }
        // all items are PURGED!
        public void Clear()
        {
            // An empty queue has no item to walk.
            int i = (m_iBeg == m_iEnd) ? -1 : m_iBeg;
            // Each live item's value is nulled before the list is emptied, so code still holding a
            // cQueueItem sees null afterwards.
            while(i>=0)
            {
                object o = m_oBuff[i];
                if(o==null)
                    continue;
                cQueueItem oi = (cQueueItem)o;
                oi.m_oValue = null;
                i = xGetNextIndex(i);
            }
            m_oBuff.Clear();
            m_iBeg=0;
            m_iEnd=0;
        }
        /// <summary>
        /// One slot stays free so that a full ring never has equal ends: with capacity 10 the queue
        /// counts as full at 9 items.
        /// </summary>
        public bool bIsFull  { get{ return iCount > m_oBuff.Capacity - 2;} }
        public bool bIsEmpty { get{ if(bIsFull) return false; else return m_iBeg==m_iEnd;} }
        /// <summary>
        /// is zrIdx index of raw bufff between correct values
        /// </summary>
        public bool xxbIsInRange(int ziIndex)
        {
            // Only an unwrapped queue is bounds-checked, and there an index must lie from m_iBeg
            // up to but not including m_iEnd; a wrapped or empty queue accepts any index.
            if(m_iBeg<m_iEnd)
            { // normal queue case
                if(ziIndex<m_iBeg)  
                    return false;
                if(ziIndex>=m_iEnd)
                    return false;
                return true;
            }
            // съехали вниз, продолжаем с верха...
            return true;
        }
        /// <summary>
        /// index in m_oBuff     
        ///     from = BEGIN; to = END; space reversed
        /// </summary>
        public int xxAbsIndex(int ziIndex)
        {
            // Offset of a raw index from the head, going round the end: with Count 8, m_iBeg 6 and
            // index 1 the result is 8+1-6 = 3.
            return (ziIndex>m_iBeg)? ziIndex-m_iBeg : m_oBuff.Count + ziIndex - m_iBeg;
        }
        /// <summary>
        /// next in m_oBuff-items
        /// </summary>
        public int xxGetNextIndex(int ziIndex)
        {
            // Wraps by Capacity, not Count, so Enqueue keeps appending new slots until the list
            // reaches its capacity before it reuses slot 0.
            if(ziIndex< m_oBuff.Capacity - 1)
                return ziIndex+1;
            return 0;
        }
        /// <summary>
        /// prev in m_oBuff-items
        /// </summary>
        public int xxGetPrevIndex(int ziIndex)
        {
            if(ziIndex>0)
                return ziIndex-1;
            return m_oBuff.Capacity-1;
        }

        /// <summary>
        /// Retrieves index of the item following whose index is zriIdx 
        /// </summary>
        /// <param name="ziIndex">index</param>
        public int xGetNextIndex(int ziIndex)
        {
            // -1 marks the end of a walk: the next slot is m_iEnd or lies outside the live range.
            // Clear, xxResize and oNextRawItem stop on it.
            int iNextIndex;
            lock(this)
            {
                iNextIndex = xxGetNextIndex(ziIndex);
                if(iNextIndex==m_iEnd)
                    return -1; //  "message : Reached End of Queue"
                if(xxbIsInRange(iNextIndex))    //  if is within traversed area
                    return iNextIndex;
                return -1; //  "message : Operation beyond borders."? no message
            }
        }
        /// <summary>
        /// prev
        /// </summary>
        public int xGetPrevIndex(int ziIndex)
        {
            int iNextIndex;
            lock(this)
            {
                iNextIndex = xxGetPrevIndex(ziIndex);
                // Tests the starting index, not the computed one, so stepping back from the head
                // stops at once.
                if(ziIndex==m_iBeg)
                    return -1; //  "message : Reached Beginning of Queue"
                if(xxbIsInRange(iNextIndex))    //  if is within traversed area
                    return iNextIndex;
                return -1; //  "message : Operation beyond borders."? no message
            }
        }
        
        // ========== Accessors by Contents  & Iterators
        /// <summary>
        /// all are IndexItem-S
        /// </summary>
        public cQueueItem GetFirstItem()
        {
            if(bIsEmpty)
                return null;
            return (cQueueItem)m_oBuff[m_iBeg];
        }
        /// <summary>
        /// all are IndexItem-S
        /// </summary>
        public cQueueItem GetLastItem()
        {
            if(bIsEmpty)
                return null;
            int iIdx = xxGetPrevIndex(m_iEnd);
            return (cQueueItem)m_oBuff[iIdx];
        }
        /// <summary>
        /// all are IndexItem-S
        /// </summary>
        public cQueueItem GetNextItem(cQueueItem zoCurItem)
        {
            return oNextRawItem(zoCurItem);
        }
        /// <summary>
        /// all are IndexItem-S
        /// </summary>
        public cQueueItem GetPrevItem(cQueueItem zoCurItem)
        {
            return oPrevRawItem(zoCurItem);
        }

        /// <summary>
        /// returns index
        /// </summary>
        public int Enqueue(object zoValue)
        {
            lock(this)
            {
                // When full, the ring first tries to grow. At the maximum size it drops the oldest
                // value and calls itself again, and that second call then finds a free slot.
                if(bIsFull)
                    if(!xxResize())
                    {
                        Dequeue();
                        return Enqueue(zoValue);
                    }
                cQueueItem oItm = null;
                int iRes = m_iEnd;
                // A slot below Count already holds a cQueueItem from an earlier pass round the
                // ring; it is reused in place with its index and value reset. Otherwise a new item
                // is appended.
                if(m_iEnd<m_oBuff.Count)
                {
                    oItm = (cQueueItem)m_oBuff[iRes];
                    if(oItm==null)
                    {
                        oItm = new cQueueItem(iRes, zoValue);
                        m_oBuff[iRes] = oItm;
                    }
                    else
                    {
                        oItm.m_iIndex = iRes;
                        oItm.m_oValue = zoValue;
                    }
                }
                else
                {
                    oItm = new cQueueItem(iRes, zoValue);
                    m_oBuff.Add(oItm);
                }

                m_iEnd = xxGetNextIndex(m_iEnd);
                // The returned slot index can be passed to oItem and oRawItem.
                return iRes;
            }
        }
        
        /// <summary>
        /// returns value
        /// </summary>
        public object Dequeue()
        {
            lock(this)
            {
                // Returns null when empty, so an empty queue and a stored null value look alike to
                // the caller.
                if(m_iBeg==m_iEnd)
                    return null;
                cQueueItem oItm = (cQueueItem)m_oBuff[m_iBeg];
                int i = xxGetNextIndex(m_iBeg);
                m_iBeg = i;
                object oValue = oItm.m_oValue;
                // The item object stays in its slot for reuse by Enqueue; only its value is
                // released.
                oItm.m_oValue = null;

                // Resetting both ends to 0 when the queue empties lets the next Enqueue start
                // again at slot 0.
                if(m_iBeg==m_iEnd)
                {
                    m_iBeg=0;
                    m_iEnd=0;
                }
                return oValue;
            }
        }
        /// <summary>
        /// returns value
        /// </summary>
        public object Peek()
        {
            lock(this)
            {
                if(m_iBeg==m_iEnd)
                    return null;
                cQueueItem oItm = (cQueueItem)m_oBuff[m_iBeg];
                return oItm.m_oValue;
            }
        }
        
        // ========== Accessors by index
        /// <summary>
        /// безопасно - возвращает value 
        /// </summary>
        public object oItem(int ziIndex)
        {
            lock(this)
            {
                cQueueItem oItm=oRawItem(ziIndex);
                if(oItm==null)
                    return null;
                return oItm.m_oValue;
            }
        }
        /// <summary>
        /// Reads the raw slot with no check against the live range, so it may return an item whose
        /// value Dequeue already set to null. An index at or past Count throws from ArrayList.
        /// </summary>
        public cQueueItem oRawItem(int ziIndex)
        {
            lock(this)
            {
                return (cQueueItem)m_oBuff[ziIndex];
            }
        }

        public cQueueItem oFirstRawItem { get{return GetFirstItem();} }
        public cQueueItem oLastRawItem { get{return GetLastItem();}    }
        /// <summary>
        /// Takes its position from zoCurItem.m_iIndex and returns null at the tail, so a walk that
        /// starts at oFirstRawItem ends after the last live item.
        /// </summary>
        public cQueueItem oNextRawItem(cQueueItem zoCurItem)
        {
            lock(this)
            {
                int iIndex = xGetNextIndex(zoCurItem.m_iIndex);
                if(iIndex==-1)
                    return null;
                return (cQueueItem)m_oBuff[iIndex];
            }
        }
        public cQueueItem oPrevRawItem(cQueueItem zoCurItem)
        {
            lock(this)
            {
                int iIndex = xGetPrevIndex(zoCurItem.m_iIndex);
                if(iIndex==-1)
                    return null;
                return (cQueueItem)m_oBuff[iIndex];
            }
        }
    }
    #endregion

#endregion

#region Log
 #region cLogItem 
    public class cLogItem
    {
        public int      m_iIcon;
        public long     m_iSeqNum;
        public DateTime m_tmEvent;
        public string   m_sMsg;

        public string sGetInfo()
        {
            // One tab-separated line holding the sequence number, the event time and the message.
            return m_iSeqNum.ToString()+"\t  "+m_tmEvent.ToString()+"\t  "+ m_sMsg;
        }
        public int iIcon {get{return m_iIcon;} set{m_iIcon=value;} }
        public long iSeqNum {get{return m_iSeqNum;} }
        public DateTime tmEvent {get{return m_tmEvent;} set{m_tmEvent=value;} }
        public string sMsg {get{return m_sMsg;} set{m_sMsg = value;} }
    }
 #endregion

 #region cLog
   public class cLog : IEnumerable
    {
        /// <summary>
        /// Folder prefix for default export file names. The log name is appended directly, so the
        /// value needs its trailing separator.
        /// </summary>
        public static string  sDEFAULT_XML_PATH = "c:\\temp\\";
        public const    int   iMAX_SYM_IN_GUI_LINE = 60;

        /// <summary>
        /// Incremented by Clear, not by file loading, and it wraps to 0 after 32000.
        /// </summary>
        int      m_iVersion;            // increased each new File Loading
        bool     m_bIsActive;           // Is active
        string   m_sName;               // Name
        bool     m_bNeedPersistInXmlFile; // write to file
        int      m_iMaxLogSize;         //
        Queue    m_oBuff;
        /// <summary>
        /// Highest sequence number written by the last export. The value -1 means nothing has been
        /// written, so the "only new" filter lets every item through, since numbers start at 0.
        /// </summary>
        long     m_iLastSaveSeqNum=-1   ;
        /// <summary>
        /// Next sequence number to hand out. Clear does not reset it, so numbers keep rising across
        /// clears.
        /// </summary>
        long     m_iCurSeqNum=0         ;
        /// <summary>
        /// Start of the span covered by the next export. Clear and each successful save move it,
        /// and the default file names use it.
        /// </summary>
        DateTime m_tmStart   = g.tmNow();
            
        private int m_iGUIStartIndex = 0;
        private int m_iGUIPageSize = 10;

        /// <summary>
        /// creates a log; the buffer is allocated only when active
        /// </summary>
        public cLog(string zsName, int ziMaxCount, bool zbIsActive, bool zbNeedPersistInXmlFile)
        {
            m_sName       = zsName; 
            m_iMaxLogSize = ziMaxCount; 
            m_bIsActive   = zbIsActive;
            m_bNeedPersistInXmlFile = zbNeedPersistInXmlFile;
            if(m_bIsActive)
            {
                m_oBuff=new Queue(ziMaxCount);
            }
        }
        public int  iVersion { get {return m_iVersion;} }
        public long iCurSeqNum { get{ return m_iCurSeqNum;} }
        /// <summary>
        /// Turning the log on creates the buffer if it is missing. Turning it off keeps the buffer
        /// and its items, and Enqueue does not check this flag.
        /// </summary>
        public bool bIsActive  {get{return m_bIsActive;}  set{m_bIsActive = value; if(m_bIsActive) {if(m_oBuff==null) m_oBuff=new Queue(m_iMaxLogSize);}} }
        public string sName    {get{return m_sName;}      set{m_sName   =value;} }
        public bool bNeedPersistInXmlFile  {get{return m_bNeedPersistInXmlFile;}      set{m_bNeedPersistInXmlFile   =value;} }
        public long iLastSaveSeqNum { get{return m_iLastSaveSeqNum;} set{m_iLastSaveSeqNum = value;}}
        public DateTime tmStart { get{return m_tmStart;} set{m_tmStart = value;}}
        /// <summary>
        /// A size above 1 makes sure a buffer exists, while 1 or less clears and drops it, after
        /// which Enqueue returns null and iCount is 0. An existing buffer is not trimmed here;
        /// Enqueue trims it, at most 100 items per call.
        /// </summary>
        public int iMaxLogSize {get{return m_iMaxLogSize;} set{m_iMaxLogSize=value; if(m_iMaxLogSize>1){if(m_oBuff==null) m_oBuff=new Queue(m_iMaxLogSize);} else{if(m_oBuff!=null){m_oBuff.Clear();m_oBuff=null;}}}   }
        public int iCount      {get{return m_oBuff == null ? 0 : m_oBuff.Count;} }
        public Queue oRawBuff{ get{lock(this) return m_oBuff;} }
        public System.Collections.IEnumerator GetEnumerator()
        { // enumerator for queues i.e. stacks  
            // A log without a buffer is reported through g.AddError and gets an empty 10-slot
            // queue. Enumeration then yields nothing instead of failing, and later Enqueue calls
            // store items in that queue.
            if(m_oBuff==null)
            { g.AddError("Log is not Availble"); m_oBuff=new Queue(10); 
            }
            return m_oBuff.GetEnumerator();
        }

        /// <summary>
        /// Page number of the item after the start index: start 19 with page size 10 gives
        /// (19+1)/10 = 2.
        /// </summary>
        public int iCurPage { get{return (iGUIStartIndex+1)/iGUIPageSize;} }
        /// <summary>
        /// Counts whole pages only: 25 items in pages of 10 gives 2.
        /// </summary>
        public int iPageCount { get{return iCount/iGUIPageSize;} }
        public int iGUIPageSize {get{return m_iGUIPageSize;} set{m_iGUIPageSize=value;} }
        public int iGUIStartIndex 
        {
            get{return m_iGUIStartIndex;} 
            set
            { m_iGUIStartIndex=value;
            }  
        }
        public int iGUILastIndex
        {
            get
            {
                // Inclusive last row, the smaller of the last item index and start plus page size:
                // 25 items, start 10 and size 10 give min(24, 20) = 20, so the page holds 11 rows.
                // An empty log gives -1.
                int iTot = iCount-1;
                int iEnd = m_iGUIStartIndex+m_iGUIPageSize;
                int iRes = (iTot<iEnd)?iTot:iEnd;
                if(iRes< -1)
                    return -1;
                return iRes;
            }
        }
        /// <summary>
        /// очищается все - и первый индекс обнуляется
        /// для быстрых влючений-выключений Модуля
        /// </summary>
        public bool Clear(bool bNeedToSaveInXmlFile)
        {
            // Drops all items and resets the save mark to -1 but keeps m_iCurSeqNum. With no
            // buffer, m_oBuff.Clear throws, and the catch passes the message to g.AddError and
            // returns false.
            try
            {
                lock(this)
                {
                    if(m_iVersion<32000)
                        m_iVersion++;
                    else
                        m_iVersion=0;
                    lock(this)
                    {
                        m_oBuff.Clear();
                        m_iLastSaveSeqNum= -1;
                        m_tmStart = g.tmNow();
                        return true;
                    }
                }
            }
            catch(Exception e)
            {
                g.AddError("\tMthod \"Clear()\" of Log:"+m_sName+" failed\n\t Reason"+e.Message+"\n");
                return false;
            }
        }
        public bool Clear()
        {
            lock(this)
            {
                // Monitor locks are re-entrant, so Clear(false) can take the same lock again.
                return Clear(false);
            }
        }
        public cLogItem Enqueue(string zsMsg)
        { return Enqueue(g.tmNow(), zsMsg, 0); }
        public cLogItem Enqueue(DateTime ztmEvent, string zsMsg)
        { return Enqueue(ztmEvent, zsMsg, 0); }
        public cLogItem Enqueue(DateTime ztmEvent, string zsMsg, int ziIcon)
        {
            try
            {   
                // A log without a buffer accepts nothing and returns null.
                if(m_oBuff==null)
                    return null;
                lock(this)
                {
                    // Removes the oldest items until the count is below the limit, at most 100 per
                    // call. With a limit of 5 and 5 items, one is removed and the add brings the
                    // count back to 5. After the limit drops from 300 to 50, one call removes only
                    // 100.
                    if(m_oBuff.Count >= m_iMaxLogSize)
                    {
                        for(int i=0; i<100; i++)
                        {
                            if(m_oBuff.Count < m_iMaxLogSize) 
                                break;
                            m_oBuff.Dequeue();
                        }
                    }

                    cLogItem oI = new cLogItem();
                    // Post-increment, so the first item ever stored gets 0.
                    oI.m_iSeqNum    = m_iCurSeqNum++;
                    oI.m_tmEvent    = ztmEvent;
                    oI.m_sMsg       = zsMsg;
                    oI.m_iIcon = ziIcon;
                    m_oBuff.Enqueue(oI); 
                    return oI;               
                }
            }
            catch(Exception e)
            {
                g.AddError("\tMthod \"Enqueue(DateTime ztmEvent, string zsMsg, iIcon)\" of Log:"+m_sName+" failed\n\t Reason"+e.Message+"\n");
                return null;
            }
        }
        /// <summary>
        /// Each line holds the sequence number, the event time and the message, each followed by a
        /// tab. With zbNeedSaveOnlyNewItems, items at or below the save mark are skipped. The mark
        /// moves to the last emitted number even though nothing is written here, which is why
        /// SaveAsTabFile restores it on failure; when no item is emitted it stays where it was.
        /// </summary>
        public ArrayList BuildTabMatrix(bool zbNeedSaveOnlyNewItems)
        {
            try
            {
                if(m_oBuff==null)
                    return null;
                ArrayList  oCol = new ArrayList();

                lock(this)
                {
                    long iMaxSeqNum         = m_iLastSaveSeqNum;
                    foreach(cLogItem oItm in m_oBuff)
                    {
                        if(zbNeedSaveOnlyNewItems)
                           if(oItm.m_iSeqNum<=m_iLastSaveSeqNum)
                                continue;
                        iMaxSeqNum = oItm.m_iSeqNum;
                        string sMsg = oItm.m_iSeqNum.ToString() + "\t" + oItm.m_tmEvent.ToString() + "\t" + oItm.m_sMsg + "\t";
                        oCol.Add(sMsg);
                    }
                    m_iLastSaveSeqNum = iMaxSeqNum;
                    return oCol;
                }
            }
            catch(Exception e)
            {
                g.AddError("\tCBuildAsXmlNode Log:" + m_sName + "\n\t Reason" + e.Message+"\n");
                return null;
            }
        }
        /// <summary>
        /// Builds a ROOT element with the log name and the span times, plus one R child per item
        /// holding time, number and message. The filter and the save-mark update work as in
        /// BuildTabMatrix.
        /// </summary>
        public XmlElement BuildXmlNode(ref XmlDocument zoDoc, bool zbNeedSaveOnlyNewItems)
        {
            try
            {
                if(m_oBuff==null)
                    return null;
                lock(this)
                {
                    XmlElement oRoot= Sys.Xml.gXML.CreateEl(ref zoDoc, "ROOT");
                    oRoot.SetAttribute("Nm",      m_sName);
                    oRoot.SetAttribute("tmFrom", m_tmStart.ToString());
                    oRoot.SetAttribute("tmNow", g.tmNow().ToString());
                    long iMaxSeqNum         = m_iLastSaveSeqNum;
                    foreach(cLogItem oItm in m_oBuff)
                    {
                        if(zbNeedSaveOnlyNewItems)
                           if(oItm.m_iSeqNum<=m_iLastSaveSeqNum)
                                continue;
                        XmlElement oXmlItem = Sys.Xml.gXML.CreateEl(ref zoDoc, "R");
                        oXmlItem.SetAttribute("Tm"     , oItm.m_tmEvent.ToString());
                        oXmlItem.SetAttribute("N"      , oItm.m_iSeqNum.ToString());
                        oXmlItem.SetAttribute("Msg"    , oItm.m_sMsg);
                        iMaxSeqNum = oItm.m_iSeqNum;
                        oRoot.AppendChild(oXmlItem);

                    }
                    m_iLastSaveSeqNum = iMaxSeqNum;
                    return oRoot;
                }
            }
            catch(Exception e)
            {
                g.AddError("\tCBuildAsXmlNode Log:" + m_sName + "\n\t Reason" + e.Message+"\n");
                return null;
            }
        }

        public bool SaveAsXmlFile(string zsPath, bool zbNeedSaveOnlyNewItems)
        {
            string sPath = zsPath;
            // The old mark is kept so the catch can restore it after BuildXmlNode has advanced it.
            long iLastSaveSeqNum = m_iLastSaveSeqNum;
            DateTime tmFinUp = g.tmNow();
            // With no path, the name is made from the default folder, the log name and the start
            // and finish times in "MM-dd-yy HH-mm-ss" form, ending in .xml.
            if(gU.bIsStrEmpty(zsPath))
                sPath = sDEFAULT_XML_PATH+m_sName+"  "+m_tmStart.ToString("MM-dd-yy HH-mm-ss") + " - " + tmFinUp.ToString("MM-dd-yy HH-mm-ss") + ".xml";
            if(m_oBuff==null)
                return false;
            try
            {
                XmlDocument oDoc  = new XmlDocument();
                XmlElement  oRoot = BuildXmlNode(ref oDoc, zbNeedSaveOnlyNewItems);
                if(oRoot==null)
                    return false;
                oDoc.Save(sPath);
                // After a successful save, the next span starts where this one ended.
                m_tmStart = tmFinUp;
                return true;
            }
            catch(Exception e)
            {
                // The save mark goes back, so the items are in the next "only new" file.
                m_iLastSaveSeqNum = iLastSaveSeqNum;
                g.AddError("\tCannot Save Log " + m_sName + " As XML File\n\t Path :" + sPath + "\n\t Reason" + e.Message+"\n");
                return false;
            }
        }

        public bool SaveAsTabFile(string zsPath, bool zbNeedSaveOnlyNewItems)
        {
            string sPath = zsPath;
            long iLastSaveSeqNum = m_iLastSaveSeqNum;
            DateTime tmFinUp = g.tmNow();
            if(gU.bIsStrEmpty(zsPath))
                sPath = sDEFAULT_XML_PATH+m_sName+".txt  "+m_tmStart.ToString("MM-dd-yy HH-mm-ss") + " - " + tmFinUp.ToString("MM-dd-yy HH-mm-ss") + ".txt";
            if(m_oBuff==null)
                return false;
            try
            {
                // The file is created before the lines are built. If BuildTabMatrix returns null,
                // the foreach throws and the catch restores the save mark.
                StreamWriter oW = File.CreateText(sPath);
                ArrayList  oAL = BuildTabMatrix(zbNeedSaveOnlyNewItems);
                foreach(string sLine in oAL)
                    oW.WriteLine(sLine);
                oW.Flush();
                oW.Close();
                m_tmStart = tmFinUp;
                return true;
            }
            catch(Exception e)
            {
                // The save mark goes back, so the items are in the next "only new" file.
                m_iLastSaveSeqNum = iLastSaveSeqNum;
                g.AddError("\tCannot Save Log " + m_sName + " As XML File\n\t Path :" + sPath + "\n\t Reason" + e.Message+"\n");
                return false;
            }
        }
        /// <summary>
        /// for "Excel" liske GUIs
        /// </summary>
        public object[] GetGUIArray(bool zbNeedAllItems)
        {
            // With zbNeedAllItems, returns every item, or an empty array when there is no buffer.
            // Otherwise it returns rows iGUIStartIndex through iGUILastIndex inclusive, or null
            // for an empty window: start 10 and last 20 give 11 slots, filled with the items at
            // positions 10 to 20.
            lock(this) 
            {
                if(zbNeedAllItems)return m_oBuff == null ? new object[0] : m_oBuff.ToArray();
                int iS     = iGUIStartIndex;  //
                int iE     = iGUILastIndex;   // + iSmallUpDownDelta;
                int iCnt   = 0;
                int iSize  = iE-iS+1;
                if(iSize<=0)return null;
                object[] zoArr = new object[iSize];
                // Walks the queue from the oldest item and counts positions, since Queue has no
                // indexed access.
                foreach(cLogItem o in m_oBuff)
                {
                    if(iCnt> iE) 
                        break;
                    if(iCnt < iS) 
                    {
                        iCnt++; 
                        continue;
                    }
                    zoArr.SetValue(o, iCnt - iS);
                    iCnt++;
                }
                return zoArr;
            }
        }

    }
 #endregion
#endregion

}
