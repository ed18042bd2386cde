/*
 * Runs a full-text query over the Content field of the index that IndexFile writes, and returns
 * every matching document's stored text and key. SearchWord and IndexDirectory must be set before
 * Search is called. Each call opens its own read-only reader, searcher and ChineseAnalyzer, so
 * calls share no open index state.
 */
using System.Linq;
using System;
using Lucene.Net.Analysis.Cn;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Index;
using Lucene.Net.Documents;
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Util;
using System.IO;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 搜索文件
    /// </summary>
     [Serializable]
    public class SearchFile:MarshalByRefObject
    {
        /// <summary>
        /// 索引文件的目录
        /// </summary>
        private string indexDirectory;
        /// <summary>
        /// 索引文件的目录
        /// </summary>
        public string IndexDirectory
        {
            set { indexDirectory = value; }
            get { return indexDirectory; }
        }
        private Analyzer manalyzer;
        public Analyzer analyzer
        {
            get
            {
                if (manalyzer == null)
                {
                    manalyzer = new ChineseAnalyzer();
                }
                return manalyzer;
            }
        }

        private IndexSearcher mindexSearcher;
        public IndexSearcher indexSearcher
        {
            get { return mindexSearcher; }
            set { mindexSearcher = value; }
        }
        /// <summary>
        /// 搜索词
        /// </summary>
        private string searchWord;
        /// <summary>
        /// 搜索词
        /// </summary>
        public string SearchWord
        {
            set { searchWord = value; }
            get { return searchWord; }
        }
        public SearchFile()
        {
        }
        public SearchFile(string indexDirectory)
        {

            this.indexDirectory = indexDirectory;
        }

        /// <summary>
        /// 根据搜索关键字搜索文章;
        /// </summary>
        /// <returns>出现搜索词的所有文章</returns>
        public SearchResultInfo[] Search()
        {
            try
            {
                Lucene.Net.Store.Directory directory = FSDirectory.Open(new DirectoryInfo(indexDirectory));

                // The read-only reader sees the index as committed at this moment, so later writes
                // need a new Search call.
                IndexReader indexreader = DirectoryReader.Open(directory);//创建一个动态的indexReader
                IndexSearcher indexsearcher = new IndexSearcher(indexreader);

                Analyzer anlyzer = new ChineseAnalyzer();
                Query query = null;

                if (searchWord.Contains(" "))//多词查找
                {
                    QueryParser qp = new QueryParser(LuceneVersion.LUCENE_48, Constants.Content, anlyzer);
                    // Only plain spaces split words, and empty pieces are dropped. "pump  valve"
                    // gives two words, while " pump " gives one and falls through to the
                    // single-word branch.
                    string[] wordsList = searchWord.Split(new char[1] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    if (wordsList != null && wordsList.Length > 1)
                    {
                        query = new BooleanQuery();
                        foreach (string iWord in wordsList)
                        {
                            // Each word is parsed on its own and every clause is MUST, so "pump
                            // valve" matches only documents containing both words.
                            (query as BooleanQuery).Add(qp.Parse(iWord), Lucene.Net.Search.Occur.MUST);
                        }
                    }
                }
                if (query == null)//单次查找;
                {
                    QueryParser qp = new QueryParser(LuceneVersion.LUCENE_48, Constants.Content, anlyzer);
                    // A null SearchWord throws at Contains above, and text the parser rejects
                    // throws here. Either way the error is logged and Search returns null instead
                    // of an array.
                    query = qp.Parse(searchWord.Trim());
                }
                // Asking for MaxDoc hits leaves room for every document, so TopDocs holds all
                // matches in descending score order. The false argument tells the collector that
                // documents may not arrive in order.
                TopScoreDocCollector scoreDocs = TopScoreDocCollector.Create(indexreader.MaxDoc, false);//搜索所有索引文档;
                indexsearcher.Search(query, scoreDocs);
                ScoreDoc[] docs = scoreDocs.GetTopDocs().ScoreDocs;

                // The total hit count never exceeds MaxDoc, so docs[i] stays in range in the loop
                // below.
                SearchResultInfo[] list = new SearchResultInfo[scoreDocs.TotalHits];

                for (int i = 0; i < scoreDocs.TotalHits; i++)
                {
                    // Both fields come back because TorrivelFile stores them, and a field a
                    // document lacks yields null.
                    Document doc = indexsearcher.Doc(docs[i].Doc);
                    string value = doc.Get(Constants.Content);
                    string keyWord = doc.Get(Constants.KeyWord);
                    SearchResultInfo info = new SearchResultInfo();
                    info.Content = value;
                    info.KeyWord = keyWord;
                    list[i] = info;
                }
                indexreader.Dispose();

                return list;
            }
            catch (Exception ex)
            {
                CDMS.Write(ex.ToString());
                return null;
            }
            finally
            {
                Close();
            }
        }
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Close()
        {
        }

    }
}
