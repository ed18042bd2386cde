using System.Collections;
using System.Collections.Generic;

namespace MELNOVO.CDMS.Common.PDFSign
{
    /// <summary>
    /// One entry of PDFSign.Config: the conditions under which it applies and the texts/images it stamps,
    /// each an element's attributes (lower-case keys) in a Hashtable.
    /// </summary>
    public class PDFConfig
    {
        public List<Hashtable> Condition = new List<Hashtable>();
        public List<Hashtable> Value = new List<Hashtable>();
    }
}
