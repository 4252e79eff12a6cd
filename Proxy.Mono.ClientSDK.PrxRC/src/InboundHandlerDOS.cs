/*
 * Reads console commands one at a time from the host stream and applies them to a TextHostScreen
 * drawn on a PrxGraphicsDisplay. Each InterpretNextCommand call consumes one opcode byte and
 * exactly that command's payload, so the stream stays aligned for the next call even when the data
 * is ignored. A text screen exists only after CMD_TEXTMODE or CMD_GRAPHICSMODE; before that,
 * screen commands are read and dropped. The return value is ScreenProtocol.DOS unless a CMD_OSMODE
 * names another protocol.
 */
using System;
using System.IO;
using Proxy.Mono.Utility.SymeVio;

namespace Proxy.Mono.ClientSDK.PrxRC
{
	/// <summary>
	/// Dos screen driver.
	/// </summary>
	public class InboundHandlerDOS :
		InboundHandler
	{
		/// <summary>
		/// Wraps the inbound stream once; every command is read through it.
		/// </summary>
		private BinaryReader reader;
		private PrxGraphicsDisplay display;
		private TextHostScreen textScreen;
		/// <summary>
		/// Last text mode received; its column count sizes each CMD_ROWDATA row.
		/// </summary>
		private DOSProtocol.DOS_TEXTMODE textMode;
	
		public InboundHandlerDOS(Stream InStream, PrxGraphicsDisplay Display)
		{
			Debug.Log.WriteInfo(Logger.TRACE_SIH, "InboundHandlerDOS construct");
			this.reader = new BinaryReader(InStream);
			this.display = Display;
			// Null until the host sends a mode command.
			this.textScreen = null;
		}

		public ScreenProtocol InterpretNextCommand()
		{
			ScreenProtocol ret = ScreenProtocol.DOS;
			HostDef.Cmd opcode;
			
			// Any byte value casts to the enum; values not listed fall to the default case and
			// throw.
			opcode = (HostDef.Cmd)this.reader.ReadByte();

			Debug.Log.WriteInfo(
				Logger.TRACE_SIH,
				"InboundHandlerDOS.InterpretNextCommand: opcode = {0} [{1:x}]",
				opcode.ToString(),
				opcode );

			switch (opcode)
			{
				case HostDef.Cmd.CMD_ROWDATA:
				{
					// Row data is sized from the text mode, so without a nonzero column count its
					// length is unknown and the stream can't be parsed further.
					if( this.textMode.ncols == 0 )
					{
						throw new StreamCorruptException("InboundHandlerDOS.InterpretNextCommand: Row data has zero column count");
					}

					DOSProtocol.DOS_ROWDATA rd = new DOSProtocol.DOS_ROWDATA(this.textMode.ncols);
					rd.Deserialize(this.reader);

					// The row bytes are read before this check, so the stream stays aligned when
					// no screen exists.
					if(this.textScreen != null)
					{
						this.textScreen.PutRow(rd.row, rd.data, 0, this.textScreen.Columns);
					}
					break;
				}
				case HostDef.Cmd.CMD_SCROLLUP:
				{
					// A single byte, so at most 255 lines per command.
					uint lines = (uint) this.reader.ReadByte();
					if(this.textScreen != null)
						this.textScreen.ScrollUp(lines);
					break;						
				}
				case HostDef.Cmd.CMD_SCROLLDOWN:
				{
					uint lines = (uint) this.reader.ReadByte();
					if(this.textScreen != null)
						this.textScreen.ScrollDown(lines);
					break;						
				}
				case HostDef.Cmd.CMD_EOS:
				{
					if(this.textScreen != null)
						this.textScreen.EndOfScreen();
					break;						
				}
				case HostDef.Cmd.CMD_CURSORPOS:
				{
					byte row = this.reader.ReadByte();
					byte col = this.reader.ReadByte();
					if(this.textScreen != null)
						this.textScreen.PutCursorPosition(row, col);
					break;						
				}
				case HostDef.Cmd.CMD_CURSORMODE:
				{
					// BinaryReader reads the two bytes little-endian.
					UInt16 cmode = this.reader.ReadUInt16();
					if(this.textScreen != null)
						this.textScreen.PutCursorMode(cmode);
					break;						
				}
				case HostDef.Cmd.CMD_PAL_START:
				{
					// Each index byte without bit 0x80 is followed by 4 skipped bytes, and an
					// index with that bit set ends the list: 0x01, four bytes, 0x80 consume 6
					// bytes after the opcode.
					byte cindex = this.reader.ReadByte();
					while((cindex & 0x80) == 0){
						this.reader.ReadBytes(4);
						cindex = this.reader.ReadByte();
					}
					break;						
				}
				case HostDef.Cmd.CMD_BLOCKDATA:
				case HostDef.Cmd.CMD_BLOCKDATACGA:
				case HostDef.Cmd.CMD_BLOCKDATA256:
				{
					// A 4-byte header whose last two bytes give the payload length in machine byte
					// order; the payload is then skipped at most 4 bytes at a time, so an amount
					// of 10 reads 4, 4 and 2.
					UInt16 amount = (UInt16)BitConverter.ToUInt16(
						this.reader.ReadBytes(4), 
						2);
						
					while(amount != 0)
					{
						this.reader.ReadBytes((int)Math.Min(amount, (UInt16)4));
						amount -= (UInt16)Math.Min(amount, (UInt16)4);
					}						
					break;						
				}
				case HostDef.Cmd.CMD_EXEC_ACK:
				{
					throw new StreamCorruptException("InboundHandlerDOS.InterpretNextCommand: CMD_EXEC_ACK not supported");
				}
				case HostDef.Cmd.CMD_EXEC_DONE:
				{
					throw new StreamCorruptException("InboundHandlerDOS.InterpretNextCommand: CMD_EXEC_DONE not supported");
				}
				case HostDef.Cmd.CMD_TEXTMODE:
				{
					this.textMode = new DOSProtocol.DOS_TEXTMODE();
					this.textMode.Deserialize(this.reader);

					// Check textmode is valid
					if( textMode.ncols <= 0 ||
						textMode.ncols > 160 ||
						textMode.nrows <= 0 ||
						textMode.nrows > 160 )
					{
						// Throw exception
						throw new StreamCorruptException(
							string.Format(
								"Text mode invalid columns or rows: ncols={0} nrows={1}",
								textMode.ncols,
								textMode.nrows ) );
					}

					// Replaces any earlier screen; the check above keeps its size within 160 by
					// 160.
					this.textScreen = new TextHostScreen(this.display, this.textMode.mode, this.textMode.ncols, this.textMode.nrows);
					break;
				}
				case HostDef.Cmd.CMD_GRAPHICSMODE:
				{
					// The 7 payload bytes are ignored; a fixed 80 by 25 screen in mode 3 shows a
					// notice instead of the graphics.
					this.reader.ReadBytes(7);
					this.textScreen = new TextHostScreen(this.display, 3, 80, 25);
					Debug.Log.WriteDebug(Logger.TRACE_SIH, "InboundHandlerDOS.InterpretNextCommand: setting DOS GRAPHICS SCREEN");
					this.textScreen.PutMessage(0,0,15, "The Host screen is currently in a graphics mode.");
					this.textScreen.EndOfScreen();
					break;
				}
				case HostDef.Cmd.CMD_OSMODE:
				{
					// The byte is matched against the OSMode values below.
					HostDef.OSMode os_mode = (HostDef.OSMode)this.reader.ReadByte();
					if(os_mode == HostDef.OSMode.OS_DOS)
					{
						Debug.Log.WriteInfo(Logger.TRACE_SIH, "InboundHandlerDOS.InterpretNextCommand: Got CMD_OSMODE = OS_DOS\n");
					}
					else if(os_mode == HostDef.OSMode.OS_WINDOWS)
					{
						Debug.Log.WriteInfo(Logger.TRACE_SIH, "InboundHandlerDOS.InterpretNextCommand: Got CMD_OSMODE = OS_WINDOWS - switching to Windows mode\n");
						// Only the return value changes; this handler's state stays as it was.
						ret = ScreenProtocol.Windows;
					}
					else if(os_mode == HostDef.OSMode.OS_SSP2007)
					{
						Debug.Log.WriteInfo(Logger.TRACE_SIH, "InboundHandlerDOS.InterpretNextCommand: Got CMD_OSMODE = OS_SSP2007 - switching to Simplified Screen Protocol mode\n");
						ret = ScreenProtocol.UMSC;
					}
					else // Unimplemented OS mode
					{
						// OS_DOS_VM and unknown values end here.
						throw new Transport.PrxNetClient.UnsupportedScreenDataProtocolError();
					}
					break;
				}
				default:
				{
					// The message shows the opcode in hex.
					throw new StreamCorruptException(string.Format("Console protocol: unknown opcode {0:x} not supported!\n", opcode));
				}
			}
			return ret;
		}
	}
}
