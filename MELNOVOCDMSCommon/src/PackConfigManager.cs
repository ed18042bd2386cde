/*
 * Groups file paths into pack entries, each holding one main file, an optional PacketDocType and a
 * list of attached files. The grouping uses name patterns from a PackConfig, where "[filename]"
 * stands for a file name without its extension and a trailing ".*" for any extension. The
 * constructor copies the config's tables into private Hashtables, and every matching method reads
 * those copies through PackTypeTable. ParseFileList and PackFilesByName each run a full pass: pick
 * main files by type pattern, gather attachments from the given list or from the main file's
 * folder through FindAttachFiles, strike claimed files from a pending list, and turn what is left
 * into untyped entries. Both end with the same merge of untyped, attachment-less entries that
 * share a path without extension, which runs only when one type maps "[filename].*" to the single
 * attachment "[filename].*".
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MELNOVO.CDMS.Server;
using System.Linq;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// 打包配置管理
    /// </summary>
    public class PackConfigManager
    {
        /// <summary>
        /// String-to-string pairs copied from the config's DefaultTypeTable; null when the config
        /// was null or no pair had a non-empty key and value.
        /// </summary>
        public Hashtable DefaultTypeTable
        {
            get
            {
                return hDefaulType;
            }
        }
        /// <summary>
        /// Type key to PacketDocType copies built by the constructor; null when no entry qualified.
        /// Every matching method below reads this table, never the config's own, and each checks it
        /// for null or emptiness before use except the final merge step of PackFilesByName.
        /// </summary>
        public Hashtable PackTypeTable
        {
            get
            {
                return hPackType;
            }
        }
        /// <summary>
        /// Read in the shown code only as a null check, in ParseFileList and both FindAttachFiles
        /// overloads, which return early when it is null.
        /// </summary>
        private MELNOVO.CDMS.Server.PackConfig pachConfig = null;
        private Hashtable hDefaulType = null;
        private Hashtable hPackType = null;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="config">来源配置</param>
        public PackConfigManager(MELNOVO.CDMS.Server.PackConfig config)
        {
            // Stored even when null, so the methods that test it fall back to returning null or a
            // bare entry.
            pachConfig = config;

            if (config != null)
            {
                // Enumerating a Hashtable yields DictionaryEntry items, hence the cast below;
                // enumeration order is not defined, so "first" below means first as enumerated.
                if (config.DefaultTypeTable != null && config.DefaultTypeTable.Count > 0)
                {
                    foreach (object obj in config.DefaultTypeTable)
                    {
                        DictionaryEntry de = (DictionaryEntry)obj;

                        // Pairs whose key or value prints as an empty string are skipped, so they
                        // never reach hDefaulType.
                        if (String.IsNullOrEmpty(de.Key.ToString()) || String.IsNullOrEmpty(de.Value.ToString())) continue;

                        // Created lazily, so the table stays null rather than empty when nothing
                        // qualifies; callers test for null.
                        if (hDefaulType == null) hDefaulType = new Hashtable();

                        string key = de.Key.ToString();
                        string value = de.Value.ToString();

                        // Two different keys can print as the same string (for example the int 1
                        // and the string "1"); the first one enumerated is kept and later ones are
                        // dropped.
                        if (!hDefaulType.Contains(key)) hDefaulType.Add(key, value);
                    }
                }

                if (config.PackTypeTable != null && config.PackTypeTable.Count > 0)
                {
                    foreach (object obj in config.PackTypeTable)
                    {
                        DictionaryEntry de = (DictionaryEntry)obj;

                        // Entries whose value is not a PacketDocType are dropped, so every value
                        // in hPackType can be cast to PacketDocType.
                        if (String.IsNullOrEmpty(de.Key.ToString()) || de.Value == null || !(de.Value is PacketDocType)) continue;

                        PacketDocType value = (PacketDocType)de.Value;

                        if (hPackType == null) hPackType = new Hashtable();

                        string key = de.Key.ToString();

                        // A fresh PacketDocType with a freshly built attachment list, so later
                        // changes to the config's list do not reach this table.
                        PacketDocType newType = new PacketDocType();

                        newType.Type = value.Type;
                        newType.MainFile = value.MainFile;
                        newType.ViewFile = value.ViewFile;
                        newType.ExportFile = value.ExportFile;
                        newType.ContextID = value.ContextID;
                        newType.IsDoc = value.IsDoc;

                        // Attachment patterns are filtered: empty strings removed, exact
                        // duplicates collapsed, first-seen order kept. Example: ["[filename].pdf",
                        // "", "[filename].pdf"] becomes ["[filename].pdf"].
                        if (value.AttachFileList != null && value.AttachFileList.Count > 0)
                        {
                            List<string> newList = new List<string>();

                            foreach (string atfile in value.AttachFileList)
                            {
                                if (String.IsNullOrEmpty(atfile)) continue;

                                string sAtFile = atfile;

                                if (!newList.Contains(sAtFile))
                                {
                                    newList.Add(sAtFile);
                                }
                            }

                            // When no pattern survives, AttachFileList is left unassigned on the
                            // copy instead of being set to an empty list.
                            if (newList.Count > 0)
                                newType.AttachFileList = newList;
                        }

                        // Keys compare as strings; if two config keys print alike, the first
                        // enumerated wins.
                        if (!hPackType.Contains(key)) hPackType.Add(key, newType);

                    }
                }
            }
        }

        /// <summary>
        /// 打包主函数
        /// </summary>
        /// <param name="filePathList">待打包文件列表</param>
        /// <returns></returns>
        public List<MELNOVO.CDMS.Server.PackDocEntry> ParseFileList(List<string> filePathList)
        {
            try
            {
                // No config means no grouping at all: the caller gets null, not an untyped list.
                if (pachConfig == null) return null;

                // Null input, an empty list or a missing or empty type table also give null.
                if(filePathList ==null || filePathList.Count<=0 ||PackTypeTable == null || PackTypeTable.Count <=0 ) 
                    return null;

                List<string> srcFileList = new List<string>();
                List<string> tgtFileList = new List<string>();
                List<PackDocEntry> resEntryList = new List<PackDocEntry>();

                // Keeps only non-empty paths that exist on disk. Duplicates are removed by exact,
                // case-sensitive string comparison, and input order is kept.
                foreach (string strPath in filePathList)
                {
                    if (String.IsNullOrEmpty(strPath) || !System.IO.File.Exists(strPath)) continue;
                    if (!srcFileList.Contains(strPath)) srcFileList.Add(strPath);
                }

                // Every path was empty, missing or a duplicate, so there is nothing to group.
                if (srcFileList.Count <= 0) return null;

                //先找主文件
                foreach (System.Collections.DictionaryEntry hTemp in PackTypeTable)
                {
                    // Non-PacketDocType values can only appear if the table was filled elsewhere;
                    // they are ignored.
                    if (!(hTemp.Value is PacketDocType)) continue;

                    PacketDocType filetype = (PacketDocType)hTemp.Value;



                    // Only types whose MainFile begins with "[filename]" take part in this first
                    // pass; "*"-style patterns do not.
                    if(String.IsNullOrEmpty(filetype.MainFile) || !filetype.MainFile.ToLower().StartsWith("[filename]")) continue;

                    foreach (string sPath in srcFileList)
                    {
                        System.IO.FileInfo sInfo = new System.IO.FileInfo(sPath);

                        // Matching is by extension alone: "[filename]" plus the file's extension
                        // is compared, trimmed and lower-cased, with the pattern. Example:
                        // "D:\p\plan.DWG" gives "[filename].dwg", which matches a MainFile of
                        // "[FileName].dwg". A pattern such as "[filename]_x.dwg" cannot match
                        // here. A file can gain one entry per type that shares the same MainFile;
                        // those duplicates are resolved further down.
                        if (!String.IsNullOrEmpty(sInfo.Extension) && ("[filename]" + sInfo.Extension).Trim().ToLower() == filetype.MainFile.Trim().ToLower())
                        {
                            
                                PackDocEntry newEntry = new PackDocEntry();
                                newEntry.mainFile = sPath;
                                newEntry.type = filetype;
                                resEntryList.Add(newEntry);
                            
                        }
                    }
                }

                // Captured now because the else branch below fills resEntryList with untyped
                // entries. When no main file was found, this flag skips all attachment work and
                // goes straight to the final merge.
                bool bMainFound = resEntryList.Count > 0;

                if (resEntryList.Count > 0)
                {
                    //移除已有的主文件
                    foreach (PackDocEntry entry in resEntryList)
                    {
                        // Main files leave the pending list so they cannot also be picked up as
                        // attachments or leftovers.
                        if (srcFileList.Contains(entry.mainFile))
                        {
                            srcFileList.Remove(entry.mainFile);
                        }
                    }

                }
                else
                {
                    // With no typed main file at all, each pending file becomes its own untyped
                    // entry, and srcFileList is left as it was.
                    foreach(string strPath in srcFileList)
                    {
                        PackDocEntry newEntry = new PackDocEntry();

                        newEntry.type = null;
                        newEntry.mainFile = strPath;
                        resEntryList.Add(newEntry);
                    }
                }

                if (bMainFound)
                {
                    foreach (PackDocEntry entry in resEntryList)
                    {
                        //找附件
                        //不用之前的判断目录了，还是重新找
                        PackDocEntry kTemp = FindAttachFiles(entry.mainFile, entry.type);
                        if (kTemp!=null && kTemp.attachFiles != null && kTemp.attachFiles.Count > 0)
                        {
                            foreach (string temp in kTemp.attachFiles)
                            {
                                // Merges the scan results into the entry without adding a path
                                // twice.
                                if (!entry.attachFiles.Contains(temp)) entry.attachFiles.Add(temp);
                            }
                        }

                    }

                    //从列表中移除这些附件
                    foreach (PackDocEntry entry in resEntryList)
                    {
                        //移除附件
                        if (entry.attachFiles != null && entry.attachFiles.Count > 0)
                        {
                            // Strikes each attachment from the pending list so it is not reused as
                            // a leftover main file.
                            foreach (string strAtFile in entry.attachFiles)
                            {
                                if (String.IsNullOrEmpty(strAtFile)) continue;

                                if (srcFileList.Count > 0)
                                {
                                    int total = srcFileList.Count;
                                    for (int i = 0;i<total;i++)
                                    {
                                        // Comparison ignores case and treats '/' and '\' alike.
                                        // Only the first match is removed, and the break also
                                        // stops indexing once the list has shrunk.
                                        if (srcFileList[i].ToLower().Replace("/", "\\").Trim() == strAtFile.ToLower().Replace("/", "\\").Trim())
                                        {
                                            srcFileList.Remove(srcFileList[i]);
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    //从resEntryList中移除重复的
                    if (resEntryList.Count > 0)
                    {
                        // Collapses entries that share a main file (compared trimmed and
                        // lower-cased). These arise when several types matched the same file
                        // above.
                        List<PackDocEntry> resList = new List<PackDocEntry>();

                        foreach (PackDocEntry Temp in resEntryList)
                        {
                            if (resList.Count <= 0)
                            {
                                resList.Add(Temp);
                                continue;
                            }

                            PackDocEntry Temp2 = null;

                            foreach (PackDocEntry DocS in resList)
                            {
                                // Looks for an already kept entry with the same main file.
                                if (DocS.mainFile.ToLower().Trim() == Temp.mainFile.ToLower().Trim())
                                {
                                    Temp2 = DocS;
                                    break;
                                }
                            }


                            if (Temp2 == null)
                            {
                                resList.Add(Temp);
                                continue;
                            }
                            else
                            {
                                // Of two entries for one main file, the one with more attachments
                                // is kept and moved to the end; on a tie, or when the newcomer's
                                // list is null, the earlier one stays. Example: "a.dwg" typed X
                                // with 1 attachment, then typed Y with 3, keeps Y.
                                if (Temp.attachFiles != null)
                                {
                                    if (Temp2.attachFiles != null)
                                    {
                                        if (Temp.attachFiles.Count > Temp2.attachFiles.Count)
                                        {
                                            resList.Remove(Temp2);
                                            resList.Add(Temp);
                                            continue;
                                        }

                                    }
                                    else
                                    {
                                        if (Temp.attachFiles.Count > 0)
                                        {
                                            resList.Remove(Temp2);
                                            resList.Add(Temp);
                                            continue;
                                        }
                                    }
                                }
                                else continue;
                            }
                        }

                        // From here on, resEntryList has at most one entry per main file.
                        resEntryList = resList;



                    }

                    if (srcFileList.Count > 0)
                    {
                        //比如[FileName].doc与[FileName]Refer.doc都在成品类型里
                        //此时没有命名规则[FileName].*
                        //这时候srcFileList里还有[FileName]Refer.doc，它应该被放入[FileName].doc的附件中
                        //试图找剩余文件
                        foreach (string str in srcFileList)
                        {
                            // Only paths with a dot after their first character can carry the
                            // extension needed for a ".*" pattern.
                            if (str.LastIndexOf('.') > 0)
                            {
                                foreach (PackDocEntry entry in resEntryList)
                                {
                                    // Every entry here came from the typed first pass, so
                                    // entry.type is set; types without attachment patterns cannot
                                    // claim leftovers.
                                    if (entry.type.AttachFileList == null || entry.type.AttachFileList.Count <= 0) continue;

                                    bool bFlag = false;

                                    foreach (string atc in entry.type.AttachFileList)
                                    {
                                        if (!atc.ToLower().StartsWith("[filename]") || !atc.ToLower().EndsWith(".*")) continue;

                                        // Builds a full expected path. "[filename]" becomes the
                                        // main file's path without its extension, and ".*" becomes
                                        // the leftover's own extension. Example: main
                                        // "D:\p\a.doc", pattern "[filename]Refer.*", leftover
                                        // "D:\p\aRefer.doc" gives "D:\p\arefer.doc", which equals
                                        // the leftover ignoring case. Because the directory is
                                        // included, only files in the main file's folder can
                                        // match.
                                        string atcP = atc.ToLower().Replace("[filename]", entry.mainFile.Substring(0, entry.mainFile.LastIndexOf('.') > 0 ? entry.mainFile.LastIndexOf('.') : entry.mainFile.Length)).Replace(".*", str.Substring(str.LastIndexOf('.')));
                                        if (atcP.ToLower() == str.ToLower())
                                        {
                                            // bFlag is set only when the file is newly added; if
                                            // the entry already had it, the next pattern and then
                                            // the next entry are tried.
                                            if (!entry.attachFiles.Contains(str))
                                            {
                                                entry.attachFiles.Add(str);
                                                bFlag = true;
                                                break;
                                            }
                                        }
                                    }

                                    // A leftover goes to the first entry, in list order, that
                                    // accepts it.
                                    if (bFlag) break;

                                }
                            }
                        }

                        // Removes the newly attached leftovers; this Contains is an exact,
                        // case-sensitive match, unlike the earlier removal loop.
                        if (resEntryList.Count > 0)
                        {
                            foreach (PackDocEntry entry in resEntryList)
                            {
                                if (entry.attachFiles != null && entry.attachFiles.Count > 0)
                                {
                                    foreach (string strAtt in entry.attachFiles)
                                    {
                                        if (srcFileList.Contains(strAtt))
                                            srcFileList.Remove(strAtt);
                                    }
                                }
                            }
                        }
                    }

                    //如果有不符合任何主文件类型的，还是要自动搜索，自动指定类型的
                    //但是这种情况只能考虑在没有开启自动打包目录的时候比较有用
                    //否则自动搜索到的附件不如添加模式下那么精细
                    if (srcFileList.Count > 0)
                    {
                        // Collects leftovers that match no type pattern; they become untyped
                        // entries appended after the typed ones.
                        List<PackDocEntry> tgtEntryList =new List<PackDocEntry>();
                        
                        // Default name ending for companion files, used when no "[filename].*"
                        // type provides one.
                        string fileSuffix = "_null.xml";

                        //先确定下面的逻辑使用的后缀名
                        PacketDocType defType = null;
                        foreach (System.Collections.DictionaryEntry hTemp in PackTypeTable)
                        {
                            if (hTemp.Value == null || !(hTemp.Value is PacketDocType)) continue;

                            PacketDocType ctype = (PacketDocType)hTemp.Value;

                            if (ctype == null || String.IsNullOrEmpty(ctype.MainFile)) continue;

                            // Picks the first enumerated type whose MainFile is exactly
                            // "[filename].*" after trimming and lower-casing.
                            if (ctype.MainFile.ToLower().Trim() == "[filename].*")
                            {
                                defType = ctype;
                                break;
                            }
                        }

                        if(defType != null)
                        {
                            // That type's first attachment pattern, stripped of "[filename]" and
                            // lower-cased, becomes the companion ending. Example:
                            // "[FileName]_info.xml" gives "_info.xml".
                            if (defType.AttachFileList != null && defType.AttachFileList.Count > 0 && !String.IsNullOrEmpty(defType.AttachFileList[0]))
                            {
                                fileSuffix = defType.AttachFileList[0].ToLower().Trim().Replace("[filename]", "");
                            }
                        }
                        
                        
                        foreach (string strmain in srcFileList)
                        {
                            System.IO.FileInfo fileInfo = new System.IO.FileInfo(strmain);
                            //在这个阶段，xml文件不算在附件里
                            //所以xml文件均视为主文件
                            if (!fileInfo.Name.ToLower().EndsWith(fileSuffix))
                            {
                                PackDocEntry newEntry = new PackDocEntry();

                                newEntry.type = null;
                                newEntry.mainFile = strmain;

                                tgtEntryList.Add(newEntry);
                            }
                        }

                        if (tgtEntryList.Count > 0)
                        {
                            foreach(PackDocEntry entry in tgtEntryList)
                            {
                                // The new main files leave the pending list, so only
                                // companion-ending files remain in it.
                                if(srcFileList.Contains(entry.mainFile))srcFileList.Remove(entry.mainFile);
                            }
                        }

                        if (srcFileList.Count > 0)
                        {
                            foreach (PackDocEntry entry in tgtEntryList)
                            {
                                // Skips entries whose file has disappeared since the start of the
                                // call.
                                if (String.IsNullOrEmpty(entry.mainFile) || !System.IO.File.Exists(entry.mainFile)) continue;

                                System.IO.FileInfo fileInfo = new System.IO.FileInfo(entry.mainFile);

                                // Expected companion name: the main file's extension replaced by
                                // the ending, or the ending appended if there is no extension.
                                // Example: "b.dwg" with "_null.xml" gives "b_null.xml".
                                string attName = String.IsNullOrEmpty(fileInfo.Extension) ? fileInfo.Name + fileSuffix : fileInfo.Name.Replace(fileInfo.Extension, fileSuffix);

                                foreach (string str in srcFileList)
                                {
                                    System.IO.FileInfo attInfo = new System.IO.FileInfo(str);

                                    // Only file names are compared, not folders, so a companion
                                    // from another folder with the same name is accepted.
                                    if (attInfo.Name.ToLower() == attName.ToLower())
                                    {
                                        if (!entry.attachFiles.Contains(str))
                                        {
                                            entry.attachFiles.Add(str);
                                            // At most one companion file per main entry is
                                            // attached.
                                            break;
                                        }
                                    }
                                }

                            }

                            if (tgtEntryList.Count > 0)
                            {
                                foreach (PackDocEntry entry in tgtEntryList)
                                {
                                    if (entry.attachFiles.Count > 0)
                                    {
                                        foreach (string strAtt in entry.attachFiles)
                                        {
                                            // Paired companions leave the pending list.
                                            if (srcFileList.Contains(strAtt)) srcFileList.Remove(strAtt);
                                        }
                                    }
                                }
                            }

                            if (srcFileList.Count > 0)
                            {
                                // Companion-ending files that paired with nothing become entries
                                // of their own, with no type assigned.
                                foreach (string str in srcFileList)
                                {
                                    PackDocEntry newEntry = new PackDocEntry();
                                    newEntry.mainFile = str;

                                    tgtEntryList.Add(newEntry);
                                }
                            }
                        }

                        if (tgtEntryList.Count > 0)
                        {
                            foreach (PackDocEntry entry in tgtEntryList)
                            {
                                // Appends the untyped entries after the typed ones.
                                if (!resEntryList.Contains(entry)) resEntryList.Add(entry);
                            }
                        }
                    }
                }

                //特殊的，匹配[filename].*的已经配置为没有规则，那么目录不匹配时应该移除
                List<PackDocEntry> noCheckList = new List<PackDocEntry>();
                // Set when the catch-all rule described below is configured.
                bool bNoCheck = false;

                foreach (System.Collections.DictionaryEntry hTemp in PackTypeTable)
                {
                    if (!(hTemp.Value is PacketDocType)) continue;

                    PacketDocType temp = (PacketDocType)hTemp.Value;

                    // Holds only for a type whose MainFile is exactly "[filename].*", ignoring
                    // case but not whitespace, and whose one attachment pattern is also
                    // "[filename].*".
                    if (!String.IsNullOrEmpty(temp.MainFile) && temp.MainFile.ToLower() == "[filename].*" && temp.AttachFileList != null && temp.AttachFileList.Count == 1 && temp.AttachFileList[0].ToLower() == "[filename].*")
                    {
                        bNoCheck = true;
                        break;
                    }
                }

                if (bNoCheck)
                {
                    foreach (PackDocEntry entry in resEntryList)
                    {
                        // Candidates are untyped entries with no attachments. This includes every
                        // entry from the no-main-file branch above.
                        if (entry.type == null && (entry.attachFiles == null || entry.attachFiles.Count <= 0))
                        {
                            noCheckList.Add(entry);
                        }
                    }

                    // Candidates are taken out and added back after merging, so they end up at the
                    // end of the list.
                    foreach (PackDocEntry entry in noCheckList)
                    {
                        if (resEntryList.Contains(entry)) resEntryList.Remove(entry);
                    }

                    // Pairwise merge by full path without extension, ignoring case. The later
                    // candidate becomes an attachment of the earlier one, and its mainFile is
                    // blanked so it is skipped and never re-added. Example: "D:\p\a.dwg",
                    // "D:\p\a.pdf", "D:\p\b.dwg" give an entry a.dwg with attachment a.pdf, plus
                    // b.dwg alone.
                    for (int i = 0; i < noCheckList.Count; i++)
                    {
                        PackDocEntry entry = noCheckList[i];
                        if (String.IsNullOrEmpty(entry.mainFile)) continue;

                        for (int j = i + 1; j < noCheckList.Count; j++)
                        {
                            PackDocEntry entry2 = noCheckList[j];
                            if (String.IsNullOrEmpty(entry2.mainFile)) continue;

                            if (entry2.mainFile.Substring(0, entry2.mainFile.LastIndexOf('.') > 0 ? entry2.mainFile.LastIndexOf('.') : entry2.mainFile.Length).ToLower() == entry.mainFile.Substring(0, entry.mainFile.LastIndexOf('.') > 0 ? entry.mainFile.LastIndexOf('.') : entry.mainFile.Length).ToLower())
                            {
                                entry.attachFiles.Add(entry2.mainFile);
                                entry2.mainFile = "";
                            }
                        }

                        // Only candidates whose mainFile was not blanked reach this line.
                        if (!resEntryList.Contains(entry)) resEntryList.Add(entry);
                    }
                }

                // An empty result is reported as null.
                if (resEntryList.Count > 0) return resEntryList;
            }
            catch (Exception ex)
            {
                // Errors reach the caller here, whereas FindAttachFiles and PackFilesByName
                // swallow them.
                throw ex;
            }



            return null;
        }

        /// <summary>
        /// （供打包界面）根据文件路径搜索附件
        /// </summary>
        /// <param name="mainFilePath">文件路径</param>
        /// <returns></returns>
        public PackDocEntry FindAttachFiles(string mainFilePath)
        {
            // Returns null for an empty or missing path and on any exception; otherwise always
            // returns an entry naming the main file.
            try
            {
                if (!String.IsNullOrEmpty(mainFilePath) && System.IO.File.Exists(mainFilePath))
                {
                    PackDocEntry newEntry = new PackDocEntry();

                    newEntry.mainFile = mainFilePath;

                    newEntry.type = null;

                    //第一种方式，搜索PackTypeTable
                    if (pachConfig == null) return newEntry;
                    if (PackTypeTable == null || PackTypeTable.Count <= 0) return newEntry;

                    System.IO.FileInfo mInfo = new System.IO.FileInfo(mainFilePath);
                    if (mInfo == null) return newEntry;

                    // First pass: the type whose MainFile is "[filename]" plus this file's
                    // extension, compared trimmed and lower-cased, the same rule as in
                    // ParseFileList.
                    foreach(System.Collections.DictionaryEntry hTemp in PackTypeTable)
                    {
                        // A file without an extension ends the loop at once, leaving the type to
                        // the fallback below.
                        if (mInfo == null || String.IsNullOrEmpty(mInfo.Extension))
                        { break; }

                        else
                        {
                            if (!(hTemp.Value is PacketDocType)) continue;

                            PacketDocType ptype =(PacketDocType) hTemp.Value;

                            if(String.IsNullOrEmpty(ptype.MainFile)|| !ptype.MainFile.ToLower().StartsWith("[filename]"))continue;
                            string mainFile = "[filename]" + mInfo.Extension;

                            if (mainFile.Trim().ToLower() == ptype.MainFile.ToLower().Trim())
                            {
                                newEntry.type = ptype;
                                break;
                            }
                        }
                    }

                    //第二种方式，按条目类型匹配附件
                    if (newEntry.type == null)
                    {
                        foreach (System.Collections.DictionaryEntry hTemp in PackTypeTable)
                        {
                            if (!(hTemp.Value is PacketDocType)) continue;

                            PacketDocType ptype = (PacketDocType)hTemp.Value;

                            if(String.IsNullOrEmpty(ptype.MainFile)|| !ptype.MainFile.ToLower().StartsWith("[filename].*"))continue;

                            newEntry.type = ptype;
                            break;

                        }
                    }

                    // With no type or no attachment patterns, there is nothing to search for.
                    if (newEntry.type == null || newEntry.type.AttachFileList == null || newEntry.type.AttachFileList.Count <=0) return newEntry;

                    //搜索逻辑
                    string[] files = System.IO.Directory.GetFiles(mInfo.DirectoryName);
                    if (files == null || files.Length <= 0) return newEntry;

                    foreach (string filePath in files)
                    {
                        //排除主文件
                        if (filePath.Trim().ToLower() == mainFilePath.ToLower().Trim()) continue;

                        // A file that would itself be a main file of some type is never taken as
                        // an attachment.
                        if (IsFileMatchTypeMainFile(filePath)) continue;
                        
                        System.IO.FileInfo fInfo = new System.IO.FileInfo(filePath);

                        if (fInfo == null) continue;

                        foreach (string suffix in newEntry.type.AttachFileList)
                        {
                            // Expected name is the main name without extension plus the pattern
                            // without "[filename]". Example: main "a.dwg", pattern
                            // "[filename]_r.pdf" gives "a_r.pdf". Unlike the two-argument
                            // overload, a trailing ".*" is compared literally here.
                            string fileName = (String.IsNullOrEmpty(mInfo.Extension) ? mInfo.Name : mInfo.Name.Replace(mInfo.Extension, "")) + suffix.Replace("[filename]", "");

                            if (fileName.ToLower().Trim() == fInfo.Name.ToLower().Trim())
                            {
                                // Every matching pattern can add the file, but each path is listed
                                // once.
                                if (!newEntry.attachFiles.Contains(filePath)) newEntry.attachFiles.Add(filePath);
                            }

                        }
                    }

                    return newEntry;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        /// <summary>
        /// （供打包界面）根据文件路径和类型搜索附件
        /// </summary>
        /// <param name="mainFilePath">文件路径</param>
        /// <param name="type">PackDocType类型</param>
        /// <returns></returns>
        public PackDocEntry FindAttachFiles(string mainFilePath,PacketDocType type)
        {
            // Same contract as the one-argument overload: null for a missing path or on any
            // exception, otherwise an entry for the main file.
            try
            {
                if (!String.IsNullOrEmpty(mainFilePath) && System.IO.File.Exists(mainFilePath))
                {
                    List<string> typeFileList = new List<string>();
                    if (PackTypeTable!=null && PackTypeTable.Count>0)
                    {
                        foreach(System.Collections.DictionaryEntry hTemp in PackTypeTable)
                        {
                            if (hTemp.Value != null && hTemp.Value is PacketDocType)
                            {
                                typeFileList.Add((hTemp.Value as PacketDocType).MainFile);
                            }
                        }

                    }

                    PackDocEntry newEntry = new PackDocEntry();

                    newEntry.mainFile = mainFilePath;

                    // A supplied type is used as is; the type search below runs only when type is
                    // null.
                    newEntry.type = type;


                    //第一种方式，搜索PackTypeTable
                    if (pachConfig == null) return newEntry;
                    if (PackTypeTable== null || PackTypeTable.Count <= 0) return newEntry;

                    System.IO.FileInfo mInfo = new System.IO.FileInfo(mainFilePath);
                    if (mInfo == null) return newEntry;

                    // Same two-step type search as the one-argument overload: extension match
                    // first, then the first "[filename].*" type.
                    if (type == null)
                    {
                        foreach(System.Collections.DictionaryEntry hTemp in PackTypeTable)
                        {
                            if (mInfo == null || String.IsNullOrEmpty(mInfo.Extension))
                            { break; }

                            if (!(hTemp.Value is PacketDocType))
                            {
                                continue;
                            }

                            PacketDocType ptype =(PacketDocType) hTemp.Value;

                            if(String.IsNullOrEmpty(ptype.MainFile)|| !ptype.MainFile.ToLower().StartsWith("[filename]"))continue;
                            string mainFile = "[filename]" + mInfo.Extension;

                            if (mainFile.Trim().ToLower() == ptype.MainFile.ToLower().Trim())
                            {
                                newEntry.type = ptype;
                                break;
                            }
                        }

                        //第二种方式，按条目类型匹配附件
                        if (newEntry.type == null)
                        {
                            foreach (System.Collections.DictionaryEntry hTemp in PackTypeTable)
                            {
                                if (!(hTemp.Value is PacketDocType))
                                {
                                    continue;
                                }

                                PacketDocType ptype = (PacketDocType)hTemp.Value;

                                if(String.IsNullOrEmpty(ptype.MainFile)|| !ptype.MainFile.ToLower().StartsWith("[filename].*"))continue;

                                newEntry.type = ptype;
                                break;

                            }
                        }
                    }

                    // Nothing to match without attachment patterns.
                    if (newEntry.type == null || newEntry.type.AttachFileList == null || newEntry.type.AttachFileList.Count <= 0) return newEntry;

                    //搜索逻辑
                    string[] files = System.IO.Directory.GetFiles(mInfo.DirectoryName);
                    if (files == null || files.Length <= 0) return newEntry;

                    List<string> fileList = files.ToList();

                    if (fileList == null || fileList.Count <= 0) return newEntry;

                    //把.bak、.cdms等后缀的文件加入黑名单
                    //因为需要移除，所以遍历这个表，而不是在Directory.GetFiles时单独搜索
                    List<string> bakFileList = new List<string>();

                    // Ending checks are case-insensitive, so "X.BAK" is excluded too.
                    foreach (string filePath in files)
                    {
                        if (filePath.ToLower().EndsWith(".bak") || filePath.ToLower().EndsWith(".log") || filePath.ToLower().EndsWith(".rar") || filePath.ToLower().EndsWith(".zip") || filePath.ToLower().EndsWith(".tmp") || filePath.ToLower().EndsWith(".at")
                            || filePath.ToLower().EndsWith(".cdms"))
                        {
                            if (!bakFileList.Contains(filePath))
                                bakFileList.Add(filePath);
                        }
                    }

                    if (bakFileList.Count > 0)
                    {
                        foreach (string str in bakFileList)
                        {
                            if (fileList.Contains(str))
                                fileList.Remove(str);
                        }
                    }

                    // File name taken after the last backslash and lower-cased; prefix is that
                    // name without its extension. Example: "D:\p\Plan.dwg" gives "plan.dwg" and
                    // "plan".
                    string mainName = mainFilePath.LastIndexOf('\\') > 0 ? mainFilePath.Substring(mainFilePath.LastIndexOf('\\') + 1).ToLower() : mainFilePath.ToLower();
                    string prefix = mainName.Substring(0, mainName.LastIndexOf('.') > 0 ? mainName.LastIndexOf('.') : mainName.Length);

                    foreach (string filePath in fileList)
                    {
                        //排除主文件
                        if (filePath.Trim().ToLower() == mainFilePath.ToLower().Trim()) continue;

                        string srcName = filePath.LastIndexOf('\\') > 0 ? filePath.Substring(filePath.LastIndexOf('\\') + 1).ToLower() : filePath.ToLower();
                        string prefix2 = srcName.Substring(0, srcName.LastIndexOf('.') > 0 ? srcName.LastIndexOf('.') : srcName.Length);
                        // The candidate's extension including the dot, or "" when the name has
                        // none; used to expand ".*".
                        string suffix = srcName.LastIndexOf('.') > 0 ?  srcName.Substring(srcName.LastIndexOf('.')):"";

                        // Files that would be main files of any type are skipped, as in the other
                        // overload.
                        if ( IsFileMatchTypeMainFile(filePath)) continue;

                        System.IO.FileInfo fInfo = new System.IO.FileInfo(filePath);

                        if (fInfo == null) continue;

                        foreach (string suff in newEntry.type.AttachFileList)
                        {
                            // The pattern is lower-cased first, so "[FileName]" is found. A
                            // trailing ".*" takes the candidate's own extension, so "[filename].*"
                            // matches any same-named file. Example: main "a.dwg", candidate
                            // "a.pdf" gives "a" then "a.pdf", a match; "a.bak" was already
                            // excluded above.
                            string atStr = suff.ToLower().Replace("[filename]", prefix);
                            if (atStr.EndsWith(".*")) atStr = atStr.Replace(".*",suffix);

                            if (atStr.ToLower().Trim() == srcName.ToLower().Trim())
                            {
                                if (!newEntry.attachFiles.Contains(filePath)) newEntry.attachFiles.Add(filePath);
                            }

                        }
                    }

                    return newEntry;
                }
            }
            catch (Exception)
            {
            }

            return null;
        }


        /// <summary>
        /// （供超级打包预览功能）根据文件名列表打包
        /// </summary>
        /// <param name="fileList">文件名列表</param>
        /// <param name="bFolderFiles">是否开启自动打包文件夹</param>
        /// <returns></returns>
        public List<PackDocEntry> PackFilesByName(List<string> fileList,bool bFolderFiles)
        {
            // Starts as an empty list so that anything built before an exception can still be
            // returned.
            List<PackDocEntry> resultList = new List<PackDocEntry>();

            try
            {
                // Null or empty input gives null.
                if (fileList == null || fileList.Count <= 0) return null;

                // Typed main entries found from names alone, without touching the disk.
                resultList = GetMainPackEntriesByName(fileList);
                if (resultList == null) resultList = new List<PackDocEntry>();


                //解释：附件可能先在统配里和当前主文件的附件表达式符合，然后在自动找文件夹又增加了其他条目
                //使用搜索时，去掉其它条目已包含的文件即可
                if (resultList != null && resultList.Count > 0)
                {
                    // Removes the main files from the caller's own list object, so the caller sees
                    // fileList shrink.
                    foreach (PackDocEntry entry in resultList)
                    {
                        if (fileList.Contains(entry.mainFile)) fileList.Remove(entry.mainFile);
                    }
                }

                // Adds pattern-matched attachments from the remaining names and removes them from
                // fileList.
                GetAttachFilesByName(ref resultList,ref fileList);

                // With folder search on, each typed or untyped entry is also given every match
                // from a scan of its folder, which may add files outside fileList.
                if (bFolderFiles)
                {
                    if (resultList.Count > 0)
                    {
                        foreach (PackDocEntry entry in resultList)
                        {
                            if (String.IsNullOrEmpty(entry.mainFile) || !System.IO.File.Exists(entry.mainFile)) continue;

                            System.IO.FileInfo mfInfo = new System.IO.FileInfo(entry.mainFile);

                            // Passes the entry's type, so FindAttachFiles searches for a type only
                            // when the entry has none.
                            PackDocEntry fileEntry = FindAttachFiles(entry.mainFile, entry.type);

                            if (fileEntry != null && fileEntry.attachFiles != null && fileEntry.attachFiles.Count > 0)
                            {
                                foreach (string str in fileEntry.attachFiles)
                                {
                                    // Created on demand before files are merged in without
                                    // duplicates.
                                    if (entry.attachFiles == null) entry.attachFiles = new List<string>();

                                    if (!entry.attachFiles.Contains(str)) entry.attachFiles.Add(str);


                                }
                            }
                        }
                    }
                }

                //最后把剩余的文件给添加进去
                //无类型匹配的文件，还是以目录形式存在的
                if (fileList.Count > 0)
                {
                    // Names still unclaimed become entries with only a main file and no type
                    // assigned.
                    foreach (string str in fileList)
                    {
                        PackDocEntry entry = new PackDocEntry();

                        entry.mainFile = str;

                        resultList.Add(entry);
                    }
                }

                //特殊的，匹配[filename].*的已经配置为没有规则，那么目录不匹配时应该移除

                List<PackDocEntry> noCheckList = new List<PackDocEntry>();
                bool bNoCheck = false;

                // Same catch-all check and merge as at the end of ParseFileList.
                foreach (System.Collections.DictionaryEntry hTemp in PackTypeTable)
                {
                    if (!(hTemp.Value is PacketDocType)) continue;

                    PacketDocType temp = (PacketDocType)hTemp.Value;

                    // Requires MainFile "[filename].*" and a single attachment pattern
                    // "[filename].*", ignoring case.
                    if (!String.IsNullOrEmpty(temp.MainFile) && temp.MainFile.ToLower() == "[filename].*" && temp.AttachFileList != null && temp.AttachFileList.Count == 1&&temp.AttachFileList[0].ToLower()== "[filename].*")
                    {
                        bNoCheck = true;
                        break;
                    }

                }

                if (bNoCheck)
                {
                    foreach (PackDocEntry entry in resultList)
                    {
                        // Untyped entries without attachments are the merge candidates.
                        if (entry.type == null && (entry.attachFiles == null || entry.attachFiles.Count <= 0))
                        {
                            noCheckList.Add(entry);
                        }
                    }

                    foreach (PackDocEntry entry in noCheckList)
                    {
                        if (resultList.Contains(entry)) resultList.Remove(entry);
                    }

                    // Later candidates with the same path minus extension become attachments of
                    // the earlier one and are blanked, so they are not re-added.
                    for (int i = 0; i < noCheckList.Count; i++)
                    {
                        PackDocEntry entry = noCheckList[i];
                        if (String.IsNullOrEmpty(entry.mainFile)) continue;

                        for (int j = i + 1; j < noCheckList.Count; j++)
                        {
                            PackDocEntry entry2 = noCheckList[j];
                            if (String.IsNullOrEmpty(entry2.mainFile)) continue;

                            if (entry2.mainFile.Substring(0, entry2.mainFile.LastIndexOf('.') > 0 ? entry2.mainFile.LastIndexOf('.') : entry2.mainFile.Length).ToLower() == entry.mainFile.Substring(0, entry.mainFile.LastIndexOf('.') > 0 ? entry.mainFile.LastIndexOf('.') : entry.mainFile.Length).ToLower())
                            {
                                entry.attachFiles.Add(entry2.mainFile);
                                entry2.mainFile = "";
                            }
                        }

                        if (!resultList.Contains(entry))resultList.Add(entry);
                    }
                }
                

            }
            catch (Exception)
            {
            }

            // Exceptions are swallowed above; whatever was built so far is returned when
            // non-empty. For example, a null PackTypeTable makes the merge loop throw after the
            // entries are built, and those entries are still returned.
            if (resultList != null && resultList.Count > 0) return resultList;
            return null;
        }


        /// <summary>
        /// 根据文件名列表找到主成品类型列表
        /// </summary>
        /// <param name="fileList"></param>
        /// <returns></returns>
        protected List<PackDocEntry> GetMainPackEntriesByName(List<string> fileList)
        {
            // Collects one entry per distinct path that matches a type's MainFile.
            List<PackDocEntry> resultMainList = new List<PackDocEntry>();

            try
            {
                // Null when there is no input or no type table.
                if (fileList == null || fileList.Count <= 0) return null;
                if (PackTypeTable == null || PackTypeTable.Count <= 0) return null;

                List<string> srcFileList = new List<string>();

                // Exact, case-sensitive duplicates are dropped, keeping order.
                foreach (string str in fileList)
                {
                    if(!srcFileList.Contains(str))srcFileList.Add(str);
                }

                foreach (string str in srcFileList)
                {
                    if (String.IsNullOrEmpty(str)) continue;

                    // Name after the last backslash, or the whole string when there is none,
                    // lower-cased.
                    string strMain = str.Substring(str.LastIndexOf('\\') + 1).ToLower();
                    // Name without its extension; "a.b.dwg" gives "a.b".
                    string strMainPrefix = strMain.Substring(0, strMain.LastIndexOf('.') > 0 ? strMain.LastIndexOf('.') : strMain.Length );
                    string suffix = strMain.LastIndexOf('.') > 0 ? strMain.Substring(strMain.Length - strMain.LastIndexOf('.') - 1) : "";

                    foreach (System.Collections.DictionaryEntry hTemp in PackTypeTable)
                    {
                        if (hTemp.Value == null || !(hTemp.Value is PacketDocType)) continue;

                        PacketDocType temp = hTemp.Value as PacketDocType;

                        //没有匹配规则的就不算主文件
                        if (String.IsNullOrEmpty(temp.MainFile)) continue;

                        //纯后通配不算作主文件
                        if (temp.MainFile.EndsWith(".*")) continue;

                        // Left empty unless the pattern starts with "[filename]" or "*", so other
                        // patterns never match.
                        string strTemp = "";

                        // Both "[filename]" and a leading "*" stand for the name without its
                        // extension. Example: "*_main.dwg" matches "a_main.dwg", since the name ends
                        // with the text that follows the "*".
                        if (temp.MainFile.ToLower().StartsWith("[filename]"))
                        {
                            // Only the extension-less name is substituted, so a match needs
                            // "[filename]" followed by exactly the extension. Example:
                            // "[filename].dwg" with "plan.dwg" gives "plan.dwg", a match;
                            // "[filename]_m.dwg" with "plan_m.dwg" gives "plan_m_m.dwg", no match.
                            strTemp = temp.MainFile.ToLower().Replace("[filename]", strMainPrefix);
                        }
                        else if (temp.MainFile.ToLower().StartsWith("*"))
                        {
                            string tail = temp.MainFile.ToLower().Substring(1);
                            // The ends-with test applies when the tail has a dot past its first
                            // character and the name is longer than the tail. Otherwise "*" is
                            // replaced with the extension-less name. Example: "*.dwg" has tail
                            // ".dwg" with its dot at position 0, so it becomes "plan.dwg" for
                            // "plan.dwg" and matches.
                            strTemp = tail.LastIndexOf('.') > 0 && strMain.Length > tail.Length && strMain.EndsWith(tail) ? strMain : temp.MainFile.ToLower().Replace("*", strMainPrefix);
                        }

                        
                        // Both sides are lower-cased, so the match ignores case.
                        if (strTemp == strMain)
                        {
                            PackDocEntry entry = new PackDocEntry();

                            entry.type = temp;
                            entry.mainFile = str;
                            resultMainList.Add(entry);
                            // The first enumerated matching type wins, and the file gets no other
                            // entry.
                            break;
                        }
                    }
                }


            }
            catch (Exception)
            {
            }

            // Reports no match as null, not as an empty list.
            if (resultMainList != null && resultMainList.Count > 0)
            {
                return resultMainList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 根据文件名列表补齐附件列表，并移除已搜到的附件
        /// </summary>
        /// <param name="entryList"></param>
        /// <param name="fileList"></param>
        /// <returns></returns>
        protected bool GetAttachFilesByName(ref List<PackDocEntry> entryList, ref List<string> fileList)
        {
            // Fills attachments on typed entries from names in fileList and removes claimed names
            // from it; both lists are changed in place.
            try
            {
                // False when there is nothing to work on; the lists are left unchanged.
                if (entryList == null || entryList.Count <= 0 || fileList == null || fileList.Count <= 0) return false;

                foreach (PackDocEntry saveEntry in entryList)
                {
                    // Untyped entries and types without attachment patterns are skipped.
                    if (saveEntry.type == null || saveEntry.type.AttachFileList == null || saveEntry.type.AttachFileList.Count <= 0) continue;

                    // Main file name after the last backslash, lower-cased, and its extension-less
                    // prefix.
                    string mainFile = saveEntry.mainFile.LastIndexOf('\\') > 0 ? saveEntry.mainFile.Substring(saveEntry.mainFile.LastIndexOf('\\') + 1).ToLower() : saveEntry.mainFile.ToLower();
                    string prefix = mainFile.Substring(0, mainFile.LastIndexOf('.') > 0 ? mainFile.LastIndexOf('.') : mainFile.Length);

                    foreach (string suffix in saveEntry.type.AttachFileList)
                    {
                        if (String.IsNullOrEmpty(suffix)) continue;
                        // Only patterns beginning with "[filename]" are used here.
                        if (!suffix.ToLower().StartsWith("[filename]")) continue;

                        foreach (string file in fileList)
                        {
                            if (String.IsNullOrEmpty(file)) continue;

                            // Candidate name, its extension-less part and its extension with the
                            // dot; only names are compared, not folders.
                            string searched = file.LastIndexOf('\\') > 0 ? file.Substring(file.LastIndexOf('\\') + 1).ToLower() : file.ToLower();
                            string srcprefix = searched.Substring(0, searched.LastIndexOf('.') > 0 ? searched.LastIndexOf('.') : searched.Length);
                            string srcsuffix = searched.LastIndexOf('.') > 0 ? searched.Substring(searched.LastIndexOf('.')) : "";

                            // Example: main "a.dwg", pattern "[filename]_r.*", file "x\a_r.pdf"
                            // gives "a_r" plus ".pdf", which equals "a_r.pdf", a match.
                            string expression = suffix.ToLower().Replace("[filename]", prefix);
                            if (expression.EndsWith(".*")) expression = expression.Replace(".*", srcsuffix);

                            if(expression==searched)
                            {
                                // Attachment list created on first match.
                                if (saveEntry.attachFiles == null) saveEntry.attachFiles = new List<string>();
                                if (!saveEntry.attachFiles.Contains(file)) saveEntry.attachFiles.Add(file);
                            }
                        }

                        //将读到的文件从列表中移除
                        //这就产生了一个问题：有些附件到目前为止可以匹配多个主文件！！！orz
                        if (saveEntry.attachFiles.Count > 0)
                        {
                            // Runs after each pattern, so files claimed by this entry are gone
                            // before the next pattern and before later entries are processed.
                            foreach (string str in saveEntry.attachFiles)
                            {
                                if (fileList.Contains(str)) fileList.Remove(str);
                            }
                        }
                    }
                }
                


            }
            catch (Exception ex)
            {
                // Any exception reports false; changes already made to both lists remain.
                return false;
            }

            // True even when no attachment was found.
            return true;
        }

        /// <summary>
        /// 获得没有优先级规则的主文件匹配表
        /// </summary>
        /// <returns></returns>
        private List<string> GetTypeMainFiles()
        {
            // Rebuilt on every call from the current type table; null or empty MainFile values are
            // included and filtered by the caller.
            List<string> resList = new List<string>();

            try
            {
                if (PackTypeTable != null && PackTypeTable.Count > 0)
                {
                    foreach(System.Collections.DictionaryEntry hTemp in PackTypeTable)
                    {
                        if (hTemp.Value != null && hTemp.Value is PacketDocType)
                        {
                            // Takes each type's MainFile pattern exactly as stored.
                            resList.Add((hTemp.Value as PacketDocType).MainFile);
                        }
                    }
                    
                }
            }
            catch { }

            return resList;
        }

        /// <summary>
        /// 是否为匹配成品类型的文件，在以路径形式打包文件时用
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public bool IsFileMatchTypeMainFile(string filePath)
        {
            // Empty input never counts as a main file.
            if (String.IsNullOrEmpty(filePath)) return false;
            else
            {
                List<string> typeList = GetTypeMainFiles();

                bool bFlag = false;

                if (typeList != null && typeList.Count > 0)
                {
                    // Name after the last backslash, lower-cased, and its extension-less prefix.
                    string mainName = filePath.LastIndexOf('\\') > 0 ? filePath.Substring(filePath.LastIndexOf('\\') + 1).ToLower() : filePath.ToLower();
                    string prefix = mainName.Substring(0, mainName.LastIndexOf('.') > 0 ? mainName.LastIndexOf('.') : mainName.Length);
                    string suffix = mainName.LastIndexOf('.') > 0 ? mainName.Substring(mainName.LastIndexOf('.')) : "";

                    foreach (string str in typeList)
                    {
                        if (String.IsNullOrEmpty(str)) continue;

                        // Only "[filename]" is substituted. Example: "[filename].dwg" with
                        // "D:\p\a.dwg" gives "a.dwg", true. "[filename].*" gives "a.*", which
                        // matches no real name, so the catch-all type never marks a file as main
                        // here; "*" patterns are also compared literally.
                        if (mainName.ToLower() == str.ToLower().Replace("[filename]",prefix).ToLower())
                        {
                            bFlag = true;
                            break;
                        }
                    }

                   
                }

                // False when no type pattern matched or the table was null or empty.
                return bFlag;

            }
        }

        /// <summary>
        /// 根据主文件匹配成品类型的附件项
        /// </summary>
        /// <param name="mainFile"></param>
        /// <param name="fileList"></param>
        /// <returns></returns>
        public List<string> GetAttachFilesByName(string mainFile, List<string> fileList)
        {
            // Returns the pattern-matched attachments for one main file, or null when there are
            // none or an exception occurs.
            try
            {
                if (PackTypeTable == null || PackTypeTable.Count <= 0) return null;

                // A main file that matches no type under the same "[filename]" rule gets null.
                if (!this.IsFileMatchTypeMainFile(mainFile)) return null;

                string mainName = mainFile.LastIndexOf('\\') > 0 ? mainFile.Substring(mainFile.LastIndexOf('\\') + 1).ToLower() : mainFile.ToLower();
                string prefix = mainName.Substring(0, mainName.LastIndexOf('.') > 0 ? mainName.LastIndexOf('.') : mainName.Length);
                string suffix = mainName.LastIndexOf('.') > 0 ? mainName.Substring(mainName.LastIndexOf('.')) : "";

                PackDocEntry saveEntry = null;

                foreach(System.Collections.DictionaryEntry hTemp in PackTypeTable)
                {
                    if (hTemp.Value == null || !(hTemp.Value is PacketDocType)) continue;

                    PacketDocType type = (PacketDocType)hTemp.Value;

                    // Uses the same rule as IsFileMatchTypeMainFile; the first enumerated matching
                    // type is chosen.
                    if (!String.IsNullOrEmpty(type.MainFile) && mainName.ToLower() == type.MainFile.ToLower().Replace("[filename]", prefix).ToLower())
                    {
                        saveEntry = new PackDocEntry();
                        saveEntry.mainFile = mainFile;
                        saveEntry.type = type;

                        //目的是跳出foreach循环
                        break;
                    }
                }

                // Not reached after a successful check above unless the table changed between the
                // two loops.
                if (saveEntry == null) return null;

                List<PackDocEntry> entryList = new List<PackDocEntry>();
                entryList.Add(saveEntry);

                // fileList is the caller's list object, so the names claimed here are removed from
                // the caller's list too.
                GetAttachFilesByName(ref entryList, ref fileList);

                if (saveEntry.attachFiles != null && saveEntry.attachFiles.Count > 0)
                {
                    // Returns the entry's own list, not a copy.
                    return saveEntry.attachFiles;
                }

            }
            catch (Exception)
            {
            }

            // Null covers no match, no attachments and any exception alike.
            return null;
        }


    }
}
