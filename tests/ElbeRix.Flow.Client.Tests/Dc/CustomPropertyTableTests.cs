/*
 * Checks how a custom property keeps a table in its Value string: writing and reading a
 * two-dimensional array, the older comma-and-line format, the escaping of the separator characters
 * and the one-time upgrade to the separator format. Row 0 of each table is its header, and the
 * column readers return that row.
 */
using ElbeRix.Flow.Communication.DC.Administration;
using ElbeRix.Flow.Communication.DC.Extensions;
using Xunit;

namespace ElbeRix.Flow.Client.Tests.Dc
{
    // J1: table values of custom properties.
    public class CustomPropertyTableTests
    {
        [Fact]
        public void TableWrittenFrom2DStringsReadsBackWithColumnsAndRows()
        {
            var prop = new SharedCustomProperty();
            prop.SetColumns(new[] { "Name", "Age" });
            // Row 0 repeats the columns as the header; GetRows(null) below returns only the data
            // rows, and a user property reads the same columns from the same Value.
            prop.SetValueFrom2DStrings(new[,] { { "Name", "Age" }, { "Ann", "31" }, { "Bob", "" } });

            Assert.Equal(new[] { "Name", "Age" }, prop.ColumnArray());
            Assert.Equal(new[,] { { "Name", "Age" }, { "Ann", "31" }, { "Bob", "" } }, prop.ValueAs2DStrings());
            Assert.Equal(new[] { new[] { "Ann", "31" }, new[] { "Bob", "" } }, prop.GetRows(null));
            Assert.Equal(new[] { "Name", "Age" }, new SharedCustomUserProperty { Value = prop.Value }.ColumnList());
        }

        [Fact]
        public void LegacyCommaValueIsReadByLinesToTheHeaderWidth()
        {
            // Blank lines are skipped and cells are trimmed, and each row is cut or padded to the
            // header's two columns: the extra cell is dropped and Bob's missing age becomes null.
            var table = SharedCustomPropertyExtensions.ConvertValueStringTo2DArray("Name, Age\r\n\r\nAnn, 31, extra\nBob");

            Assert.Equal(new[,] { { "Name", "Age" }, { "Ann", "31" }, { "Bob", null } }, table);
        }

        [Fact]
        public void OneColumnTableKeepsCommasInItsCells()
        {
            var prop = new SharedCustomProperty();
            // With a single column, a comma stays inside the cell as text instead of splitting it.
            prop.SetValueFrom2DStrings(new[,] { { "Name" }, { "Smith, John" } });

            Assert.Equal(new[,] { { "Name" }, { "Smith, John" } }, prop.ValueAs2DStrings());
        }

        [Fact]
        public void MissingPropertyOrValueGivesEmptyTables()
        {
            Assert.Empty(((SharedCustomProperty)null).ColumnArray());
            Assert.Equal(new string[0, 0], SharedCustomPropertyExtensions.ConvertValueStringTo2DArray(null));
            // Lines that hold only whitespace give no rows.
            Assert.Empty(new SharedCustomProperty().GetRows("\n \n"));
        }

        [Fact]
        public void SafeStoreValueEscapesTheSeparatorsAndIsReversible()
        {
            // Escaping writes both separator characters as plain text, and RestoreSafeStoreValue
            // turns that text back into the original string.
            var escaped = SharedCustomPropertyExtensions.SafeStoreValue("a\u001Fb\u001Ec");

            Assert.Equal("a0x1Db0x1Ec", escaped);
            Assert.Equal("a\u001Fb\u001Ec", SharedCustomPropertyExtensions.RestoreSafeStoreValue(escaped));
        }

        [Theory]
        [InlineData("Name,Age\r\nAnn,31")]
        [InlineData("Name,Age\nAnn,31")]
        [InlineData("Name,Age\r\n\r\nAnn,31\r\n")]
        public void Pre630ValueIsUpgradedOnceToTheSeparatorFormat(string legacy)
        {
            var prop = new SharedCustomProperty { Columns = "Name, Age", Value = legacy };
            var legacyTable = prop.ValueAs2DStrings();

            // Called twice on purpose: the second call must leave the already upgraded value
            // unchanged.
            prop.UpgradeValuePre630();
            prop.UpgradeValuePre630();

            Assert.Equal(new[] { "Name", "Age" }, prop.ColumnArray());
            Assert.Equal(legacyTable, prop.ValueAs2DStrings());
            Assert.Equal("Name\u001FAge\u001EAnn\u001F31", prop.Value);
            Assert.Equal(new[] { "Name", "Age" }, SharedCustomPropertyExtensions.GetColumns(prop.Value));
        }
    }
}
