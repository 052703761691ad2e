// Stand-in for the CriWare audio middleware namespace (not here). Audio.cs only names the namespace.
namespace CriWare
{
    internal static class CriWareStandIn { }
}
