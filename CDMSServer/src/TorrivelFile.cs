/*
 * Turns a key and either a file path or raw text into a Lucene document for the index code. An
 * existing file is read as text, and any other string is indexed as the text itself.
 */
using System;
using System.IO;
using Lucene.Net.Documents;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 需要索引的文件;
    /// </summary>
    class TorrivelFile
    {

        string keyword = "";//关键字
        string fileName = "";//文件名称
        /// <summary>
        /// 构造函数;
        /// </summary>
        /// <param name="FileName">文件名称</param>
        /// <param name="Keyword">关键字</param>
        public TorrivelFile(string FileName,string Keyword)
        {
            this.fileName=FileName;
            this.keyword=Keyword;
        }
        /// <summary>
        /// 将Torrivel文件转换为Document文件;
        /// </summary>
        public Document LuceneDocument
        {
            get
            {
                Document document = new Document();
                try
                {
                    
                    string data = null;
                    if (File.Exists(fileName))
                    {
                        // The path is made absolute before FilterReader reads the whole file as
                        // text, and the using block disposes the reader even when reading fails.
                        using (TextReader textreader = new FilterReader(new FileInfo(fileName).FullName))//针对office2007,使用的iFilter接口;
                        {
                            data = textreader.ReadToEnd();
                        }
                    }
                    else
                    {
                        // When no file exists at that path, the string itself becomes the content,
                        // so callers can pass text directly.
                        data = fileName;
                    }
                   
                    // The key is stored unanalyzed, so it stays one exact term, which the update
                    // and delete terms in IndexFile depend on.
                    document.Add(new Field(Constants.KeyWord, keyword, Field.Store.YES, Field.Index.NOT_ANALYZED));//存储关键字;
                      document.Add(new Field(Constants.Content, data, Field.Store.YES,Field.Index.ANALYZED));
                }
                catch (Exception ex)
                {
                    CDMS.Write(ex.ToString());
                }
                return document;
            }
        }
    }
}
