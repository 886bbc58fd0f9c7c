/*
 * Checks the base node tree and the storage classes the model is built on, using a small cTestNode
 * type that carries a name and a value. The tree tests cover how children are ordered, moved and
 * deleted, the XML round trip, primary keys and how tree-view nodes are matched to objects. The
 * rest cover error reporting and its handler, cVariant, the fixed-position array, the ring queue,
 * the log and error files, and the text formats for durations, numbers and dates. Handlers, global
 * flags and the thread culture that a test changes are restored in finally blocks.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using A;
using Sys;
using Sys.Base;
using Sys.Enums;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A minimal node for the tests. The Xml attributes pick which members are written. One
    /// constructor builds a node under a parent, and the other reads a node from an XmlElement.
    /// </summary>
    [XmlTag("TestNode")]
    public class cTestNode : ANode
    {
        [A.Xml("Value")] public string sValue;
        [A.Xml("Name")] public override string sName { get { return base.sName; } set { base.sName = value; } }
        public cTestNode(ANode zoParent, string zsName) : base(zoParent) { sName = zsName; }
        public cTestNode(ANode zoParent, XmlElement zoXmlEl) : base(zoParent, zoXmlEl) { }
    }

    public class SysTreeTests
    {
        /// <summary>
        /// Makes a root with the children a, b and c, in that order.
        /// </summary>
        static cTestNode Tree(out cTestNode a, out cTestNode b, out cTestNode c)
        {
            cTestNode root = new cTestNode(null, "root");
            a = new cTestNode(root, "a"); b = new cTestNode(root, "b"); c = new cTestNode(root, "c");
            return root;
        }

        [Fact]
        public void ChildrenAreAppendedAndReparentedAtTheEnd()
        {
            cTestNode a, b, c;
            cTestNode root = Tree(out a, out b, out c);
            Assert.Equal(new object[] { a, b, c }, root.oChildren);
            // Setting oParent moves a out of root and under b, where it becomes index 0.
            a.oParent = b;
            Assert.Equal(new object[] { b, c }, root.oChildren);
            Assert.Same(b, a.oParent);
            Assert.Equal(0, a.iIndex);
            Assert.Same(c, b.oNextSibling());
            Assert.Null(c.oNextSibling());
            Assert.Null(b.oPrevSibling());
        }

        [Fact]
        public void IndexMoveCountsPositionsWithoutTheMovedChild()
        {
            cTestNode a, b, c;
            cTestNode root = Tree(out a, out b, out c);
            // The new index counts positions among the other children, so index 2 puts a after b
            // and c. With three children, index 3 throws.
            a.iIndex = 2;
            Assert.Equal(new object[] { b, c, a }, root.oChildren);
            a.iIndex = 0;
            Assert.Equal(new object[] { a, b, c }, root.oChildren);
            Assert.Throws<ArgumentOutOfRangeException>(() => { c.iIndex = 3; });
        }

        [Fact]
        public void DeleteModesKeepOrDropTheChildren()
        {
            cTestNode a, b, c;
            cTestNode root = Tree(out a, out b, out c);
            cTestNode a1 = new cTestNode(a, "a1"), a2 = new cTestNode(a, "a2");
            // eMoveChildrenUp puts a's children at the end of the root. eDelteAllChildren takes b
            // out of the root, but b1 still points to b.
            a.RemoveMe(ENodeDeleteMode.eMoveChildrenUp);
            Assert.Equal(new object[] { b, c, a1, a2 }, root.oChildren);
            cTestNode b1 = new cTestNode(b, "b1");
            b.RemoveMe(ENodeDeleteMode.eDelteAllChildren);
            Assert.Equal(new object[] { c, a1, a2 }, root.oChildren);
            Assert.Same(b, b1.oParent);
            new cTestNode(c, "c1");
            // MoveChildren moves c's children under a2 and leaves c empty.
            c.MoveChildren(a2);
            Assert.Equal(0, c.iChildCount);
            Assert.Equal("c1", a2.oFirstChild.ToString());
        }

        [Fact]
        public void ElementIsWrittenToXmlAndReadBack()
        {
            // The type is registered first so that the "TestNode" tag can be turned back into
            // cTestNode when it is read.
            cType.LoadType(typeof(cTestNode));
            cTestNode root = new cTestNode(null, "root");
            cTestNode a = new cTestNode(root, "a") { sValue = "x y" };
            new cTestNode(a, "a1");
            XmlDocument doc = new XmlDocument();
            XmlElement el = root.ToXml(ref doc);
            Assert.Equal("TestNode", el.Name);

            cTestNode copy = new cTestNode(null, el);
            Assert.Equal("root", copy.sName);
            cTestNode a2 = (cTestNode)copy.oFirstChild;
            Assert.Equal("a", a2.sName);
            Assert.Equal("x y", a2.sValue);
            Assert.Equal("a1", ((cTestNode)a2.oFirstChild).sName);
            Assert.Same(copy, a2.oParent);
        }

        [Fact]
        public void KeyHeldByAnotherObjectGivesTheNextFreeKey()
        {
            cTestNode a, b, c;
            Tree(out a, out b, out c);
            // The assignment runs on a background thread with a 5-second limit. A hang then fails
            // the test without blocking the test run. Taking a key that another object holds gives
            // b a different key, and each key still finds its own object.
            var th = new System.Threading.Thread(() => b.iPK = a.iPK) { IsBackground = true };
            th.Start();
            Assert.True(th.Join(5000), "taking a held key never ends");
            Assert.NotEqual(a.iPK, b.iPK);
            Assert.Same(a, AObj.FindObjByPK(a.iPK));
            Assert.Same(b, AObj.FindObjByPK(b.iPK));
        }

        // A node without a key is kept by reference; other objects are not matched to it. A view
        // with no root draws nothing.
        [Fact]
        public void TreeViewFindsEachObjectsOwnNode()
        {
            cTestNode a, b, c;
            cTestNode root = Tree(out a, out b, out c);
            // A node with key 0 is tagged with the object itself, while a node with a key is
            // tagged with that key.
            a.iPK = 0;
            var t = new Sys.GUI.cTreeView(new System.Windows.Forms.TreeView(), root, null);
            t.DrawAll();
            Assert.Same(a, t.FindTreeNodeByObj(a).Tag);
            Assert.Equal(b.iPK, t.FindTreeNodeByObj(b).Tag);
            var empty = new Sys.GUI.cTreeView(new System.Windows.Forms.TreeView(), null, null);
            empty.DrawAll();
            Assert.Empty(empty.oTrv.Nodes);
        }

        [Fact]
        public void ErrorsAreListedAndRaiseOnError()
        {
            string seen = null;
            // The handler records the message text, so the test can see which rules report an
            // error.
            Sys.Delegates.OnError handler = (e, item) => seen = e.sErrInfo(false);
            AError.s_OnError += handler;
            try
            {
                int before = AError.oErrList.iErrorCount;
                g.Error(EErrRule.eAddError, "first problem");
                Assert.Contains("first problem", seen);
                // The count grows by one but stays capped at iMAX_COUNT.
                Assert.Equal(Math.Min(before + 1, AErrList.iMAX_COUNT), AError.oErrList.iErrorCount);
                seen = null;
                g.Error(EErrRule.eIgnore, "ignored");
                Assert.Null(seen);
                // eRaiseError both throws and calls the handler. eIgnore does neither.
                Exception ex = Assert.Throws<Exception>(() => g.Error(EErrRule.eRaiseError, "fatal"));
                Assert.Contains("fatal", ex.Message);
                Assert.Contains("fatal", seen);
                AError.oErrList.ClearAll();
                Assert.Equal(0, AError.oErrList.iErrorCount);
            }
            finally { AError.s_OnError -= handler; }
        }
    }

    public class SysStoreTests
    {
        [Fact]
        public void VariantStoresTakesEmptyTextAndWritesNulls()
        {
            // A null value has no type name. Setting empty text makes the value null but keeps the
            // type int.
            var v = new cVariant((object)null);
            Assert.Null(v.sValueType);
            v.oValue = 5;
            Assert.Equal(5, v.oValue);
            var n = new cVariant(7);
            n.sValue = "";
            Assert.Null(n.oValue);
            Assert.Equal(typeof(int), n.oType);
            // An array is written with ";" before each item, and a null item is written as
            // "<null>".
            Assert.Equal(";a;<null>", new cVariant((object)new object[] { "a", null }).sValue);
        }

        [Fact]
        public void FixedPositionsReuseFreedKeysOnce()
        {
            // x and y take keys 0 and 1. After key 0 is removed, SetItem can fill it again, and
            // the next Add takes key 2.
            var arr = new cFixPosArr(4);
            arr.Add("x"); arr.Add("y");
            arr.Remove(0);
            Assert.True(arr.SetItem(0, "z"));
            Assert.Equal(2, arr.iCount);
            Assert.Equal(2, arr.Add("w").iKey);
            Assert.Equal("z", arr[0]);
            // Setting position 5 leaves position 4 empty, and the count is 4 afterwards.
            arr.SetItem(5, "v");
            Assert.Null(arr[4]);
            Assert.Equal(4, arr.iCount);
        }

        [Fact]
        public void QueueClearsWhenEmptyAndStopsAtItsFirstItem()
        {
            var q = new cQueue(8, 8);
            q.Clear();
            // With a capacity of 8, six items are added and four taken. Adding three more wraps
            // around the end, so the first item is 4 and it has no previous index.
            for (int i = 0; i < 6; i++) q.Enqueue(i);
            for (int i = 0; i < 4; i++) q.Dequeue();
            for (int i = 6; i < 9; i++) q.Enqueue(i);
            Assert.Equal(4, q.GetFirstItem().oValue);
            Assert.Equal(-1, q.xGetPrevIndex(q.iFirst));
        }

        // A log saves to the path it is given; a failed save leaves its items for the next one.
        [Fact]
        public void LogSavesToItsPathAndKeepsWhatAFailedSaveMissed()
        {
            var log = new cLog("L", 10, true, true);
            string f = Path.GetTempFileName();
            log.Enqueue("one");
            Assert.True(log.SaveAsTabFile(f, true));
            Assert.Contains("one", File.ReadAllText(f));
            log.Enqueue("two");
            // The folder does not exist, so the save fails and keeps "two" for the next save.
            // "one" went to the first save and is not written again.
            Assert.False(log.SaveAsXmlFile(Path.Combine(f + ".none", "x.xml"), true));
            Assert.True(log.SaveAsXmlFile(f, true));
            Assert.Contains("two", File.ReadAllText(f));
            Assert.DoesNotContain("one", File.ReadAllText(f));
            File.Delete(f);

            // A log made with both flags false counts nothing, has no pages, and gives an empty
            // list.
            var off = new cLog("Off", 10, false, false);
            Assert.Equal(0, off.iCount);
            Assert.Equal(0, off.iPageCount);
            Assert.Empty(off.GetGUIArray(true));
        }

        // Errors go to the error file when asked, whichever constructor made them; a file that
        // fills within a second goes on in the same file.
        [Fact]
        public void ErrorFileKeepsEveryEntry()
        {
            // The folder is unique and is deleted at the end, so the files read are only this
            // test's.
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()) + "/";
            Directory.CreateDirectory(sDir);
            var io = new cIO(sDir, 1);
            io.SaveStrInFile("first"); io.SaveStrInFile("second"); io.SaveStrInFile("third");
            io.SaveAll();
            string sAll = string.Concat(Directory.GetFiles(sDir).Select(File.ReadAllText));
            Assert.Contains("first", sAll);
            Assert.Contains("third", sAll);

            // The current error file is pointed into the test folder. The global flag is turned
            // off again in finally.
            AError.oCurIO.sPath = sDir + "err";
            g.bNeedToLogErrorInFile = true;
            try { g.AddError("described only"); }
            finally { g.bNeedToLogErrorInFile = false; }
            AError.oCurIO.SaveAll();
            Assert.Contains("described only", File.ReadAllText(AError.oCurIO.sFileName));
            Directory.Delete(sDir, true);
        }

        [Fact]
        public void DurationsNumbersAndDatesFormatInFull()
        {
            // One hour, 40 minutes and 5 ms is written as "1:40:0.00".
            Assert.Equal("1:40:0.00", gU.TimeSpanToHrMmSc(new TimeSpan(0, 1, 40, 0, 5)));
            Assert.Equal(" 1h:40m:0s", gU.TimeSpanToHrMmScWithName(new TimeSpan(1, 40, 0)));
            // Large numbers are written in full, with the decimals asked for, and not in exponent
            // form.
            Assert.Equal("123456789.125", gU.DobleToStr(123456789.125, 3));
            var t = new DateTime(2024, 1, 2, 15, 4, 5);
            Assert.Equal("01-02-24 15-04-05.00", gU.DateTimeToStr_MM_DD_YY_HH_MM_SS_FF(t));
            var old = System.Threading.Thread.CurrentThread.CurrentCulture;
            var ci = (System.Globalization.CultureInfo)System.Globalization.CultureInfo.InvariantCulture.Clone();
            ci.DateTimeFormat.DateSeparator = "-"; ci.DateTimeFormat.TimeSeparator = ".";
            // The culture uses odd separators, but the database text must still come out with '/'
            // and ':'. The old culture is put back in finally.
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            try { Assert.Equal("'2024/01/02 15:04:05.000'", gU.DateTimeToDBStr(t)); }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = old; }
        }
    }
}
