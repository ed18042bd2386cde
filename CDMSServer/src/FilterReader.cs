/*
 * Text of a file for the full-text index. Plain-text formats are read as text (encoding taken from
 * a byte order mark, else UTF-8); any other format gives empty text.
 */
using System;
using System.IO;

namespace MELNOVO.CDMS.Server
{
    public class FilterReader : StringReader
    {
        private static readonly string[] TextExtensions = { ".txt", ".xml", ".htm", ".html", ".csv", ".log", ".ini" };

        public FilterReader(string fileName) : base(ReadText(fileName))
        {
        }

        private static string ReadText(string fileName)
        {
            string ext = Path.GetExtension(fileName).ToLowerInvariant();
            if (Array.IndexOf(TextExtensions, ext) < 0)
            {
                return "";
            }
            return File.ReadAllText(fileName);
        }
    }
}
