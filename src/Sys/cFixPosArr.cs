/*
 * An ArrayList of cObjItem slots whose indexes serve as permanent keys: removing an item marks its
 * slot deleted instead of shifting later items, so every other key stays valid. Deleted slots form
 * a singly linked free list: m_iFirstDeletedKey holds its head, and the oValue of each deleted
 * item holds the next deleted key, with -1 ending the list. Remove pushes a key onto this list,
 * Add pops its head before it ever appends, and SetItem places a value at a chosen key, padding
 * with null slots or unlinking a deleted slot. oItem and enumeration hide null and deleted slots.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Sys
{ 
    public 
    class cFixPosArr : IFixPosArr
    {
        private ArrayList  
        m_oBuff;

        /// <summary>
        /// Number of live items; deleted and null slots are not counted, so it can be lower than
        /// iRawCount.
        /// </summary>
        private int
        m_iCount;
        
        /// <summary>
        /// Head of the free list of deleted keys, or -1 when no slot is deleted.
        /// </summary>
        private int
        m_iFirstDeletedKey;

    

        /// <summary>
        /// ziCount only sets the initial capacity; the array starts with no slots.
        /// </summary>
        public cFixPosArr ( int ziCount )
        {
            m_iFirstDeletedKey = -1;
            m_iCount = 0;
            m_oBuff = new ArrayList  ( ziCount );
        }

        /// <summary>
        /// Exposes the internal list itself; changes made through it bypass m_iCount and the free
        /// list.
        /// </summary>
        public System.Collections.ArrayList oBuff
        {
            get
            {
                return m_oBuff;
            }
        }

        public int iCount
        {
            get
            {
                return m_iCount;
            }
        }

        public int iRawCount
        {
            get
            {
                return m_oBuff.Count;
            }
        }

        //
        //  ziIndex is position in the buffer
        //
        public cObjItem oRawItem ( int ziIndex  )
        {
            // Returns the slot even when deleted or null; a null slot is left by SetItem.
            return ( cObjItem ) m_oBuff [ ziIndex ] ;
        }


        public 
        object  oItem ( int ziIndex )
        {
            // Returns null for an empty or deleted slot, so a stored null value and a missing item
            // look alike; an index outside the list throws ArgumentOutOfRangeException.
            cObjItem oItem = (cObjItem) m_oBuff [ ziIndex ] ;
            
            if ( oItem == null || oItem.bIsDeleted ) return null;            
            
            return oItem.oValue;
        }

        public
        bool bHasItem ( int ziKey ) 
        {
            // A key past the end means no item rather than an exception.
            if ( ziKey >= m_oBuff.Count ) return false;
            
            cObjItem oItem = (cObjItem) m_oBuff [ziKey ]  ;
            
            if ( oItem == null ) return false;
            if(oItem.bIsDeleted) return false;               

            return true;
        }

        //
        //  ziKey is position in the buffer
        //
        public 
        virtual 
        bool Remove ( int ziKey )
        {
            // The slot must exist and hold an item: a null slot left by SetItem padding, or an
            // index outside the list, throws.
            cObjItem oItem = (cObjItem) m_oBuff [ ziKey ]  ;

            if(oItem.bIsDeleted) return false;               
            
            if ( m_iFirstDeletedKey == -1 ) //empty set - No elements been removed
            {
                oItem.oValue = -1;
                oItem.bIsDeleted = true;
                m_iFirstDeletedKey = ziKey;
                m_iCount--;   
                return true;
            }

            // Pushes this key onto the free list, with the old head as this slot's link, and
            // overwrites the stored value. For example, removing key 2 and then key 5 leaves head
            // 5, slot 5 linking to 2, and slot 2 holding -1.
            oItem.oValue = m_iFirstDeletedKey; 
            oItem.bIsDeleted = true;
            m_iFirstDeletedKey = ziKey;
            m_iCount--;           
            return true;
        }
        
        public 
        virtual 
        cObjItem Add ( object zoValue ) 
        {
            cObjItem oItem = null;
 
           // With no free slot, the item is appended, and its key is the current slot count.
           if ( m_iFirstDeletedKey == -1 ) //empty set - No elements been removed
            {
                oItem = new cObjItem ( zoValue );
                oItem.iKey = m_oBuff.Count;
                m_oBuff.Add ( oItem );
                m_iCount++;   
            
                return  oItem;
            }

            // Reuses the same cObjItem object, so a caller still holding it from before the Remove
            // sees the new value. In the example above, Add returns key 5 and leaves the head at
            // 2.
            oItem        = (cObjItem) m_oBuff [ m_iFirstDeletedKey ]  ;
            
            // The link is read before oValue is overwritten with the new data.
            m_iFirstDeletedKey   = (int)oItem.oValue ;            
            oItem.bIsDeleted  = false;
            oItem.oValue = zoValue;
            m_iCount++;            
            return  oItem;

        }

        public 
        bool SetItem ( int ziKey, object zoValue ) 
        {
            if ( ziKey >= m_oBuff.Count )  {            
                // Padding slots are null, not deleted, so they are not on the free list and Add
                // never fills them. For example, SetItem(3, v) on an empty array makes slots 0 to
                // 2 null and slot 3 live with iCount 1, and a following Add takes key 4.
                m_oBuff.Capacity = (int)(1.5 * ziKey );
                while ( m_oBuff.Count <= ziKey ) m_oBuff.Add ( null );
                cObjItem oItem = new cObjItem ( zoValue );
                oItem.iKey = ziKey;
                m_oBuff [ ziKey] = oItem;
                m_iCount++;
                return true;
            }

            cObjItem oExsItem = (cObjItem) m_oBuff [ ziKey ]  ;

            if ( oExsItem == null ) {
                cObjItem oItem = new cObjItem ( zoValue );
                oItem.iKey = ziKey;
                m_oBuff [ ziKey] = oItem;
                m_iCount++;
                return true;
            }

            // A deleted slot is taken out of the free list before it is replaced, so a later Add
            // cannot hand this key out again.
            if( oExsItem.bIsDeleted)  {                
                if ( m_iFirstDeletedKey == ziKey ) m_iFirstDeletedKey = (int)oExsItem.oValue;
                else {
                    // Walks the free list from its head to the slot that links to ziKey, then
                    // splices ziKey out.
                    cObjItem oPrev = (cObjItem) m_oBuff [ m_iFirstDeletedKey ];
                    while ( (int)oPrev.oValue != ziKey ) oPrev = (cObjItem) m_oBuff [ (int)oPrev.oValue ];
                    oPrev.oValue = oExsItem.oValue;
                }
                m_iCount++;
                cObjItem oItem = new cObjItem ( zoValue );
                oItem.iKey = ziKey;
                m_oBuff [ ziKey] = oItem;
                oItem.bIsDeleted = false;
                return true;
            }
            // A live item is not overwritten.
            return false;
        }


        public  
        class cEnumerator : IEnumerator
        {
            IEnumerator oEnumerator;
            
            public cEnumerator(IEnumerator  oEnumerator)
            {
                this.oEnumerator = oEnumerator;
            }

            public object Current
            {
                get
                {
                    cObjItem oItem = (cObjItem)oEnumerator.Current;
                    return oItem.oValue;
                }
            }

            public void Reset()
            {
                oEnumerator.Reset();
            }

            /// <summary>
            /// Skips null and deleted slots, so enumeration yields only live values, in key order.
            /// </summary>
            public bool MoveNext()
            {
                bool bHasNext = true;
                while(bHasNext)
                { 
                    bHasNext = oEnumerator.MoveNext();
                    if(!bHasNext) return false;
                    cObjItem oItem = (cObjItem)oEnumerator.Current;
                    bHasNext = oItem == null || oItem.bIsDeleted;
                }
                return true;
            }

        }


        /// <summary>
        /// Remove and an Add that reuses a free slot change items, not the ArrayList; an appending
        /// Add or a SetItem changes the list, and the ArrayList enumerator then throws
        /// InvalidOperationException on the next MoveNext.
        /// </summary>
        public
        virtual 
        IEnumerator GetEnumerator()
        {
            return new cEnumerator( m_oBuff.GetEnumerator() ); 
        }

        public object   this [int ziKey]
        {
            get { return this.oItem(ziKey); }
        }
    }
}
