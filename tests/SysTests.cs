using System;
using System.Xml;
using A;
using Sys;
using Sys.Base;
using Sys.Enums;
using Xunit;

namespace Tests
{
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
            a.RemoveMe(ENodeDeleteMode.eMoveChildrenUp);
            Assert.Equal(new object[] { b, c, a1, a2 }, root.oChildren);
            cTestNode b1 = new cTestNode(b, "b1");
            b.RemoveMe(ENodeDeleteMode.eDelteAllChildren);
            Assert.Equal(new object[] { c, a1, a2 }, root.oChildren);
            Assert.Same(b, b1.oParent);
            new cTestNode(c, "c1");
            c.MoveChildren(a2);
            Assert.Equal(0, c.iChildCount);
            Assert.Equal("c1", a2.oFirstChild.ToString());
        }

        [Fact]
        public void ElementIsWrittenToXmlAndReadBack()
        {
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
        public void ErrorsAreListedAndRaiseOnError()
        {
            string seen = null;
            Sys.Delegates.OnError handler = (e, item) => seen = e.sErrInfo(false);
            AError.s_OnError += handler;
            try
            {
                int before = AError.oErrList.iErrorCount;
                g.Error(EErrRule.eAddError, "first problem");
                Assert.Contains("first problem", seen);
                Assert.Equal(Math.Min(before + 1, AErrList.iMAX_COUNT), AError.oErrList.iErrorCount);
                seen = null;
                g.Error(EErrRule.eIgnore, "ignored");
                Assert.Null(seen);
                Exception ex = Assert.Throws<Exception>(() => g.Error(EErrRule.eRaiseError, "fatal"));
                Assert.Contains("fatal", ex.Message);
                Assert.Contains("fatal", seen);
                AError.oErrList.ClearAll();
                Assert.Equal(0, AError.oErrList.iErrorCount);
            }
            finally { AError.s_OnError -= handler; }
        }
    }
}
