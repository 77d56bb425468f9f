/*
 * Tests the shared helpers without a database: the wizard's named value store, deep equality
 * through CompareEquals, copying between a view model and a plain model with change notice, string
 * and type extensions, and key-column detection on a DataTable. Pair and PairViewModel are the
 * small model and view model that the equality and copy tests work on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using ObjectExtensions;
using WpfCommon;
using WpfCommon.Controls;
using Xunit;

namespace Tests
{
    public class WpfCommonTests
    {
        [Fact]
        public void SharedDataAddsOnceAndUpdatesOnlyWithTheSameType()
        {
            WizardSharedData data = new WizardSharedData();
            WizardSharedDataItem item = data.AddUpdateItem("count", 5);
            // A repeated name returns the same item and updates its value, so the store still
            // holds one entry.
            Assert.Same(item, data.AddUpdateItem("count", 6));
            Assert.Single(data);
            Assert.Equal(6, data.GetItem<int>("count"));

            // A long is not the stored int type, so the value stays int 6; null is taken, and
            // after that a string is taken too.
            item.Update(6L);
            Assert.Equal(6, item.Value);
            item.Update(null);
            Assert.Null(item.Value);
            item.Update("text");
            Assert.Equal("text", item.Value);

            Assert.False(data.Contains("missing"));
            // A missing name gives the type's default, 0 for int, instead of throwing.
            Assert.Equal(0, data.GetItem<int>("missing"));
            data.DeleteItem("count");
            Assert.Empty(data);
        }

        [Fact]
        public void CompareEqualsWalksEachBranch()
        {
            Assert.True(Extensions.CompareEquals<object>(null, null));
            Assert.False(Extensions.CompareEquals<object>(1, null));
            Assert.True(3.CompareEquals(3));
            Assert.False("a".CompareEquals("b"));
            Assert.True(new DateTime(2020, 1, 2).CompareEquals(new DateTime(2020, 1, 2)));
            // StringBuilders are compared by their text, not by reference.
            Assert.True(new StringBuilder("x").CompareEquals(new StringBuilder("x")));
            Assert.True(new List<int> { 1, 2 }.CompareEquals(new List<int> { 1, 2 }));
            // Lists that differ in length or in any element compare unequal.
            Assert.False(new List<int> { 1, 2 }.CompareEquals(new List<int> { 1 }));
            Assert.False(new List<int> { 1, 2 }.CompareEquals(new List<int> { 1, 3 }));
            Assert.True(new Pair { A = 1, B = "x" }.CompareEquals(new Pair { A = 1, B = "x" }));
            // Objects are compared property by property, so a null B against "x" differs.
            Assert.False(new Pair { A = 1, B = "x" }.CompareEquals(new Pair { A = 1, B = null }));
            Assert.False(new List<string> { "a" }.CompareEquals(new List<string> { "b" }));
            Assert.True(new List<DateTime> { new DateTime(2020, 1, 2) }.CompareEquals(new List<DateTime> { new DateTime(2020, 1, 2) }));
            // Pairs that differ only in the internal Hidden property compare unequal when true is
            // passed.
            Assert.False(new Pair { Hidden = 1 }.CompareEquals(new Pair { Hidden = 2 }, true));
        }

        [Fact]
        public void ViewModelNotifiableCopiesBothWaysAndTracksChanges()
        {
            PairViewModel vm = new PairViewModel();
            int changes = 0;
            vm.PropertyChanged += (s, e) => changes++;
            // UpdateFromModel copies matching properties in, raises PropertyChanged and sets
            // IsModified.
            vm.UpdateFromModel(new Pair { A = 7, B = "seven" });
            Assert.Equal(7, vm.A);
            Assert.Equal("seven", vm.B);
            Assert.True(vm.IsModified);
            Assert.True(changes > 0);

            vm.A = 8;
            Pair model = new Pair();
            // UpdateToModel copies back, including the A changed after the first copy.
            vm.UpdateToModel(model);
            Assert.Equal(8, model.A);
            Assert.Equal("seven", model.B);
        }

        [Fact]
        public void StringExtensionsFollowTheirRules()
        {
            // % matches any run of characters and _ exactly one, case aside; the pattern a\.c does
            // not match "a.c".
            Assert.True("CustomerID".IsLike("%id%"));
            Assert.True("abc".IsLike("a_c"));
            Assert.False("abcd".IsLike("a_c"));
            Assert.False("a.c".IsLike("a\\.c"));
            // With true, "BIT, INT" matches "int"; with false, "BIT,INT" does not match, even with
            // no space.
            Assert.True("int".IsIn("BIT, INT", true));
            Assert.False("int".IsIn("BIT,INT", false));
            Assert.Equal("name", "Name".FirstToLower());
            // ReplaceAll repeats until none are left: one pass over four spaces gives two, the
            // next gives one.
            Assert.Equal("a b", "a    b".ReplaceAll("  ", " "));
            // With true the prefix matches regardless of case; with false "create" is not trimmed.
            Assert.Equal("PROCEDURE x", "create PROCEDURE x".TrimStart("CREATE ", true));
            Assert.Equal("create x", "create x".TrimStart("CREATE ", false));
            Assert.Equal(new List<string> { "a", "b" }, "a,,b".SplitToList(',', StringSplitOptions.RemoveEmptyEntries));
            // A class name may start with a letter or underscore, not a digit, and may hold no
            // spaces.
            Assert.True("_Customer1".IsValidClassName());
            Assert.False("1Customer".IsValidClassName());
            Assert.False("my class".IsValidClassName());
            // Value types give their default instance, 0 for int; reference types give null.
            Assert.Equal(0, typeof(int).GetDefaultValue());
            Assert.Null(typeof(string).GetDefaultValue());
        }

        [Fact]
        public void KeyColumnsAreIdentityOrPrimaryKey()
        {
            DataTable table = new DataTable();
            DataColumn identity = table.Columns.Add("ID", typeof(int));
            identity.AutoIncrement = true;
            DataColumn code = table.Columns.Add("Code", typeof(string));
            DataColumn name = table.Columns.Add("Name", typeof(string));
            table.PrimaryKey = new[] { code };

            // A column counts as a key when it is AutoIncrement or part of the table's PrimaryKey;
            // Name is neither.
            Assert.True(identity.IsKeyColumn());
            Assert.True(code.IsKeyColumn());
            Assert.False(name.IsKeyColumn());
        }

        public class Pair
        {
            public int A { get; set; }
            public string B { get; set; }
            public DayOfWeek Day { get; set; }
            internal int Hidden { get; set; }
        }

        /// <summary>
        /// Each setter raises PropertyChanged, which the copy test counts.
        /// </summary>
        public class PairViewModel : ViewModelNotifiable
        {
            private int a;
            private string b;

            public int A { get => a; set { a = value; NotifyPropertyChanged(); } }
            public string B { get => b; set { b = value; NotifyPropertyChanged(); } }
        }
    }
}
