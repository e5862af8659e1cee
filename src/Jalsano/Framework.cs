/*
 * Lenient conversions of any object to a whole number or a string, a counter that hands out
 * running IDs for category names and category values, gzip compression and decompression of byte
 * arrays, and a reflection-based copy of a list into a one-table DataSet. The helpers share no
 * state; only a CategoryCounter instance keeps its two counters from one call to the next.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.IO.Compression;

namespace Jalsano.Framework
{
    public static class Common
    {
        /// <summary>The value as a whole number, or 0 when it is none.</summary>
        public static int ConvertToInt(object value)
        {
            int result;
            // A null value becomes an empty string and fails to parse, as do "1.5", "abc" and
            // "99999999999", which is out of range for int, so each gives 0; "12" gives 12.
            return int.TryParse(Convert.ToString(value), out result) ? result : 0;
        }

        public static string ConvertToString(object value)
        {
            return Convert.ToString(value) ?? string.Empty;
        }
    }

    public class Category
    {
        public int ID { get; set; }
        public string Item { get; set; }
    }

    /// <summary>Numbers category names and category values, each with its own counter.</summary>
    public class CategoryCounter
    {
        /// <summary>
        /// Both counters start at 0 and advance separately, so the first category and the first
        /// category value both get ID 0.
        /// </summary>
        public int categoryIncrement;
        public int categoryValueIncrement;

        public Category NextCategory(string item)
        {
            return new Category { ID = categoryIncrement++, Item = item };
        }

        public Category NextCategoryValue(string item)
        {
            return new Category { ID = categoryValueIncrement++, Item = item };
        }
    }
}

namespace Jalsano.Framework.Utils
{
    public static class Compressor
    {
        public static byte[] Compress(byte[] data)
        {
            using (var output = new MemoryStream())
            {
                // The gzip stream must be disposed before ToArray so that its last block and
                // footer reach the output; reading inside this using would give truncated data.
                using (var gzip = new GZipStream(output, CompressionMode.Compress))
                    gzip.Write(data, 0, data.Length);
                return output.ToArray();
            }
        }

        public static byte[] Decompress(byte[] data)
        {
            using (var gzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                gzip.CopyTo(output);
                return output.ToArray();
            }
        }
    }

    public static class ListConvertor
    {
        /// <summary>One table named after the type, a column for each public property.</summary>
        public static DataSet ConvertToDataSet(Type type, IList items)
        {
            var table = new DataTable(type.Name);
            var properties = type.GetProperties();
            foreach (var property in properties)
                table.Columns.Add(property.Name, Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType);
            // Each item must be an instance of the given type for GetValue to work; an empty list
            // gives the columns and no rows.
            foreach (var item in items)
            {
                var row = table.NewRow();
                foreach (var property in properties)
                    row[property.Name] = property.GetValue(item, null) ?? DBNull.Value;
                table.Rows.Add(row);
            }
            var dataSet = new DataSet();
            dataSet.Tables.Add(table);
            return dataSet;
        }
    }
}
