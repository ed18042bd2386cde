/*
 * Wraps the Microsoft pinyin and traditional/simplified converters for Chinese text. The string
 * form of GetPingyin first rewrites characters found in a lookup table to fixed readings. That
 * table is the caller's, or the built-in GetHashtable set when none is given. It then turns each
 * remaining Chinese character into its first listed pinyin without the tone digit. The char
 * overload returns every reading, and the other methods pass straight through to the library.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Microsoft.International.Converters.PinYinConverter;
using Microsoft.International.Converters.TraditionalChineseToSimplifiedConverter;
using System.Collections;

namespace MELNOVO.CDMS.Common.CharConvert
{
    /// <summary>
    /// 中英文转换工具类
    /// </summary>
    public class ChineseCharConvert
    {
        /// <summary>
        /// 获取汉字的拼音
        /// </summary>
        /// <param name="ChineseString"></param>
        /// <returns></returns>
        public static string GetPingyin(string ChineseString, Hashtable ChineseHt)
        {
            if (string.IsNullOrEmpty(ChineseString))
            {
                return ""; 
            }
            // A null or empty table falls back to the built-in readings, and a fresh table is
            // built on each such call.
            if(ChineseHt == null || ChineseHt.Count <=0)
            {
                ChineseHt = GetHashtable();
            }
            if (ChineseHt != null)
            {
                // Replacements run before conversion; the inserted readings are Latin letters, so
                // the loop below copies them through unchanged.
                foreach (DictionaryEntry de in ChineseHt)
                {
                    if (ChineseString.Contains((string)de.Key))
                    {
                        ChineseString = ChineseString.Replace((string)de.Key, (string)de.Value);
                    }
                }
            }
            char[] array = ChineseString.ToCharArray();
            string Result = "";
            foreach (char c in array)
            {
                // Anything the library does not treat as a Chinese character, such as digits,
                // Latin letters or spaces, is copied as is.
                if (!ChineseChar.IsValidChar(c))
                {
                    Result += c;
                    continue;
                }
                
                ChineseChar chineseChar = new ChineseChar(c);
                // Only the first listed reading is used, so a character with several readings
                // takes whichever comes first; the lookup table lets chosen characters bypass
                // this.
                string temp = chineseChar.Pinyins[0];
                // Drops the last character, the tone number, so a reading of the form ZHONG1
                // becomes ZHONG.
                Result += temp.Substring(0, temp.Length - 1);
            }
            return Result;
        }
        public static List<string> GetPingyin(char ChineseCharIn)
        {
            List<string> Lpys = new List<string>();
            if (!ChineseChar.IsValidChar(ChineseCharIn))
            {
                Lpys.Add(ChineseCharIn.ToString());
                return Lpys;
            }
            ChineseChar chineseChar = new ChineseChar(ChineseCharIn);

            ReadOnlyCollection<string> Pingyins = chineseChar.Pinyins; 

            if (Pingyins != null)
            {
                // No duplicates are removed, so one syllable listed with two tones appears twice
                // after the tone digit is cut.
                foreach (string Pingyin in Pingyins)
                {
                    if (!string.IsNullOrEmpty(Pingyin))
                    {
                        Lpys.Add(Pingyin.Substring(0, Pingyin.Length - 1));
                    }
                }
            }
            if (Lpys!=null && Lpys.Count>0)
            {
                return Lpys;
            }
            // Null, not an empty list, when no reading survived.
            return null;
        }

        
        public static bool IsHomePhoneChar(char ch1, char ch2)
        {
            // Identical characters count as homophones even when they are not Chinese.
            if (ch1 == ch2)
            {
                return true;
            }

            if (!ChineseChar.IsValidChar(ch1) || !ChineseChar.IsValidChar(ch2))
            {
                return false;
            }

            return ChineseChar.IsHomophone(ch1, ch2);
        }

        public static bool IsChineseChar(char ch)
        {
            return ChineseChar.IsValidChar(ch);
        }

        public static bool IsPinyin(string Pinyin)
        {
            return ChineseChar.IsValidPinyin(Pinyin);
        }

        public static string TraAndSimCovert(string SourceStr,EnumConversionDirection Direction)
        {
            // Any value other than SimplifiedToTraditional converts traditional to simplified.
            if (Direction == EnumConversionDirection.SimplifiedToTraditional)
            {
                return ChineseConverter.Convert(SourceStr, ChineseConversionDirection.SimplifiedToTraditional);
            }
            else 
            {
                return ChineseConverter.Convert(SourceStr, ChineseConversionDirection.TraditionalToSimplified);
            }
        }
        #region 特殊读音的字
        private static Hashtable GetHashtable()
        {
            Hashtable ChineseHt = new Hashtable() 
            { 
                {"家","jia"},
                {"综","zong"},
                {"合","he"},
                {"陆","lu"},
                {"思","si"},
                {"贾","jia"}
            };
            return ChineseHt;
        }
        #endregion
    }

    public enum EnumConversionDirection
    {
        SimplifiedToTraditional,
        TraditionalToSimplified
    }
}
