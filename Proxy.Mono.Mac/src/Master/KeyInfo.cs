/*
 * Pairs a key's two codes with a list of modifier keys, each itself a KeyInfo.
 */
using AppKit;

namespace Proxy.Mono.Mac.Master
{
    public struct KeyInfo
    {
        public int ScanCode;
        public int WinKeyCode;
        public KeyInfo[] Modifiers;
    }
}
