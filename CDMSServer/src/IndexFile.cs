/*
 * Writes to the on-disk Lucene index: it adds, replaces or deletes documents built by TorrivelFile,
 * each found by its exact key term. Every call opens its own directory and IndexWriter on
 * IndexDirectory and closes them before returning, so no writer stays open between calls, and
 * calls run one at a time.
 * IndexDirectory must be set first, through the constructor or the property. Failures are logged
 * through CDMS.Write rather than returned to the caller.
 */
using System;
using System.IO;
using Lucene.Net.QueryParsers;
using Lucene.Net.Search;
using Lucene.Net.Documents;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Lucene.Net.Analysis.Cn;
using System.Data.SqlClient;
using Variant = System.Object;
using System.Windows.Forms;
using log4net;
using log4net.Config;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 文件索引类;
    /// </summary>
     [Serializable]
    public class IndexFile:MarshalByRefObject
    {
        private string dataRootDirectory;
        /// <summary>
        /// 数据文件夹
        /// </summary>
        public string DataRootDirectory
        {
            set { dataRootDirectory = value; }
            get { return dataRootDirectory; }
        }
        private string indexDirectory;
        /// <summary>
        /// 生成的索引文件的目录
        /// </summary>
        public string IndexDirectory
        {
            set { indexDirectory = value; }
            get { return indexDirectory; }
        }
        private Lucene.Net.Store.Directory dir;
        /// <summary>
        /// Opened from IndexDirectory on first access and then kept. AddUpdateFile uses it only to
        /// clear a leftover write lock, as an instance separate from the directory each writer
        /// opens.
        /// </summary>
        public Lucene.Net.Store.Directory Dir
        {
            get
            {
                if (dir == null)
                {
                  dir = FSDirectory.Open(new DirectoryInfo(IndexDirectory));
                }
                return dir;
            }
        }

        /// <summary>
        /// One writer at a time for all instances, so clearing a leftover write lock after a
        /// writer closes never removes the lock of another live writer.
        /// </summary>
        private static readonly object writeLock = new object();

        private Analyzer manalyzer;//分词器是线程安全的可以直接使用;
        public Analyzer analyzer
        {
            get
            {
                if (manalyzer == null)
                {
                    manalyzer=new ChineseAnalyzer();
                }
                return manalyzer;
            }

        }
        public IndexFile()
        {
        
        }
        public IndexFile(string dataRootDirectory,string indexDirectory)
        {

            this.dataRootDirectory = dataRootDirectory;
            this.indexDirectory = indexDirectory;
           
        }
        
        /// <summary>
        /// 添加文件进行索引;
        /// </summary>
        /// <param name="keyWord">需要索引文件的关键字</param>
        public void AddFile(string fileNameOrData,string keyWord)
        {
            this.AddUpdateFile(fileNameOrData, keyWord,false);
        }

        /// <summary>
        /// 跟新已有的文件索引;
        /// </summary>
        /// <param name="keyWord"></param>
        public void UpdateFile(string fileNameOrData, string keyWord)
        {
            this.AddUpdateFile(fileNameOrData, keyWord, true);
        }
        /// <summary>
        /// 添加更新相关的文件信息索引;
        /// </summary>
        /// <param name="fileNameOrData">文件名称</param>
        /// <param name="keyWord"></param>
        /// <param name="update"></param>
        private void AddUpdateFile(string fileNameOrData, string keyWord, bool update)
        {

            lock (writeLock)
            try{

            DateTime dtStartTime = DateTime.Now;

            // Create mode starts a new index and discards any existing one. It is turned off once
            // segments.gen shows that an index exists, so only the first write into an empty
            // folder creates the index.
            bool create = true;

            /*检查是否是索引了; */
            if (File.Exists(Path.Combine(indexDirectory, "segments.gen")))
            {
                create = false;
            }
            TorrivelFile file = new TorrivelFile(fileNameOrData, keyWord);

            Lucene.Net.Store.Directory tmpdir = global::Lucene.Net.Store.FSDirectory.Open(new DirectoryInfo(indexDirectory));//创建索引的文件夹地址;
          
                // LIMITED caps each field at the default of 10,000 terms, so text beyond that in a
                // long file is not searchable.
                IndexWriter writer = new IndexWriter(tmpdir, new IndexWriterConfig(Lucene.Net.Util.LuceneVersion.LUCENE_48, new Lucene.Net.Analysis.Miscellaneous.LimitTokenCountAnalyzer(analyzer, 10000)) { OpenMode = create ? OpenMode.CREATE : OpenMode.CREATE_OR_APPEND });//创建写库

                try
                {
                    if (update)//更新文件
                    {
                        // UpdateDocument deletes every document whose key field equals keyWord
                        // exactly and then adds the new one, so it also acts as an add when the
                        // key is absent.
                        writer.UpdateDocument(new global::Lucene.Net.Index.Term(Constants.KeyWord, keyWord), file.LuceneDocument);
                    }
                    else
                    {
                        writer.AddDocument(file.LuceneDocument);//添加文件索引;
                    }
                    // Merges the index into a single segment after every add or update.
                    writer.ForceMerge(1);//索引优化;
                }
                catch (Exception ex)
                {
                    CDMS.Write(ex.ToString());
                }
                finally
                {
                  
                    // These steps run even after a failed add, so whatever the writer holds is
                    // committed and the handles are released. The lock check then uses the
                    // separate Dir instance on the same folder.
                    writer.Commit();
                    writer.Dispose();
                    tmpdir.Dispose();
                    if (IndexWriter.IsLocked(Dir))
                    {
                        IndexWriter.Unlock(Dir);
                    }
                }
                        
            DateTime dtEndTime = DateTime.Now;

            // Elapsed time is logged in whole milliseconds, so 1234.7 ms is written as 1234.
            CDMS.Write("创建文件:" + fileNameOrData + "索引，总共花费:" + ((long)(dtEndTime - dtStartTime).TotalMilliseconds).ToString() + "毫秒");
            }
            catch(Exception ex)
            {
                CDMS.Write(ex.ToString());
            }
        } 

        /// <summary>
        /// 删除相关文件索引;
        /// </summary>
        /// <param name="keyword"></param>
        public void DeleteFile(string keyword)
        {
            lock (writeLock)
            try{
            Lucene.Net.Store.Directory tmpdir = global::Lucene.Net.Store.FSDirectory.Open(new DirectoryInfo(indexDirectory));//创建索引的文件夹地址;
                
                // Without a create flag, this constructor opens the existing index, first creating
                // an empty one if the folder has none.
                IndexWriter writer = new IndexWriter(tmpdir, new IndexWriterConfig(Lucene.Net.Util.LuceneVersion.LUCENE_48, analyzer));//创建写库

                try
                {
                    //试了好多方法,才发现需要加入该句;
                    if (global::Lucene.Net.Index.DirectoryReader.IndexExists(tmpdir))
                    {
                        if (global::Lucene.Net.Index.IndexWriter.IsLocked(tmpdir))
                        {
                            global::Lucene.Net.Index.IndexWriter.Unlock(tmpdir);
                        }
                    }
                    // Deletes every document whose stored key equals keyword exactly, and no match
                    // leaves the index unchanged. Close in the finally block makes the deletion
                    // permanent.
                    writer.DeleteDocuments(new global::Lucene.Net.Index.Term(Constants.KeyWord, keyword));//删除文档
                }
                catch (Exception ex)
                {
                    CDMS.Write(ex.ToString());
                }
                finally
                {
                    writer.Dispose();
                    tmpdir.Dispose();
                }
            }
            catch (Exception ex)
            {
                CDMS.Write(ex.ToString());
            }
        }
    }
}
