/*
 * Field names of the full-text index written by IndexFile/TorrivelFile and read by SearchFile.
 */
namespace MELNOVO.CDMS.Server
{
    public static class Constants
    {
        /// <summary>
        /// Stored, unanalyzed document key (Doc.KeyWord); update and delete find entries by it.
        /// </summary>
        public const string KeyWord = "KeyWord";
        /// <summary>
        /// Stored, analyzed text of the file.
        /// </summary>
        public const string Content = "Content";
    }
}
