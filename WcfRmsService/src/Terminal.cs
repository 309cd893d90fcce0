/*
 * A data contract that carries a single serialized string property, tr.
 */
using System.Runtime.Serialization;

namespace WcfRmsService
{
    [DataContract]
    public class Terminal
    {

        [DataMember]
        public string tr
        {
            get;
            set;
        }

    }
}
