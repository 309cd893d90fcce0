using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WcfRmsService
{
    /// <summary>
    /// Parameters of a date-range net position request, in the order UpdatefromDatabase.UpdateNetposDtrng takes them.
    /// </summary>
    [DataContract]
    public class dtrngparam
    {
        [DataMember] public DateTime fromdt { get; set; }
        [DataMember] public DateTime dtto { get; set; }
        [DataMember] public DateTime exp { get; set; }
        [DataMember] public DateTime futurerate { get; set; }
        [DataMember] public string reptype { get; set; }
        [DataMember] public bool DatabseRefresh { get; set; }
        [DataMember] public List<string> client { get; set; }
    }
}
