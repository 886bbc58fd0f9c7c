using System;
using System.Collections;
using System.Xml;
using Sys;
using Sys.Base;
using Sys.Enums;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class ModelTests
    {
        [Fact]
        public void StartInitialisesWithoutErrors()
        {
            AError.oErrList.ClearAll();
            Lib.cLibrary.InitAll();
            Prj.cProject.InitAll();
            A.cType.InitAll();
            var sb = new System.Text.StringBuilder();
            foreach (cLogItem o in AError.oErrList) sb.AppendLine(o.sMsg);
            Assert.Equal("", sb.ToString());
        }
    }
}
