using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace Pridania.Miriro.Common.Contribution.Csv
{
    /// <summary>
    /// Reads .csv files
    /// </summary>
    public class CsvFileData
    {
        public CsvFileData(string fileName, string delimiter, bool firstLineIsIndex)
        {
            this.SetFileName(fileName);
            // A blank delimiter falls back to Environment.NewLine. Lines from ReadAllLines hold no
            // line breaks, so every line then yields exactly one field.
            this.SetDelimiter(String.IsNullOrWhiteSpace(delimiter) ? Environment.NewLine : delimiter.Trim());

            if (this.Delimiter.Length > 1)
            {
                this.Delimiter.Substring(0, 1);
            }

            this.SetDelimiterArray(new string[] { this.Delimiter });
            this.SetFirstLineIsIndex(firstLineIsIndex);
        }

        /// <summary>
        /// Path to the file to read
        /// </summary>
        public string FileName { get; private set; }

        /// <summary>
        /// Sets <see cref="FileName"/>
        /// </summary>
        /// <param name="value">New value</param>
        private void SetFileName(string value)
        {
            this.FileName = value;
        }

        /// <summary>
        /// used delimiter
        /// </summary>
        public string Delimiter { get; private set; }

        /// <summary>
        /// Sets <see cref="Delimiter"/>
        /// </summary>
        /// <param name="value">New value</param>
        private void SetDelimiter(string value)
        {
            this.Delimiter = value;
        }

        /// <summary>
        /// first line is the column names if true, if false, columns are filled
        /// up with dummy names.
        /// </summary>
        public bool FirstLineIsIndex { get; private set; }

        /// <summary>
        /// Sets <see cref="FirstLineIsIndex"/>
        /// </summary>
        /// <param name="value">New value</param>
        private void SetFirstLineIsIndex(bool value)
        {
            this.FirstLineIsIndex = value;
        }

        private string[] DelimiterArray { get; set; }

        /// <summary>
        /// Sets <see cref="DelimiterArray"/>
        /// </summary>
        /// <param name="value">New value</param>
        private void SetDelimiterArray(string[] value)
        {
            this.DelimiterArray = value;
        }

        /// <summary>
        /// Reads the data and returns a new <see cref="DataTable"/>.
        /// </summary>
        /// <returns>New <see cref="DataTable"/> with parsed data</returns>
        public DataTable Data()
        {
            if (!File.Exists(this.FileName))
            {
                throw new FileNotFoundException("Unable to find file.");
            }

            var result = new DataTable();
            var lines = this.ReadLines();

            // lines[0] is the first non-blank line. If every line is blank, the list is empty and
            // this index throws.
            foreach (var name in this.FirstLineIsIndex ? this.SplitIndex(lines[0]) : this.FillUpIndex(lines[0]))
            {
                result.Columns.Add(name, typeof(string));
            }

            if (this.FirstLineIsIndex)
            {
                for (int i = 1; i < lines.Count; i++)
                {
                    var data = lines[i].Split(this.DelimiterArray, StringSplitOptions.None);
                    // Fields beyond the header count are dropped. A shorter line leaves the
                    // remaining columns at DBNull.
                    result.Rows.Add(data.Take(result.Columns.Count).ToArray());
                }
            }
            else
            {
                foreach (var line in lines)
                {
                    var data = line.Split(this.DelimiterArray, StringSplitOptions.None);
                    // Without a header, the column count comes from the first line only. A later
                    // line with more fields makes Rows.Add throw.
                    result.Rows.Add(data);
                }
            }

            return result;
        }

        private string[] FillUpIndex(string firstLine)
        {
            // Empty fields are kept here, so "a;;b" with ";" gives three columns, Field1 to
            // Field3.
            string[] columns = firstLine.Split(this.DelimiterArray, StringSplitOptions.None);

            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = $"Field{i + 1}";
            }

            return columns;
        }

        private string[] SplitIndex(string firstLine)
        {
            // Empty entries are dropped, so "a;;b" gives two names. Duplicate names are not
            // checked here, and Columns.Add throws for them.
            string[] columns = firstLine.Split(this.DelimiterArray, StringSplitOptions.RemoveEmptyEntries);

            // Rejects names that consist only of whitespace, e.g. " ".
            if (!columns.All(a => !String.IsNullOrWhiteSpace(a)))
            {
                throw new InvalidOperationException("Corrupt index");
            }

            return columns;
        }

        /// <summary>
        /// Reads all non-empty lines. When index defined = 2 or more lines.
        /// </summary>
        /// <returns></returns>
        private List<string> ReadLines()
        {
            var list = new List<string>();
            var lines = File.ReadAllLines(this.FileName, System.Text.Encoding.UTF8);

            int rowIndex = 0;

            foreach (var line in lines)
            {
                if (String.IsNullOrWhiteSpace(line))
                {
                    continue;
                }

                // A line made only of delimiters, e.g. ";;;" with ";", splits to nothing and is
                // skipped. It still advances rowIndex.
                var row = line.Split(this.DelimiterArray, StringSplitOptions.RemoveEmptyEntries);

                if (row.Length == 0)
                {
                    rowIndex++;
                    continue;
                }

                // rowIndex 0 is the first row
                if (rowIndex == 0 || !row.All(a => String.IsNullOrWhiteSpace(a)))
                {
                    list.Add(line);
                }

                rowIndex++;
            }

            // Only a file with no lines at all throws here. A file of blank lines returns an empty
            // list.
            if (lines.Length == 0)
            {
                throw new InvalidOperationException("File empty");
            }

            return list;
        }
    }
}
