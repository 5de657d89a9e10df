// Stand-in for LumenWorks.Framework.IO.Csv (not served here): a forward-only CSV reader with headers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace LumenWorks.Framework.IO.Csv
{
    /// <summary>
    /// Reads one record at a time. Fields are split on the delimiter; a field in double quotes may
    /// hold delimiters, line breaks and doubled quotes. Empty lines are skipped. Header names are
    /// matched without regard to case.
    /// </summary>
    public class CsvReader
    {
        private const char Quote = '"';

        private readonly TextReader reader;
        private readonly char delimiter;
        private readonly bool hasHeaders;
        private string[] headers;
        private readonly Dictionary<string, int> headerIndexes = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        private string[] record;

        public CsvReader(TextReader reader, bool hasHeaders, char delimiter = ',')
        {
            this.reader = reader ?? throw new ArgumentNullException(nameof(reader));
            this.hasHeaders = hasHeaders;
            this.delimiter = delimiter;
        }

        /// <summary>
        /// Empty when the reader has no headers.
        /// </summary>
        public string[] GetFieldHeaders()
        {
            EnsureHeaders();
            return (string[])headers.Clone();
        }

        public bool ReadNextRecord()
        {
            EnsureHeaders();
            record = ReadRecord();
            return record != null;
        }

        /// <summary>
        /// -1 when no header has that name.
        /// </summary>
        public int GetFieldIndex(string header)
        {
            EnsureHeaders();
            return header != null && headerIndexes.TryGetValue(header, out int index) ? index : -1;
        }

        /// <summary>
        /// The current record's value under that header; null when the record is shorter.
        /// </summary>
        public string this[string field]
        {
            get
            {
                int index = GetFieldIndex(field);
                if (index < 0)
                {
                    throw new ArgumentException($"'{field}' field header not found.", nameof(field));
                }
                if (record == null)
                {
                    throw new InvalidOperationException("No current record: call ReadNextRecord first.");
                }
                // A field missing from a short record gives null in this stub, whereas LumenWorks
                // by default raises a missing-field parse error.
                return index < record.Length ? record[index] : null;
            }
        }

        private void EnsureHeaders()
        {
            if (headers != null)
            {
                return;
            }
            headers = hasHeaders ? ReadRecord() ?? new string[0] : new string[0];
            for (int i = 0; i < headers.Length; i++)
            {
                if (!headerIndexes.ContainsKey(headers[i]))
                {
                    headerIndexes.Add(headers[i], i);
                }
            }
        }

        /// <summary>
        /// Null at the end of the text.
        /// </summary>
        private string[] ReadRecord()
        {
            var fields = new List<string>();
            var field = new StringBuilder();
            bool inQuotes = false;
            bool anyChar = false;

            while (true)
            {
                int read = reader.Read();
                if (read == -1)
                {
                    if (!anyChar)
                    {
                        return null;
                    }
                    fields.Add(field.ToString());
                    return fields.ToArray();
                }

                char c = (char)read;
                if (inQuotes)
                {
                    if (c == Quote)
                    {
                        if (reader.Peek() == Quote)
                        {
                            reader.Read();
                            field.Append(Quote);
                        }
                        else
                        {
                            inQuotes = false;
                        }
                    }
                    else
                    {
                        field.Append(c);
                    }
                    continue;
                }

                if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && reader.Peek() == '\n')
                    {
                        reader.Read();
                    }
                    if (!anyChar)
                    {
                        // Empty line.
                        continue;
                    }
                    fields.Add(field.ToString());
                    return fields.ToArray();
                }

                anyChar = true;
                if (c == delimiter)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else if (c == Quote && field.Length == 0)
                {
                    inQuotes = true;
                }
                else
                {
                    // Unquoted fields keep their surrounding spaces and a line starting with '#'
                    // is read as a record here, whereas LumenWorks by default trims unquoted
                    // values and skips such comment lines.
                    field.Append(c);
                }
            }
        }
    }
}
