namespace Proxy.Mono.ClientSDK.PrxRC
	{
	/// <summary>
	/// Reference : MouseEvents eventing https://msdn.microsoft.com/en-us/library/windows/desktop/ms646241(v=vs.85).aspx
	/// </summary>
	public enum XButton
		{
		/// <summary>
		/// equivalent Virtual-Key (VK_) Code: VK_XBUTTON1
		/// </summary>
		XBUTTON1 = 0x0001,

		/// <summary>
		/// equivalent Virtual-Key (VK_) Code: VK_XBUTTON2
		/// </summary>
		XBUTTON2 = 0x0002
		}
	}
