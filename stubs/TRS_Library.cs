// Stand-in for the TRS_Library namespace: ShopMenu imports it and uses nothing from it.
namespace TRS_Library
{
	internal static class NamespaceMarker { }
}
