// Stand-ins for framework namespaces the program imports but takes nothing from: each only has to exist.
namespace Agilent.BasebandStudio.Runtime
{
    internal static class NamespaceMarker { }
}

namespace Agilent.BasebandStudio.Framework.DSP
{
    internal static class NamespaceMarker { }
}

namespace Agilent.BasebandStudio.ComponentModel
{
    internal static class NamespaceMarker { }
}

namespace Agilent.BasebandStudio.ComponentModel.Specialized
{
    internal static class NamespaceMarker { }
}

namespace Agilent.BasebandStudio.Toolkit
{
    internal static class NamespaceMarker { }
}
