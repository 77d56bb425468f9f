/*
 * Checks, one group at a time, the rules the generation jobs rest on: how procedure bodies are
 * cleaned and rated, which SQL is accepted, how database type names map to .NET types, how CRUD
 * SQL and property modifiers follow the settings, and how saving avoids overwriting.
 * GenerateCustomer wraps the table job so a test can read the generated model code, or get null
 * when nothing was generated.
 */
using System;
using System.IO;
using EntityFactory;
using EntityFactory.Models;
using EntityFactory.ViewModels;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The rules that the jobs rest on, each group on its own.
    /// </summary>
    public class RuleTests : StandInServerTests
    {
        private string GenerateCustomer(GeneratorSettings genSettings = null, string name = "Customer")
        {
            UseDatabase("SHOP");
            VMTableViewItem item = Item(new VMTableViewItems(), name);
            // Without settings passed in, each call writes to its own new folder, so repeated
            // calls don't see each other's files.
            item.Generate(genSettings ?? NewGenSettings());
            return item.ModelGenerated ? File.ReadAllText(item.ModelFileName) : null;
        }

        [Fact]
        public void ProcBodyLosesCommentsAndExtraWhiteSpace()
        {
            // Building the viewmodel is enough to clean the body. For example, "SELECT  ( a ) FROM
            // t" becomes "SELECT (a ) FROM t": double spaces collapse and the space after "("
            // goes, but the one before ")" stays.
            VMStoredProcItem proc = new VMStoredProcItem(new StoredProcItem
            {
                SchemaName = "dbo",
                ItemName = "GetA",
                ProcBody = "CREATE PROCEDURE dbo.GetA\r\n\t@a int /* the id */\r\nAS\r\n/* block\r\ncomment */\r\n  SELECT  ( a ) FROM  t\r\n-- trailing note\r\n"
            });

            Assert.DoesNotContain("/*", proc.ProcBody);
            Assert.DoesNotContain("the id", proc.ProcBody);
            Assert.DoesNotContain("trailing", proc.ProcBody);
            Assert.DoesNotContain("\t", proc.ProcBody);
            Assert.DoesNotContain("  ", proc.ProcBody);
            Assert.Contains("SELECT (a ) FROM t", proc.ProcBody);
            Assert.Equal(ReturnType.YES, proc.ReturnsData);

            // The UPDATE sits inside a block comment, which is removed before rating, so the
            // procedure still rates YES.
            VMStoredProcItem commentedUpdate = new VMStoredProcItem(new StoredProcItem
            {
                ProcBody = "CREATE PROCEDURE dbo.GetB AS /* UPDATE t SET a = 1 */ SELECT a FROM t"
            });
            Assert.Equal(ReturnType.YES, commentedUpdate.ReturnsData);
        }

        [Fact]
        public void AcceptableSqlAndTypeConversion()
        {
            // "updated_at" contains "update" inside a word and is still accepted, so the check is
            // not a bare substring search.
            Assert.True(EFGlobals.ContainsAcceptableSQL("SELECT updated_at FROM t", false));
            Assert.False(EFGlobals.ContainsAcceptableSQL("SELECT a FROM t; DROP TABLE t", false));
            Assert.False(EFGlobals.ContainsAcceptableSQL("update t set a = 1", false));
            Assert.False(EFGlobals.ContainsAcceptableSQL("EXEC dbo.Report", false));
            // The same procedure header named Delete passes with true and fails with false; a real
            // DELETE in the body fails even with true.
            Assert.True(EFGlobals.ContainsAcceptableSQL("PROCEDURE [dbo].[Delete] AS SELECT a FROM t", true));
            Assert.False(EFGlobals.ContainsAcceptableSQL("PROCEDURE [dbo].[Delete] AS SELECT a FROM t", false));
            Assert.False(EFGlobals.ContainsAcceptableSQL("PROCEDURE dbo.Purge AS DELETE FROM t; SELECT 1 FROM t", true));

            // Type names match regardless of case, and a name with no mapping, such as geography,
            // gives object.
            Assert.Equal(typeof(int), EFGlobals.ConvertFromDBType("INT"));
            Assert.Equal(typeof(string), EFGlobals.ConvertFromDBType("nvarchar"));
            Assert.Equal(typeof(bool), EFGlobals.ConvertFromDBType("bit"));
            Assert.Equal(typeof(DateTime), EFGlobals.ConvertFromDBType("datetime"));
            Assert.Equal(typeof(object), EFGlobals.ConvertFromDBType("geography"));
        }

        [Fact]
        public void CrudSqlWithAndWithoutSeparateInsertUpdate()
        {
            AppSettings.ModelMakeCRUDProperties = true;
            string upsert = GenerateCustomer();
            Assert.Contains("CRUDUpsert", upsert);
            Assert.DoesNotContain("CRUDInsert", upsert);
            // By default one combined upsert member is made; CustomerID is left out of the INSERT
            // and is the key of the DELETE.
            Assert.Contains("INSERT INTO [dbo].[Customer] ( [Name] , [Email]) VALUES ( @Name , @Email);", upsert);
            Assert.Contains("DELETE FROM [dbo].[Customer] WHERE [CustomerID] = @CustomerID;", upsert);

            AppSettings.ModelSeparateInsertUpdate = true;
            string separate = GenerateCustomer();
            Assert.Contains("CRUDInsert", separate);
            Assert.Contains("CRUDUpdate", separate);
            Assert.DoesNotContain("CRUDUpsert", separate);

            // A view gets no CRUD members even with CRUD switched on.
            Assert.DoesNotContain("CRUDGet", GenerateCustomer(name: "CustomerNames"));
        }

        [Fact]
        public void ModelPropertiesFollowTheModelSettings()
        {
            // The viewmodel flag is set against the model flag each time, to show only the model
            // settings shape model code.
            AppSettings.ModelPropsVirtual = true;
            AppSettings.ViewmodelPropsVirtual = false;
            Assert.Matches(@"public virtual int\s+CustomerID", GenerateCustomer());

            AppSettings.ModelPropsVirtual = false;
            AppSettings.ViewmodelPropsVirtual = true;
            AppSettings.ModelAnnotateProps = false;
            string code = GenerateCustomer();
            Assert.Matches(@"public int\s+CustomerID", code);
            Assert.DoesNotContain("StringLength", code);
        }

        [Fact]
        public void SaveKeepsTheFileWhenOverwritingIsOff()
        {
            GeneratorSettings genSettings = NewGenSettings();
            // The same settings, and so the same folder, are reused, so the second Generate finds
            // EntityCustomer.cs and writes EntityCustomer(2).cs beside it.
            genSettings.OverwriteModelFiles = false;
            UseDatabase("SHOP");
            VMTableViewItem customer = Item(new VMTableViewItems(), "Customer");

            customer.Generate(genSettings);
            string first = customer.ModelFileName;
            customer.Generate(genSettings);

            Assert.Equal("EntityCustomer.cs", Path.GetFileName(first));
            Assert.Equal("EntityCustomer(2).cs", Path.GetFileName(customer.ModelFileName));
            Assert.True(File.Exists(first));
        }
    }
}
