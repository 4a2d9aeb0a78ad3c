// Stand-in for the AdvancedInspector library: the inspector attribute that the scripts use.
using System;

namespace AdvancedInspector
{
    public sealed class DescriptorAttribute : Attribute
    {
        public DescriptorAttribute(string name) { }
    }
}
