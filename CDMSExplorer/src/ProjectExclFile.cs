/*
 * Holds static data for the attribute-column, project-export and filter features, and keeps saved
 * filter conditions in a table keyed by upper-cased expression name, each key mapping to a list of
 * FilterCondition. SaveTempCondition appends to that list and decides which entry is flagged as
 * the first set condition. GetCondition later finds an entry by attribute name, ignoring case on
 * both keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using MELNOVO.CDMS.Server;
using CDMS_Explorer;

/// <summary>
/// Neither list is initialized here, so both stay null until assigned and readers must check.
/// </summary>
class AttrColSetData
{
    //“所有属性”列表， List<AttrCol>
    public static List<AttrCol> allAttrList;
    //“显示属性”列表， List<AttrCol>
    public static List<AttrCol> selAttrList;
}
/// <summary>
/// 项目导出到Excel表，用于向Export Project窗口输入如下项目到表中
/// </summary>
class ProjectExportSheetData
{
    public static List<Project> toExportProjects = new List<Project>();
}
/// <summary>
/// 上下文菜单---filters--多条件过滤
/// </summary>
class FilterCondition
{
    protected string type;
    protected string attrName;
    protected string sumCondition;
    //operator1为操作符，operator11
    protected string operator1;
    protected string operator2;

    //存储在ini中的条件名,例如:condition1;
    public static Hashtable gAllCondition = new Hashtable();

    //是否是该条件名下的第一个过滤条件
    public bool bFirstSetCondition = false;
    public int iAndOr = 0;

    //value1操作符中的条件值，value2位于operator11后面的条件值（如果有的话）
    protected string value1;
    protected string value2;

    protected List<string> equalList;
    protected List<string> unEqualList;
    protected List<string> largerList;
    protected List<string> largEqualList;
    protected List<string> smallerList;
    protected List<string> smallEqualList;
    protected List<string> startList;
    protected List<string> unStartList;
    protected List<string> endList;
    protected List<string> unEndList;
    protected List<string> containList;
    protected List<string> unContainList;
    protected List<string> filterList;

    /// <summary>
    /// Upper-cases the keyword to find the list and compares attribute names lower-cased, so the
    /// lookup ignores case; the first match in list order wins, so a duplicate added later for the
    /// same attribute is never returned. Every stored condition needs a non-null AttrName, or the
    /// comparison throws.
    /// </summary>
    public static FilterCondition GetCondition(string objKeyWord, string attributeName)
    {
        if (string.IsNullOrEmpty(objKeyWord) || string.IsNullOrEmpty(attributeName))
            return null;

        List<FilterCondition> FCList = null;
        FilterCondition ret = null;

        if (gAllCondition.Contains(objKeyWord.ToUpper()))
        {
            FCList = (List<FilterCondition>)gAllCondition[objKeyWord.ToUpper()];

            for (int i = 0; i < FCList.Count; i++)
            {
                ret = FCList[i];
                if (ret != null && ret.AttrName.ToLower() == attributeName.ToLower())
                    return ret;
            }

            return null;
        }

        return null;
    }
    /// <summary>
    ///保存该表达式的条件列表
    /// </summary>
    /// <param name="objKeyWord">表达式名称</param>
    /// <returns></returns>
    public static bool SaveTempCondition(string objKeyWord,FilterCondition newCondition)
    {
        if (string.IsNullOrEmpty(objKeyWord) || newCondition == null)
            return false;

        List<FilterCondition> FCList = null;
        List<FilterCondition> ConditionList = null;

        // The FilterList getter never returns null, so only Count decides here. Conditions with
        // empty filters seen before the first non-empty one lose their first flag, and the new
        // condition is first only if none has filters. Example: existing [A empty, B with two
        // values] gives A false, stops at B, new false; existing [A empty] gives A false, new
        // true.
        if (gAllCondition.Contains(objKeyWord.ToUpper()))
        {
            FCList = (List<FilterCondition>)gAllCondition[objKeyWord.ToUpper()];

            bool bFirstCondition = true;

            if (FCList.Count > 0)
            {
                foreach (FilterCondition oneCondtion in FCList)
                {
                    if (oneCondtion.FilterList != null && oneCondtion.FilterList.Count > 0)
                    {
                        bFirstCondition = false;
                        break;
                    }
                    else
                        oneCondtion.bFirstSetCondition = false;

                   
                }
            }
            
            newCondition.bFirstSetCondition = bFirstCondition;
            FCList.Add(newCondition);
        }
        else
        {
            // A new keyword starts its own list, and its single entry is always the first set
            // condition.
            ConditionList = new List<FilterCondition>();
            ConditionList.Add(newCondition);
            newCondition.bFirstSetCondition = true;
            gAllCondition.Add(objKeyWord.ToUpper(), ConditionList);
        }

        return true;
    }

    /// <summary>
    /// Reading an empty type stores and returns "string", so the default sticks after the first
    /// read.
    /// </summary>
    public string Type
    {
        get
        {
            if (string.IsNullOrEmpty(type) == true)
                type = "string";
            return type;
        }
        set { type = value; }
    }

    public string AttrName
    {
        get 
        {
            return attrName;
        }
        set { attrName = value; }
    }
    public string Operator1
    {
        get
        {
            return operator1;
        }
        set { operator1 = value; }
    }
    public string Operator2
    {
        get
        {
            return operator2;
        }
        set { operator2 = value; }
    }
    public string Value1
    {
        get
        {
            return value1;
        }
        set { value1 = value; }
    }

    public string Value2
    {
        get { return value2; }
        set { value2 = value; }
    }

    public List<string> FilterList
    {
        // Created on first read, so callers can add values without a null check.
        get
        {
            if (filterList == null)
                filterList = new List<string>();
            return filterList;
        }
        set { filterList = value; }
    }

    public string SumCondition
    {
        get { return sumCondition; }
        set { sumCondition = value; }
    }

    /// <summary>
    /// Empties the filter values and operators but keeps Type, AttrName and iAndOr, so the
    /// condition can be reused for the same attribute; it always returns true.
    /// </summary>
    public bool ClearAllContion()
    {
        this.FilterList.Clear();
        this.Operator1 = "";
        this.Operator2 = "";
        this.Value1 = "";
        this.Value2 = "";
        this.SumCondition = "";
        this.bFirstSetCondition = false;

        return true;
    }
}

class TempFilter
{
    public string attrName;
    public string attrValue;
    public string valueType;
    /// <summary>
    /// Stores the three values as given, with no checks.
    /// </summary>
    public TempFilter(string name,string value,string type)
    {
        attrName = name;
        attrValue = value;
        valueType = type;
    }
}
