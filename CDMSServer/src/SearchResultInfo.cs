/*
 * Carries one search hit, the stored content text and its key, back to the caller. Being
 * serializable and not a MarshalByRefObject, it crosses a remoting boundary as a copy.
 */
using System;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 搜索结果;
    /// </summary>
     [Serializable]
    public class SearchResultInfo
    {
        private string content;
        /// <summary>
        /// 查询到的结果文本信息
        /// </summary>
        public string Content
        {
            set { content = value; }
            get { return content; }
        }
        private string keyword;
        /// <summary>
        /// 搜索关键字
        /// </summary>
        public string KeyWord
        {
            set { keyword = value; }
            get { return keyword; }
        }
        public SearchResultInfo()
        {
            keyword = "";
            content = "";
        }

    }
}
