// Stand-in for JsonFx.Json's JsonIgnoreAttribute (outside code): a member the JSON writer and reader skip.
using System;

namespace JsonFx.Json
{
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class JsonIgnoreAttribute : Attribute
    {
    }
}
