// Stand-in for the Compact Framework designer's Microsoft.CompactFramework.Design attributes,
// which the desktop forms designer reads from the design-time assemblies (parts 008 and 010).
using System;

namespace Microsoft.CompactFramework.Design
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DesktopCompatibleAttribute : Attribute
    {
        private readonly bool desktopCompatible;

        public DesktopCompatibleAttribute(bool desktopCompatible)
        {
            this.desktopCompatible = desktopCompatible;
        }

        public bool DesktopCompatible
        {
            get { return desktopCompatible; }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ToolboxBitmapAttribute : Attribute
    {
        public ToolboxBitmapAttribute(string imageName)
        {
        }
    }
}
