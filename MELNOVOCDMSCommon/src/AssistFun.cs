/*
 * Static helpers: a base-2 exponent, image-to-icon conversion, reading and writing registry
 * values, lookups of tables and connections held by ADOCon and DBSource, combo-box filling, space
 * collapsing, spotting an SQL verb after a colon prefix, and prompts with an optional debug log.
 * Most helpers wrap their body in try/catch and turn any failure into null, -1, false or nothing
 * instead of throwing. LoadItemsForADOCombox writes items as "Code:ConnectString", and
 * GetADOConFromConnectString reads that format back.
 */
using System;
using System.Linq;
using System.Text;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Collections;
using MELNOVO.CDMS.Server;
using MELNOVO.CDMS.Common;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MELNOVO.CDMS.Common
{
    public class AssistFun
    {

        /// <summary>
        /// Returns floor(log2 n) by counting how often n can be halved before reaching 1, and -1
        /// for zero or negative input. Example: 12 → 6 → 3 → 1 takes three halvings, so 12 gives 3,
        /// and 1 gives 0.
        /// </summary>
        public static int PowerByBase2(int n)
        {
            int pow = 0;
            if (n <= 0)
            {
                return -1;
            }
            while ((n / 2) != 0)
            {
                pow++;
                n = n / 2;
            }
            return pow;
        }
        /// <summary>
        /// 根据图像来创建图标
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static Icon IconFromImage(Image image)
        {
            // Any failure, such as a null image or a failed handle conversion, is swallowed and
            // reported as a null icon.
            try
            {
                using (Bitmap bitmap = new Bitmap(image))
                {
                    // GetHicon creates an icon handle that Icon.FromHandle does not own, so an
                    // owned copy is returned and the original handle is destroyed here.
                    IntPtr intPtr = bitmap.GetHicon();
                    try
                    {
                        using (Icon temp = Icon.FromHandle(intPtr))
                        {
                            return (Icon)temp.Clone();
                        }
                    }
                    finally
                    {
                        DestroyIcon(intPtr);
                    }
                }
            }
            catch
            {
                return null;
            }
        }
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

        /// <summary>
        /// Opens the subkey read-only and returns the raw stored object, whose CLR type follows the
        /// registry value kind. A missing subkey, a missing value and any exception all give null.
        /// </summary>
        public static object ReadValueFromRegistry(RegistryKey root, string subKey, string key)
        {
            try
            {
                RegistryKey predefinedData = root.OpenSubKey(subKey);
                //REG_SZ,REG_BINARY,REG_DWORD,REG_MULTI_SZ,REG_EXPAND_SZ,REG_LINK,REG_NONE,REG_FULL_RESOURCE_DESCRIPTOR,REG_RESOURCE_LIST,REG_RESOURCE_REQUIREMENTS_LIST,REG_QWORD
                if (predefinedData != null)
                {
                    object value = predefinedData.GetValue(key);
                    predefinedData.Close();
                    if (value != null)
                        return value;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Opens the subkey for writing, creating it when absent, and stores value as a string.
        /// Returns true only after SetValue succeeds, and false when no key is obtained or any step
        /// throws.
        /// </summary>
        public static bool WriteValueToRegistry(RegistryKey root, string subKey, string key, string value)
        {
            try
            {

                RegistryKey tempKey = root.OpenSubKey(subKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                if (tempKey == null)
                {
                    tempKey = root.CreateSubKey(subKey);
                }
                if (tempKey != null)
                {
                    tempKey.SetValue(key, value);
                    tempKey.Close();
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// 查找字段在表中的位置
        /// </summary>
        /// <param name="field"></param>
        /// <param name="table"></param>
        /// <returns></returns>
        public static int GetIndexOfFied(string field, DataBaseTable table)
        {
            try
            {
                if (table != null)
                {
                    // Linear scan with case-sensitive equality; the first matching position wins,
                    // and a null table or an unknown field gives -1.
                    for (int i = 0; i < table.FieldNameList.Count; i++)
                    {
                        if (table.FieldNameList[i] == field)
                            return i;
                    }
                }
                return -1;
            }
            catch
            {
                return -1;
            }
        }
        /// <summary>
        /// 初始化combox，
        /// </summary>
        /// <param name="combox"></param>
        /// <param name="adocon"></param>
        public static void InitializeComboOfTable(ComboBox combox, ADOCon adocon)
        {
            try
            {
                // Clearing first keeps repeated calls from appending duplicates. A null adocon
                // leaves the box empty, and a null combox throws here, which the catch turns into
                // a no-op.
                combox.Items.Clear();

                if (adocon != null)
                {
                    foreach (DataBaseTable table in adocon.TableList)
                    {
                        combox.Items.Add(table.TableName);
                    }
                }
                if (combox.Items.Count > 0)
                    combox.SelectedIndex = 0;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 获取与表名相对应的数据表
        /// </summary>
        /// <returns></returns>
        public static DataBaseTable GetTable(string tablename, ADOCon adocon)
        {
            try
            {
                if (adocon != null)
                {
                    // Returns the first table whose name matches exactly (case-sensitive); null
                    // when adocon is null or no name matches.
                    foreach (DataBaseTable table in adocon.TableList)
                    {
                        if (table.TableName == tablename)
                            return table;
                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Adds one "Code:ConnectString" item per connection, in the collection's enumeration
        /// order. It then preselects ado by rebuilding the same text, so the selection lands only
        /// when that text equals a listed item. A null source or box ends the call silently through
        /// the catch.
        /// </summary>
        public static void LoadItemsForADOCombox(DBSource source, ComboBox box, ADOCon ado)
        {
            try
            {
                box.Items.Clear();
                foreach (DictionaryEntry itemRow in source.AllADOConList)
                {
                    ADOCon row = (ADOCon)itemRow.Value;
                    box.Items.Add(row.Code + ":" + row.ADOConnectString);
                }
                if (ado != null)
                {
                    box.SelectedItem = ado.Code + ":" + ado.ADOConnectString;
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Drops everything up to and including the first ':' and returns the first connection
        /// whose connect string equals the rest. Example: "A1:Provider=X" looks up "Provider=X".
        /// With no ':', IndexOf gives -1, so the whole text is compared. A null connect or null
        /// source gives null.
        /// </summary>
        public static ADOCon GetADOConFromConnectString(DBSource source, string connect)
        {
            try
            {
                string str = connect.Substring(connect.IndexOf(':') + 1);
                if (source != null)
                {
                    foreach (DictionaryEntry itemRow in source.AllADOConList)
                    {
                        ADOCon row = (ADOCon)itemRow.Value;
                        if (row.ADOConnectString == str)
                            return row;

                    }
                }
                return null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// 删除输入的字符格式
        /// </summary>
        /// <param name="input">字符串</param>
        /// <returns>删除后的字符</returns>
        public static string WipeoffUnwantedBlank(string input)
        {
            //去除多余的空格
            StringBuilder builder = new StringBuilder();
            try
            {
                // Collapses each run of ' ' characters (not tabs or newlines) into one space,
                // keeping a single leading or trailing space. Example: "a   b  " becomes "a b ". A
                // null input throws here and is handed back unchanged by the catch.
                char[] array = input.ToCharArray();
                bool bSpace = false;
                for (int i = 0; i < array.Length; i++)
                {
                    if (array[i] != ' ')
                    {
                        builder.Append(array[i]);
                        bSpace = false;
                    }
                    else
                    {
                        if (bSpace == false)
                        {
                            bSpace = true;
                            builder.Append(' ');
                        }
                    }
                }
            }
            catch
            {
                return input;
            }
            return builder.ToString();
        }

        /// <summary>
        /// Verb prefixes whose positions are IsSQL's return values. The trailing space is part of
        /// each match, so "selectx" is rejected.
        /// </summary>
        public static string[] SQLType = new string[] { "select ", "insert ", "update ", "delete " };
        /// <summary>
        /// 判断是否为SQL语句表达式
        /// </summary>
        /// <param name="expr">判断表达式</param>
        /// <returns>不正确为-1，正确情况下</returns>
        public static int IsSQL(string expr)
        {
            try
            {
                // Expects text shaped like "label: verb ...". It matches one SQLType entry
                // case-insensitively by its first letter and then its remaining characters.
                // Example: "Q1: Select * from t" lowers to "q1: select * from t". The colon sits
                // at index 2, so i becomes 3, and the space moves i to 4. Then 's' picks 0 and
                // "elect " matches, giving 0.
                char[] charArr = expr.ToLower().ToCharArray();
                int i = 0;
                while (charArr[i++] != ':');
                // A colon at the very start means an empty label, which is rejected.
                if (i == 1) return -1;
                if (charArr[i] == ' ') i++;
                int j = 0;
                if (charArr[i] == 's') j = 0;
                else if (charArr[i] == 'i') j = 1;
                else if (charArr[i] == 'u') j = 2;
                else if (charArr[i] == 'd') j = 3;
                else return -1;
                i++;
                int k = 1;
                while (k < SQLType[j].Length)
                {
                    if (charArr[i] == SQLType[j][k])
                    {
                        i++;
                        k++;
                    }
                    else return -1;
                }
                return j;
            }
            catch
            {

            }
            return -1;
        }
        /// <summary>
        /// 窗体提示
        /// </summary>
        /// <param name="prompt"></param>
        public static void PopUpPrompt(string prompt)
        {
            MessageBox.Show(prompt, "提示", MessageBoxButtons.OK);
        }

        public static void Assert(bool exp)
        {
            AssistFun.PopUpPrompt(exp.ToString().ToUpper());
        }
        /// <param name="info">提示信息</param>
        ///<param name="bToFile">把调试信息写入到文件CDMS_DEBUG.log中</param>
        public static void PopUpDebugInfo(string info, bool bToFile)
        {
            // Nothing here runs unless RUN_MODE is 0. The prompt is modal, so the log line is
            // written only after the user dismisses it.
            if (AssistFun.RUN_MODE == 0)
            {
                AssistFun.PopUpPrompt(info);
                if (bToFile)
                {
                    try
                    {
                        // The log is at a fixed path on C: and entries are appended as UTF-16 text
                        // with CRLF endings. Permission and I/O errors are ignored, so that entry
                        // is lost silently, while any other exception type reaches the caller.
                        if (!System.IO.File.Exists("C:\\CDMS_DEBUG.log"))
                        {
                            System.IO.FileStream fs = System.IO.File.Create("C:\\CDMS_DEBUG.log");
                            if (fs != null)
                                fs.Close();
                        }
                        System.IO.File.AppendAllText("C:\\CDMS_DEBUG.log", info + "\r\n", Encoding.Unicode);
                    }
                    catch (UnauthorizedAccessException)
                    {
                    }
                    catch (System.IO.IOException)
                    {
                    }
                }
            }
        }

        public static void PopUpDebugInfo(string info)
        {
            AssistFun.PopUpDebugInfo(info, false);
        }

        public static RegistryKey RootKey = Registry.LocalMachine;
        public static string SubKey = @"SoftWare\Belneza\CDMS";
        public static string TempDefnKey = @"TempDefn";

        public static string Key = "TempDefn";
        public static string AttrKey = "AttrKey";
        /// <summary>
        /// Private, so only this class can change it; at 0, debug prompts are shown.
        /// </summary>
        private static int RUN_MODE = 0;// 0:调试模式，1：使用模式
    }
}
