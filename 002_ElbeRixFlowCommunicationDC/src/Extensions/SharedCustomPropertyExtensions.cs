using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ElbeRix.Flow.Communication.DC.Administration;

namespace ElbeRix.Flow.Communication.DC.Extensions
{
    public static class SharedCustomPropertyExtensions
    {
        /// <summary>
        /// Rows of a stored table value are joined with this character, and the cells within a row
        /// are joined with UnitSeparator.
        /// </summary>
        private static char RecordSeparator = '\u001E';
        private static char UnitSeparator = '\u001F';

        /// <summary>
        /// Get the columns of the SharedCustomProperty as an array of strings
        /// </summary>
        /// <param name="prop">SharedCustomProperty</param>
        /// <returns>Array of strings denoting the columns</returns>
        public static string[] ColumnArray(this SharedCustomProperty prop)
        {
            return prop == null ? new string[0] : GetUnitsFromRow(prop.Columns);
        }

        /// <summary>
        /// A row of a separator-format value, or one that contains UnitSeparator, is split on it as
        /// it stands. A legacy row without it is split on commas and each cell is trimmed, so
        /// "a, b" gives "a" and "b".
        /// </summary>
        private static string[] GetUnitsFromRow(string row, bool separated = false)
        {
            if (row == null)
                return new string[0];

            if (separated || row.Contains(UnitSeparator.ToString()))
                return row.Split(UnitSeparator);

            return row.Split(',').Select(c => c.Trim()).ToArray();
        }

        /// <summary>
        /// Set the columns of the SharedCustomProperty from an array of strings
        /// </summary>
        /// <param name="prop">SharedCustomProperty</param>
        /// <param name="columns">Array of strings denoting the columns</param>
        public static void SetColumns(this SharedCustomProperty prop, string[] columns)
        {
            // Columns are always written in the separator format, so reading them back never falls
            // into the comma path.
            prop.Columns = string.Join(UnitSeparator.ToString(), columns);
        }

        public static string[] ColumnList(this SharedCustomUserProperty prop)
        {
            return GetColumns(prop.Value);
        }

        public static string[,] ValueAs2DStrings(this SharedCustomProperty prop)
        {
            return ConvertValueStringTo2DArray(prop.Value);
        }

        public static string[,] ValueAs2DStrings(this SharedCustomUserProperty prop)
        {
            return ConvertValueStringTo2DArray(prop.Value);
        }
        /// <summary>
        /// The first record is the header row, read as the 2D conversion reads it, legacy lines and
        /// commas included. Unlike the 2D conversion, a null value throws here.
        /// </summary>
        public static string[] GetColumns(string value)
        {
            var separated = value.Contains(RecordSeparator.ToString());
            var records = separated ? value.Split(RecordSeparator) : GetLegacyLines(value);
            if (records.Length == 0)
                return new string[0];

            return GetUnitsFromRow(records[0], separated).Select(c => c.Trim()).ToArray();
        }
        /// <summary>
        /// Row 0 of the result holds the headers, and the header count fixes the column count.
        /// Cells beyond it in later rows are dropped, and cells missing from short rows stay null.
        /// </summary>
        public static string[,] ConvertValueStringTo2DArray(string value)
        {
            if (value == null) return new string[0, 0];

            // A legacy value without RecordSeparator is split into lines instead, tolerating
            // "\r\n", and blank lines are skipped.
            var separated = value.Contains(RecordSeparator.ToString());
            var lines = separated ? value.Split(RecordSeparator) : GetLegacyLines(value);

            if (lines.Length == 0) return new string[0, 0];

            var firstRecord = GetUnitsFromRow(lines[0], separated).Select(c => c.Trim()).ToArray();

            var result = new string[lines.Length, firstRecord.Length];

            for (int i = 0; i < firstRecord.Length; i++)
            {
                result[0, i] = firstRecord[i];
            }

            for (int i = 1; i < lines.Length; i++)
            {
                var values = GetUnitsFromRow(lines[i], separated)
                    .Select(c => c.Trim()).Take(firstRecord.Length).ToArray();

                for (int j = 0; j < values.Length; j++)
                {
                    result[i, j] = values[j];
                }
            }

            return result;
        }

        /// <summary>
        /// The lines of a legacy value: split on "\n", tolerating "\r\n", with blank lines skipped.
        /// </summary>
        private static string[] GetLegacyLines(string value)
        {
            return value.Split('\n').Select(v => v.Trim('\r')).Where(r => !string.IsNullOrEmpty(r)).ToArray();
        }

        public static IEnumerable<IEnumerable<string>> GetRows(this SharedCustomProperty prop, string overrideValue)
        {
            var value = overrideValue == null ? prop.Value : overrideValue;
            var results = ConvertValueStringTo2DArray(value);

            var rows = results.GetLength(0);
            var columns = results.GetLength(1);

            // Starts at 1 so the header row is never returned as data.
            for (int i = 1; i < rows; i++)
            {
                var row = new List<string>();
                for (int j = 0; j < columns; j++)
                {
                    row.Add(results[i, j]);
                }
                yield return row.ToArray();
            }
        }

        public static void SetValueFrom2DStrings(this SharedCustomProperty prop, string[,] value)
        {
            prop.Value = CreateStringFrom2DArray(value).ToString();
        }

        public static void SetValueFrom2DStrings(this SharedCustomUserProperty prop, string[,] value)
        {
            prop.Value = CreateStringFrom2DArray(value).ToString();
        }

        /// <summary>
        /// Escapes the separators inside a single cell so that stored cells cannot break the row
        /// and column structure. RestoreSafeStoreValue reverses it.
        /// </summary>
        public static string SafeStoreValue(string value)
        {
            return value?.Replace($"{UnitSeparator}", "0x1D")?.Replace($"{RecordSeparator}", "0x1E");
        }

        public static string RestoreSafeStoreValue(string value)
        {
            return value?.Replace("0x1D", $"{UnitSeparator}")?.Replace("0x1E", $"{RecordSeparator}");
        }

        public static void UpgradeValuePre630(this SharedCustomUserProperty prop)
        {
            prop.Value = UpgradeValuePre630(prop.Value);
        }

        public static void UpgradeValuePre630(this SharedCustomProperty prop)
        {
            // This throws if Columns is null, and it runs before the value upgrade.
            prop.Columns = string.Join($"{UnitSeparator}", prop.Columns.Split(',').Select(c => c.Trim()));
            prop.Value = UpgradeValuePre630(prop.Value);            
        }

        private static string UpgradeValuePre630(string propValue)
        {
            // A value that already contains RecordSeparator is left untouched, so running the
            // upgrade twice is harmless. A null value throws.
            // The lines are taken as the legacy reader takes them.
            if (propValue.Contains("\n") && !propValue.Contains($"{RecordSeparator}"))
            {
                propValue = string.Join($"{RecordSeparator}", GetLegacyLines(propValue)).Replace($",", $"{UnitSeparator}");
            }
            return propValue;
        }

        /// <summary>
        /// The output has no trailing separators. A 2x2 table of a, b, c, d becomes "a" US "b" RS
        /// "c" US "d".
        /// </summary>
        private static StringBuilder CreateStringFrom2DArray(string[,] value)
        {
            var builder = new StringBuilder();
            var rows = value.GetLength(0);
            var columns = value.GetLength(1);

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < columns; j++)
                {
                    builder.Append(value[i, j]);
                    if (j != columns - 1)
                        builder.Append(UnitSeparator);
                }
                if (i != rows - 1)
                    builder.Append(RecordSeparator);
            }
            return builder;
        }
    }
}
