using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MELNOVO.CDMS.Common;
using MELNOVO.CDMS.Server;
using Xunit;

namespace CDMS.Tests
{
    public class CommonTests
    {
        [Fact]
        public void SQLParserSplitsASelectIntoFieldsTableAndWhere()
        {
            SQLParser parser = new SQLParser();
            Assert.True(parser.Parse("CDMS:select a,b from t where x=1"));
            Assert.Equal("CDMS", parser.ADOCode);
            Assert.Equal(new object[] { "a", "b" }, parser.SelectField.ToArray());
            Assert.Equal("t", parser.TableName);
            WhereField where = (WhereField)parser.WhereSentence[0];
            Assert.Equal(new[] { "x", "=", "1" }, new[] { where.FieldName, where.Operator, where.FieldValue });

            // A value of two words keeps its blank, and a name ending in the value's digit splits at the operator.
            Assert.True(parser.Parse("CDMS:select a from t where name = 'two words' and x1=1"));
            Assert.Equal(new[] { "name", "=", "two words", "x1", "=", "1" }, Enumerable.Range(0, parser.WhereSentence.Count)
                .Select(i => (WhereField)parser.WhereSentence[i]).SelectMany(w => new[] { w.FieldName, w.Operator, w.FieldValue }));

            // A doubled quote is one quote of the value; a condition the parser cannot read fails the parse.
            Assert.True(parser.Parse("CDMS:select a from t where name = 'it''s'"));
            Assert.Equal("it's", ((WhereField)parser.WhereSentence[0]).FieldValue);
            Assert.False(parser.Parse("CDMS:select a from t where x is null"));
        }

        [Fact]
        public void ValidateKeyWordAcceptsOnlyKeywordsATemplateHolds()
        {
            DBSource dbs = TestDb.LoginAdmin();
            TempDefn defn = new TempDefn { dBSource = dbs, Attr_type = enAttrType.Doc, KeyWord = TestDb.Unique("DOC"), StatusNew = true };
            Assert.True(defn.Write());
            string attr = TestDb.Unique("ATTR").ToUpper();
            Assert.True(defn.NewChildTempDefn(enAttrType.Common, attr).Write());

            DBSource other = TestDb.LoginAdmin();
            Assert.Equal(CCDMSErrorCode.Auth_Success, Authenticate.ValidateKeyWord(attr.ToLower() + "_code", other));
            Assert.NotEqual(CCDMSErrorCode.Auth_Success, Authenticate.ValidateKeyWord(TestDb.Unique("NONE"), other));
        }

        /// <summary>
        /// Each form and user control, built by its fullest constructor whose arguments are simple,
        /// is shown, pumped and closed; exceptions from its event handlers count too.
        /// </summary>
        [Fact]
        public void EveryFormAndUserControlOpens()
        {
            var excluded = new Dictionary<Type, string> {
                { typeof(TestForm), "developer scratch form: logs in with a placeholder password and needs a workflow coded GHHHH" } };
            DBSource dbs = TestDb.LoginAdmin();
            DefWorkFlow def = new DefWorkFlow { O_Code = TestDb.Unique("WF"), O_Description = "wf", dBSource = dbs, StatusNew = true };
            Assert.True(def.SaveData());
            DefWorkState end = def.NewDefWorkState("END", "", "", "", "", 0, false);
            def.NewDefWorkState("START", "", "", "", "", 0, false).NewDefStateBranch("B1", "start", "", end, false);
            Assert.True(def.SaveData());
            Doc doc = dbs.NewProject(enProjectType.GlobCustom).NewProject(TestDb.Unique("f"), "").NewDoc("a.txt", TestDb.Unique("d"), "");
            var args = new Dictionary<Type, object> { { typeof(DBSource), dbs }, { typeof(DefWorkFlow), def }, { typeof(DefWorkState), end }, { typeof(string), "" },
                { typeof(WorkFlow), dbs.NewWorkFlow(def, null, new List<Doc> { doc }) },
                { typeof(MELNOVO.CDMS.Server.Message), dbs.NewMessage(new List<User> { dbs.LoginUser }, new List<User>(), "t", "c", new List<Project>(), new List<Doc> { doc }) } };
            Func<Type, bool> simple = t => args.ContainsKey(t) || t.IsValueType || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
            string failures = "", name = "";
            ThreadExceptionEventHandler onEvent = (s, e) => failures += name + " (event): " + e.Exception + "\n";
            Application.ThreadException += onEvent;
            foreach (Type t in typeof(SQLParser).Assembly.GetTypes().Where(x => !x.IsAbstract && !excluded.ContainsKey(x) && (typeof(Form).IsAssignableFrom(x) || typeof(UserControl).IsAssignableFrom(x))))
            {
                name = t.Name;
                try
                {
                    ConstructorInfo c = t.GetConstructors().OrderByDescending(x => x.GetParameters().Length).First(x => x.GetParameters().All(p => simple(p.ParameterType)));
                    Control ctl = (Control)c.Invoke(c.GetParameters().Select(p => args.ContainsKey(p.ParameterType) ? args[p.ParameterType]
                        : p.ParameterType.IsValueType || !typeof(Delegate).IsAssignableFrom(p.ParameterType) ? Activator.CreateInstance(p.ParameterType) : null).ToArray());
                    Form f = ctl as Form ?? new Form { Controls = { ctl } };
                    if (!f.IsDisposed) f.Show(); // fmSelDefWorkFlow starts a lone template and closes itself
                    Application.DoEvents();
                    f.Close();
                    f.Dispose();
                }
                catch (Exception e)
                {
                    failures += name + ": " + (e.InnerException ?? e) + "\n";
                }
            }
            Application.ThreadException -= onEvent;
            Assert.Equal("", failures);
        }
    }
}
