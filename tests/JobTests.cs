using System;
using System.IO;
using System.Linq;
using EntityFactory;
using EntityFactory.Database;
using EntityFactory.Models;
using EntityFactory.ViewModels;
using Xunit;

namespace Tests
{
    /// <summary>
    /// One test a job of the program, through the classes its pages and windows use.
    /// </summary>
    public class JobTests : StandInServerTests
    {
        [Fact]
        public void TestConnection()
        {
            // The connection the base constructor built on the data folder is expected to give an
            // empty string from TestConnection, meaning no error.
            Assert.Equal(string.Empty, new BLL(FactoryConnectionStringleton.Instance.EFConnString.ConnectionString).TestConnection());

            // Pointing the shared connection at a folder that doesn't exist must give a non-empty
            // message; the next test's constructor calls Init again, so this change does not carry
            // over.
            FactoryConnectionStringleton.Instance.Init("master", Path.Combine(DataFolder, "missing"), "master");
            Assert.NotEmpty(new BLL(FactoryConnectionStringleton.Instance.EFConnString.ConnectionString).TestConnection());
        }

        [Fact]
        public void DiscoverDatabases()
        {
            VMDbNameItems names = new VMDbNameItems();

            // Assert.Equal compares the sequences element by element, so the order of the two
            // names matters as well as the names.
            Assert.Equal(new[] { "ARCHIVE", "SHOP" }, names.Select(x => x.DbName));
        }

        [Fact]
        public void DiscoverTablesAndViews()
        {
            // The constructor left the connection on master, so SHOP is selected before the item
            // list is built.
            UseDatabase("SHOP");
            VMTableViewItems items = new VMTableViewItems();

            Assert.Equal(new[] { "Customer", "CustomerNames" }, items.Select(x => x.ItemName));
            // Item picks by name with Single, so a missing or doubled name fails the test instead
            // of giving null.
            Assert.Equal(DBObjectType.Table, Item(items, "Customer").DBObjectType);
            Assert.Equal(DBObjectType.View, Item(items, "CustomerNames").DBObjectType);
            // The BLL queried directly must agree with the viewmodel list: two objects in SHOP.
            Assert.Equal(2, new BLL(FactoryConnectionStringleton.Instance.EFConnString.ConnectionString).GetTableViewItems().Count);
        }

        [Fact]
        public void GenerateOneTable()
        {
            UseDatabase("SHOP");
            // CRUD members are switched on for the CRUDGet check below; the next constructor's
            // SetDefaults resets this.
            AppSettings.ModelMakeCRUDProperties = true;
            VMTableViewItem customer = Item(new VMTableViewItems(), "Customer");

            customer.Generate(NewGenSettings());

            Assert.Equal(GenStatus.SUCCESS, customer.GenCodeStatus);
            string code = File.ReadAllText(customer.ModelFileName);
            Assert.Contains("public partial class EntityCustomer", code);
            // The regex allows any whitespace between type and name, so the check doesn't depend
            // on how the generated code spaces them.
            Assert.Matches(@"\[Key\]\s+public virtual int\s+CustomerID", code);
            Assert.Contains("[StringLength(50)]", code);
            Assert.Contains("public virtual string CRUDGet", code);
        }

        [Fact]
        public void GenerateViewViewmodel()
        {
            UseDatabase("SHOP");
            VMTableViewItem view = Item(new VMTableViewItems(), "CustomerNames");

            // GenViewmodelFiles is false in NewGenSettings unless asked for, and a viewmodel file
            // is needed here.
            view.Generate(NewGenSettings(viewmodels: true));

            Assert.True(view.ViewmodelGenerated);
            string code = File.ReadAllText(view.ViewmodelFileName);
            Assert.Contains("public partial class VMEntityCustomerNames", code);
            // The viewmodel keeps each value in a vm_-prefixed field that the property's getter
            // returns.
            Assert.Matches(@"private int\s+vm_CustomerID;", code);
            Assert.Contains("public virtual string Name", code);
            Assert.Contains("get { return this.vm_Name; }", code);
        }

        [Fact]
        public void GenerateAllTables()
        {
            UseDatabase("SHOP");
            VMTableViewItems items = new VMTableViewItems();
            // GenerateFiles takes no settings argument and uses the ones set on the collection, so
            // they are assigned first.
            items.GenSettings = NewGenSettings();

            items.GenerateFiles();

            // One model file per listed item, two for SHOP's table and view.
            Assert.Equal(items.Count, items.ModelFiles.Count);
            Assert.All(items.ModelFiles, file => Assert.True(File.Exists(file)));
        }

        [Fact]
        public void DiscoverStoredProcedures()
        {
            UseDatabase("SHOP");
            VMStoredProcItems procs = new VMStoredProcItems(true);

            Assert.Equal(new[] { "GetCustomer", "ListCustomers", "RenameCustomer" }, procs.Select(x => x.ItemName));
            Assert.Equal("@ID", Item(procs, "GetCustomer").Parameters.Single().ParameterName);
            Assert.Equal(new[] { "@ID", "@Name" }, Item(procs, "RenameCustomer").Parameters.Select(x => x.ParameterName));
            // The procedures get different ratings for returning data, YES and MAYBE; the
            // generate-all check below hides the MAYBE one.
            Assert.Equal(ReturnType.YES, Item(procs, "GetCustomer").ReturnsData);
            Assert.Equal(ReturnType.MAYBE, Item(procs, "RenameCustomer").ReturnsData);
        }

