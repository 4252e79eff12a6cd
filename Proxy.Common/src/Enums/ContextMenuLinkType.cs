/*
 * Context menu link kinds, text, URL or script, valued 0 to 2.
 */
namespace Proxy.Common.Enums
{
    public enum ContextMenuLinkType
    {
        Text = 0,
        Url,
        Javascript
    }
}
