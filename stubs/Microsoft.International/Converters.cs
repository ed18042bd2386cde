// Stands in for Microsoft's Visual Studio International Pack converters (ChineseConverter, ChineseChar),
// which no package serves. PARTIAL: a small own table, not the full character data. Only the
// characters listed below convert between simplified and traditional or have pinyin; every other
// character is left as it is, and ChineseChar.IsValidChar is false for it.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace Microsoft.International.Converters.TraditionalChineseToSimplifiedConverter
{
    public enum ChineseConversionDirection { SimplifiedToTraditional, TraditionalToSimplified }

    public static class ChineseConverter
    {
        private const string Simplified = "国图纸设计项审对发变书单档号线电网业门开关东车马长为个这来时后会说学过还进";
        private const string Traditional = "國圖紙設計項審對發變書單檔號線電網業門開關東車馬長為個這來時後會說學過還進";

        public static string Convert(string text, ChineseConversionDirection direction)
        {
            if (text == null) return null;
            string from = direction == ChineseConversionDirection.SimplifiedToTraditional ? Simplified : Traditional;
            string to = direction == ChineseConversionDirection.SimplifiedToTraditional ? Traditional : Simplified;
            StringBuilder sb = new StringBuilder(text.Length);
            foreach (char c in text)
            {
                int i = from.IndexOf(c);
                sb.Append(i < 0 ? c : to[i]);
            }
            return sb.ToString();
        }
    }
}

namespace Microsoft.International.Converters.PinYinConverter
{
    public class ChineseChar
    {
        // Character, then its readings (upper case, tone digit last) as the library lists them.
        private const string Table =
            "中ZHONG1,ZHONG4 国GUO2 文WEN2 件JIAN4 图TU2 纸ZHI3 设SHE4 计JI4 工GONG1 程CHENG2 项XIANG4 目MU4 " +
            "审SHEN3 核HE2,HU2 校XIAO4,JIAO4 对DUI4 批PI1 准ZHUN3 家JIA1,JIE5 综ZENG4,ZONG1 合GE3,HE2 陆LIU4,LU4 " +
            "思SAI1,SI1 贾GU3,JIA3 张ZHANG1 王WANG2,WANG4 李LI3 刘LIU2 陈CHEN2 杨YANG2 黄HUANG2 赵ZHAO4 周ZHOU1 吴WU2";

        private static readonly Dictionary<char, ReadOnlyCollection<string>> readings =
            Table.Split(' ').ToDictionary(e => e[0], e => new ReadOnlyCollection<string>(e.Substring(1).Split(',')));

        public ChineseChar(char ch)
        {
            Pinyins = readings[ch];
        }

        public ReadOnlyCollection<string> Pinyins { get; }

        public static bool IsValidChar(char ch) { return readings.ContainsKey(ch); }

        public static bool IsValidPinyin(string pinyinName)
        {
            return pinyinName != null && readings.Values.Any(r => r.Contains(pinyinName.ToUpperInvariant()));
        }

        public static bool IsHomophone(char chineseChar1, char chineseChar2)
        {
            return readings[chineseChar1].Intersect(readings[chineseChar2]).Any();
        }
    }
}
