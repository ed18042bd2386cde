/*
 * Groups a PacketDocType with one main file name and a list of attached file names, and the list
 * starts empty.
 */
using System;
using System.Collections.Generic;

namespace MELNOVO.CDMS.Server
{
    /// <summary>
    /// 文档类型对象
    /// </summary>
    [Serializable]
    public class PackDocEntry : MarshalByRefObject
    {
        public PacketDocType type;
        public string mainFile;
        public List<string> attachFiles= new List<string>();
    }

}
