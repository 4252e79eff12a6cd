/*
 * Keeps a row-major grid of character and attribute cells for a text-mode screen and hands it to a
 * graphics display to render. Rows arrive as byte pairs, character first and then attribute,
 * through PutRow, PutMessage or the scroll methods, which all go through SetRow; GetRow turns a
 * row back into the same byte-pair layout. EndOfScreen logs a dump of the grid, then pushes the
 * grid to the display and renders it, so changes appear only after it is called.
 */
using Proxy.Mono.Transport.PrxNetClient;
using System;

namespace Proxy.Mono.ClientSDK.PrxRC
{
    class TextHostScreen
    {
        private uint totalColumns;
        private uint totalRows;
        private uint cursorHeight;
        private PrxGraphicsDisplay display;
        private DOSProtocol.CHARATTR[] screenData;
        private bool[] dirtyWorkRows;

        public TextHostScreen(PrxGraphicsDisplay Display, byte Mode, byte NumberOfColumns, byte NumberOfRows)
        {
            totalColumns = NumberOfColumns;
            totalRows = NumberOfRows;
            display = Display;
            cursorHeight = ModeToHeight(Mode);
            // Cell (r, c) is stored at index r * totalColumns + c.
            screenData = new DOSProtocol.CHARATTR[totalRows * totalColumns];
            dirtyWorkRows = new bool[totalRows];
            display.SetTextMode(NumberOfRows, NumberOfColumns);
        }

        public void PutRow(uint Row, byte[] Data, uint StartColumn, uint NumberOfColumns)
        {
            SetRow(Row, Data, StartColumn, NumberOfColumns);
        }

        public uint Columns
        {
            get { return totalColumns; }
        }

        public uint Rows
        {
            get { return totalRows; }
        }

        public void EndOfScreen()
        {
            string szroworigin = "";
            for (int r = 0; r < totalRows; r++)
            {
                for (int c = 0; c < totalColumns; c++)
                {
                    char ch = (char)screenData[r * totalColumns + c].ch;
                    byte atr = screenData[r * totalColumns + c].attr;
                    if (ch == 0)
                        ch = '.';
                    // Each cell is written as its character and a two-digit hex attribute, e.g.
                    // 'A' with 0x07 gives "A[07]", and zero characters print as '.'.
                    szroworigin += string.Format("{0}[{1:x2}]", ch, atr);
                }
                szroworigin += "\n";
            }
            Debug.Log.WriteInfo(0x800000UL, "{0}", szroworigin);
            display.SetTextScreenData(screenData);
            display.Render();
        }

        public void ScrollUp(uint row)
        {
            // Copies the next row up; on the last row GetRow returns null and SetRow does nothing.
            // Scrolling a region takes one call per row, going top-down, so each source row is
            // read before it is overwritten.
            SetRow(row, GetRow(row + 1), 0, totalColumns);
        }

        public void ScrollDown(uint row)
        {
            // For row 0, row - 1 wraps to uint.MaxValue under C#'s default unchecked arithmetic;
            // GetRow rejects that value, so the screen is left unchanged.
            SetRow(row, GetRow(row - 1), 0, totalColumns);
        }

        public void PutCursorPosition(byte Row, byte Column)
        {
        }

        public void PutCursorMode(ushort CurosrMode)
        {
        }

        public void PutMessage(uint Row, uint StartColumn, byte Attribute, string Msg)
        {
            // Caps the message at 80 characters to fit the 160-byte buffer of pairs; e.g. "Hi"
            // with 0x1F becomes 'H',0x1F,'i',0x1F and Length 2, so only two columns are written.
            uint Length = (uint)Math.Min(80, Msg.Length);
            byte[] TextData = new byte[160];
            for (int i = 0; i < Length; i++)
            {
                TextData[i * 2] = (byte)Msg[i];
                TextData[i * 2 + 1] = Attribute;
            }
            PutRow(Row, TextData, StartColumn, Length);
        }

        private uint ModeToHeight(byte mode)
        {
            // The result is never less than 1.
            return Math.Max(1u, (mode & 255u) - (uint)(mode >> 8 & 255));
        }

        private void SetRow(uint Row, byte[] Data, uint StartColumn, uint ColumnsToCopy)
        {
            if (Data == null)
                return;
            // Out-of-range input is dropped silently rather than raising an error.
            if (Row >= totalRows || StartColumn >= totalColumns)
                return;
            // Clamps the count to the row's end: with 80 columns, start 70 and 20 requested, only
            // 10 columns are written.
            if (ColumnsToCopy > totalColumns - StartColumn)
                ColumnsToCopy = totalColumns - StartColumn;
            DOSProtocol.CHARATTR CharAttr = new DOSProtocol.CHARATTR();
            uint Index = Row * totalColumns + StartColumn;
            // Stops at whichever runs out first, the data's complete byte pairs or the clamped
            // column count; a trailing odd byte is ignored.
            for (int i = 0; i + 1 < Data.Length && i < ColumnsToCopy * 2; i += 2)
            {
                CharAttr.ch = Data[i];
                CharAttr.attr = Data[i + 1];
                screenData[Index++] = CharAttr;
            }
            dirtyWorkRows[Row] = true;
        }

        private byte[] GetRow(uint Row)
        {
            // Returning null here is what lets the scroll methods skip rows outside the grid.
            if (Row >= totalRows)
                return null;
            byte[] RowData = new byte[totalColumns * 2];
            for (uint c = 0; c < totalColumns; c++)
            {
                DOSProtocol.CHARATTR CharAttr = screenData[Row * totalColumns + c];
                RowData[c * 2] = (byte)CharAttr.ch;
                RowData[c * 2 + 1] = (byte)CharAttr.attr;
            }
            return RowData;
        }
    }
}
