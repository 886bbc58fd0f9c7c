using System; using System.Linq; using System.Reflection; using Xunit; using Xunit.Abstractions;
namespace Tests { public class Scratch { readonly ITestOutputHelper o; public Scratch(ITestOutputHelper o) { this.o = o; }
 [Fact] public void Run() {
  foreach (var t in typeof(Lib.cLibrary).Assembly.GetTypes()) {
    var ta = (A.DBTableAttribute)t.GetCustomAttributes(typeof(A.DBTableAttribute), false).FirstOrDefault(); if (ta == null) continue;
    o.WriteLine("TABLE " + ta.sTableName + " " + t.FullName);
    foreach (var m in t.GetFields().Cast<MemberInfo>().Concat(t.GetProperties())) { var d = (A.DBAttribute)m.GetCustomAttributes(typeof(A.DBAttribute), true).FirstOrDefault(); if (d == null) continue;
      o.WriteLine("  " + d.sName + " " + (m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType).Name + (d.bIsPK ? " PK" : "") + (m is PropertyInfo && !((PropertyInfo)m).CanWrite ? " RO" : "")); }
  } } } }
