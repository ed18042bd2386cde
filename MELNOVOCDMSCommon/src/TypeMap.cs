/*
 * Holds a metadata type name, a class ID and a Hashtable of property mappings as plain get/set
 * values, with no validation or copying. PropertyMapHash stays null until a caller assigns a
 * table, so readers must check for null first.
 */
using System;
using System.Collections;

namespace MELNOVO.CDMS.Common
{
    /// <summary>
    /// SJ类型元数据名称
    /// </summary>
    public class TypeMap
    {
        /// <summary>
        /// 类型元数据名称
        /// </summary>
        private string type ;

        /// <summary>
        /// ClassID
        /// </summary>
        private string classID;

        /// <summary>
        /// 映射表
        /// </summary>
        private Hashtable hPropertyMap = null;

        /// <summary>
        /// 类型元数据名称
        /// </summary>
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }

        /// <summary>
        /// 类型ID
        /// </summary>
        public string ClassID
        {
            get
            {
                return classID;
            }
            set
            {
                classID = value;
            }
        }

        /// <summary>
        /// 属性映射Hash表
        /// </summary>
        public Hashtable PropertyMapHash
        {
            get
            {
                // Returns the same Hashtable instance that was assigned, so changes made through
                // it are seen by every holder of this TypeMap.
                return hPropertyMap;
            }
            set
            {
                hPropertyMap = value;
            }
        }
    }
}
