/*
 * Groups the numeric codes of the console protocol: command bytes, input request types, message
 * box ids and flags, host OS kinds and display modes.
 */
namespace Proxy.Mono.ClientSDK.PrxRC
{
	/*****************************************************************************
	* This file contains various definitions pertaining to protocol level
	* level interactions between the console handler graphics proxy and the
	* RJM client.
	*****************************************************************************/
	public class HostDef
	{
		/*****************************************************************************
		* Console Request types
		*
		* These are console commands which are submitted between a graphics
		* proxy and RJM client.
		*****************************************************************************/
		public enum Cmd
		{
			/// <summary>
			/// InboundHandlerDOS casts each opcode byte to this enum and throws for values it
			/// doesn't handle.
			/// </summary>
			CMD_ROWDATA 		= 0x00,
			CMD_SCROLLUP 		= 0x01,
			CMD_SCROLLDOWN 		= 0x02,
			CMD_EOS 			= 0x03,
			CMD_CURSORPOS 		= 0x80,
			CMD_CURSORMODE 		= 0x81,
			/// <summary>
			/// The three block data commands share one handler in InboundHandlerDOS, which skips
			/// their payload.
			/// </summary>
			CMD_BLOCKDATA 		= 0x10,
			/// <summary>
			/// Handled by skipping palette entries until an index byte with bit 0x80 set arrives.
			/// </summary>
			CMD_PAL_START 		= 0x11,
			CMD_PAL_END 		= 0xe0,
			CMD_BLOCKDATACGA 	= 0x13,
			CMD_BLOCKDATA256 	= 0x14,
			/// <summary>
			/// Both exec replies are rejected as stream corruption by InboundHandlerDOS.
			/// </summary>
			CMD_EXEC_ACK 		= 0x20,
			CMD_EXEC_DONE 		= 0x21,
			/// <summary>
			/// Carries a DOS_TEXTMODE record that sets up a new text screen.
			/// </summary>
			CMD_TEXTMODE 		= 0xf0,
			CMD_GRAPHICSMODE 	= 0xf1,
			CMD_DISPMODE 		= 0xfe,
			CMD_OSMODE 			= 0xff,	/* target provided host OS */
			CMD_SWITCH_WIN_TO_TEXT =	0x90,
			CMD_SWITCH_TEXT_TO_WIN =	0x91
		};

		/*****************************************************************************
		* Input Request types
		*
		* These are input requests which are submitted between a graphics
		* proxy and RJM client.
		*****************************************************************************/
		public enum InputRequest
		{
			/// <summary>
			/// Values are not contiguous; 9 to 16 are not defined here.
			/// </summary>
			REQ_KEYBD_EVENT 	= 0,
			REQ_MOUSE_EVENT 	= 1,
			REQ_EXEC_LAUNCH 	= 2,
			REQ_REBOOT 			= 3,
			REQ_DELAY 			= 4,
			REQ_SUPPRESS 		= 5,
			REQ_SCANCODE_EVENT  = 6,
			REQ_BLANKING 		= 7,	/* enable / disable blanking host display */
			REQ_EXEC_EXTRAINFO	= 8,
			REQ_WIN_KEYBD_EVENT = 17,
			REQ_WIN_MOUSE_EVENT = 18
		};

		/*****************************************************************************
		* Message identifiers
		*
		* These are message identification values sent to the Graphics Proxy when
		* inducing a message box rendering effect on the RJM client.
		*****************************************************************************/
		[System.Flags]
		public enum MessageId
		{
			MSGID_WAITINGFORPERMISSION  = 1,
			/// <summary>
			/// The low 12 bits hold the message id, and the high bits are option flags combined
			/// with it: MSGID_WAITINGFORPERMISSION | MSGBOX_ALLOW_OK is 0x10000001.
			/// </summary>
			MSGBOX_MESSAGEID_MASK       = 0xfff,
			MSGBOX_WAIT_FOR_CONNECT     = 0x40000000,
			MSGBOX_ALLOW_DISCONNECT     = 0x20000000,
			MSGBOX_ALLOW_OK             = 0x10000000
		};

		/*****************************************************************************
		* Host OS types
		*
		* These are the identifiers of the OSMode command data.
		*****************************************************************************/
		public enum OSMode
		{
			/// <summary>
			/// InboundHandlerDOS reads one of these after CMD_OSMODE: DOS keeps the current
			/// protocol, Windows and SSP2007 switch it, and OS_DOS_VM is rejected.
			/// </summary>
			OS_DOS          = 0,
			OS_WINDOWS      = 1,
			OS_DOS_VM       = 2,
			OS_SSP2007      = 3,
		}

		/*****************************************************************************
		* Display mode types
		*
		* These are the different display mode identifiers which can be issued from
		* the host KMVM engine, i.e. those commands preceded by CMD_DISPMODE.
		*****************************************************************************/
		public enum DisplayMode
		{
			/// <summary>
			/// MODE_GD takes the implicit value 1.
			/// </summary>
			MODE_TD = 0,
			MODE_GD,
		}
	};
}
