using System;
using System.Collections.Generic;

namespace MELNOVO.CDMS.Server
{
    /// <summary>A list of CDMS objects (CDMSObject.cobjectList).</summary>
    [Serializable]
    public class CDMSObjectList : List<CDMSObject>
    {
    }
}
