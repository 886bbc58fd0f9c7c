using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using BRASATEC.Excel2000.Interop;
using BRASATEC.ExcelHelper;
using Xunit;

namespace Tests
{
    // A cell of a sheet, as Excel would hand it to cCell: its text and colours (OLE 0).
    class FakeCell : RealProxy
    {
        readonly string m_sText;
        FakeCell(Type t, string zsText) : base(t) { m_sText = zsText; }
        public static Range Of(string zsText) { return (Range)new FakeCell(typeof(Range), zsText).GetTransparentProxy(); }
        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object ret = call.MethodName == "get_Value2" ? (object)m_sText : call.MethodName == "get_Color" ? (object)0 : new FakeCell(((System.Reflection.MethodInfo)call.MethodBase).ReturnType, m_sText).GetTransparentProxy();
            return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
        }
    }

    public class ExcelHelperTests
    {
        [Fact]
        public void CellTextParsesAsNumbersAndSerialDates()
        {
            Assert.Equal(12, new cCell(0, 0, FakeCell.Of(" 12 ")).ToInt());
            Assert.Equal(2.5, new cCell(0, 0, FakeCell.Of("2.5")).ToDouble());
            Assert.Equal(new DateTime(1900, 1, 2), new cCell(0, 0, FakeCell.Of("3")).ToDateTime());
            DateTime def = new DateTime(2000, 5, 5);
            Assert.Equal(def, new cCell(0, 0, FakeCell.Of("")).ToDateTime(def));
            Assert.True(new cCell(0, 0, FakeCell.Of("  ")).IsEmpty);
        }

        [Fact]
        public void BadCellTextIsLoggedAndRaised()
        {
            cCell cell = new cCell(4, 2, FakeCell.Of("abc"));
            // the report's sheets log when their finalizer can't release them as COM objects
            GC.Collect();
            GC.WaitForPendingFinalizers();
            int before = cExcel.m_errLog.Count;
            Assert.Throws<ApplicationException>(() => cell.ToInt());
            Assert.Throws<ApplicationException>(() => cell.ToDouble());
            Assert.Throws<ApplicationException>(() => cell.ToDateTime(DateTime.MinValue));
            Assert.Equal(before + 3, cExcel.m_errLog.Count);
        }
    }
}
