/*
 * One code/description pair, as CDMS.DividStrToCodeDescList splits an attribute value.
 */
using System;

namespace MELNOVO.CDMS.Server
{
    [Serializable]
    public class CodeDesc
    {
        public string Code = "";
        public string Desc = "";
    }
}
