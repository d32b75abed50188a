// Stand-in for the host's API (Autodesk.DesignScript.Runtime): not the real host, only the
// attributes that the node library uses.
using System;

namespace Autodesk.DesignScript.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter)]
    public class DefaultArgumentAttribute : Attribute
    {
        public DefaultArgumentAttribute(string argument) { }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class SupressImportIntoVMAttribute : Attribute
    {
    }
}