        [Fact]
        public void GenerateStoredProcedures()
        {
            UseDatabase("SHOP");
            VMStoredProcItems procs = new VMStoredProcItems(true);
            VMStoredProcItem getCustomer = Item(procs, "GetCustomer");

            getCustomer.Generate(NewGenSettings());

            // @ID is an int (its cast below gives 42); Generate leaves it holding "0" and records
            // no execution error.
            Assert.Equal("0", getCustomer.Parameters.Single().ParameterValue);
            Assert.Null(getCustomer.ExecuteException);
            string code = File.ReadAllText(getCustomer.ModelFileName);
            Assert.Contains("public partial class EntityGetCustomer", code);
            Assert.Contains("CustomerID", code);
            Assert.Contains("Name", code);

            // The generate-all window shows only the procedures that return data and generates those.
            procs.GenSettings = NewGenSettings();
            // Hiding RenameCustomer stands in for the window's filter, so GenerateFiles(true)
            // gives two files out of three procedures, none for the hidden one.
            Item(procs, "RenameCustomer").IsVisible = false;
            procs.GenerateFiles(true);
            Assert.Equal(2, procs.ModelFiles.Count);
            Assert.DoesNotContain(procs.ModelFiles, file => file.Contains("RenameCustomer"));
        }

        [Fact]
        public void SetParametersAndExecute()
        {
            UseDatabase("SHOP");
            VMStoredProcItem getCustomer = Item(new VMStoredProcItems(true), "GetCustomer");
            VMParameterItem id = getCustomer.Parameters.Single();

            id.ParameterValue = "42";
            // CastValue turns the text into the parameter's type and reports success; "forty-two"
            // below makes it return false.
            Assert.True(id.CastValue(out object value));
            Assert.Equal(42, value);
            Assert.True(getCustomer.Execute());
            Assert.Equal(new[] { "CustomerID", "Name" }, getCustomer.ReturnedColumns.Select(x => x.ColumnName));

            id.ParameterValue = "forty-two";
            Assert.False(id.CastValue(out value));

            // With PassAsNull set, Execute succeeds even though the value text still can't be
            // cast.
            id.PassAsNull = true;
            Assert.True(getCustomer.Execute());

            // An untouched parameter casts successfully, to null, rather than counting as a
            // failure.
            Assert.True(Item(new VMStoredProcItems(true), "RenameCustomer").Parameters.Last().CastValue(out value));
            Assert.Null(value);

            // Without its parameter, Execute returns false and keeps the server's error in
            // ExecuteException instead of throwing.
            getCustomer.Parameters.Clear();
            Assert.False(getCustomer.Execute());
            Assert.Contains("expects parameter '@ID'", getCustomer.ExecuteException.Message);
        }

        [Fact]
        public void GenerateQuery()
        {
            UseDatabase("SHOP");
            // The query text carries its own use statement; TOP(0) returns no rows, only the
            // result's columns.
            string use = $"use [SHOP]; {Environment.NewLine}";
            VMQueryItem query = new VMQueryItem($"{use}SELECT TOP(0) CustomerID, Name FROM dbo.Customer", "CustomerQuery");

            query.Generate(NewGenSettings());

            Assert.True(query.ModelGenerated);
            string code = File.ReadAllText(query.ModelFileName);
            Assert.Contains("public partial class EntityCustomerQuery", code);
            Assert.Contains("CustomerID", code);
            // Customer has an Email column, as the CRUD SQL in the rule tests shows, yet only the
            // selected columns may appear.
            Assert.DoesNotContain("Email", code);

            // A bad column makes Generate leave ModelGenerated false and keep the server's
            // message.
            VMQueryItem bad = new VMQueryItem($"{use}SELECT TOP(0) Nope FROM dbo.Customer", "BadQuery");
            bad.Generate(NewGenSettings());
            Assert.False(bad.ModelGenerated);
            Assert.Contains("Invalid column name 'Nope'", bad.ExecuteException.Message);
        }

        [Fact]
        public void SettingsDefaultPerTabAndSave()
        {
            AppSettings.ModelPrefix = "Custom";
            AppSettings.DBServer = "elsewhere";
            // SetDefaults(MODELS) resets only the model settings: ModelPrefix goes back to
            // "Entity" while DBServer keeps "elsewhere".
            AppSettings.SetDefaults(DefaultSetter.MODELS);
            Assert.Equal("Entity", AppSettings.ModelPrefix);
            Assert.Equal("elsewhere", AppSettings.DBServer);

            AppSettings.ViewmodelPrefix = "Custom";
            AppSettings.SetDefaults(DefaultSetter.VIEWMODELS);
            Assert.Equal("VM", AppSettings.ViewmodelPrefix);
            Assert.Equal("elsewhere", AppSettings.DBServer);

            AppSettings.ModelPrefix = "Saved";
            AppSettings.ModelPropsVirtual = false;
            AppSettings.ModelAnnotateProps = false;
            AppSettings.ViewmodelAnnotateProps = false;
            // A new AppSettings must read back what Save wrote, and saving clears IsModified.
            AppSettings.Save();
            AppSettings reloaded = new AppSettings();
            Assert.Equal("Saved", reloaded.ModelPrefix);
            Assert.False(reloaded.ModelPropsVirtual);
            Assert.False(reloaded.ModelAnnotateProps);
            Assert.False(reloaded.ViewmodelAnnotateProps);
            Assert.False(AppSettings.IsModified);
        }
    }
}
