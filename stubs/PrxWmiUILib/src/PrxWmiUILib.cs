// Stand-in for the PrxWmiUILib COM type library (the WMI browser pane), which 023's AxPrxWmiUI wraps:
// the interfaces, events interface and enums the wrapper uses, with its members only. COM can't run
// under Mono and no control implements these here; they let the wrapper compile. Enum values aren't
// known: only the names callers use are declared.
using PRXCMNLib;

namespace PrxWmiUILib
{
    public enum PrxWmiUIFilter
    {
    }

    public interface IPrxWmiUI2
    {
        IProxyVersion Version { get; }
        IProxyCustomization customization { get; set; }
        string workstationID { get; }
        int splitterPos { get; set; }
        PrxWmiUIFilter columnFilter { get; set; }
        int canDisplayByColumns { get; }
        int displayByColumns { get; set; }
        int canFilterDisplay { get; }
        void attachWbemLocator(object punkWbemLocator, string strNetworkResource, string strUser, string strPassword, string strAuthority);
        void attachPrxHA(object punkPrxHA);
        void refresh();
    }

    public interface _PrxWmiUIEvents
    {
        void onUpdateUI(int dispid);
    }
}
