using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System;

namespace BRASATEC.Desktop.Console.ConsoleExtensions
{

    /// <summary>
    /// Every member depends on a live console, so the class is kept out of coverage.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class ConsoleExtensions
    {
        /// <summary>
        /// Native identifier for the standard output device; GetStdHandle returns the handle the
        /// cursor calls act on.
        /// </summary>
        private const Int32 STD_OUTPUT_HANDLE = -11;

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr GetStdHandle(Int32 nStdHandle);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern Int32 GetConsoleCursorInfo(IntPtr hConsoleOutput,
           ref CONSOLE_CURSOR_INFO lpConsoleCursorInfo);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern Int32 SetConsoleCursorInfo(IntPtr hConsoleOutput,
           ref CONSOLE_CURSOR_INFO lpConsoleCursorInfo);

        /// <summary>
        /// Layout must match the native cursor-info structure, a DWORD size then a BOOL visible
        /// flag, both 32-bit, so the fields stay in this order and width.
        /// </summary>
        struct CONSOLE_CURSOR_INFO
        {
            public UInt32 Size;
            public UInt32 Visible;
        }

        /// <summary>
        /// Write a string out to the console at a co-ordinate unconstrained
        /// by window size/line wrap.
        /// </summary>
        /// <param name="x">x-axis position to write. zero is the left edge.</param>
        /// <param name="y">y-axis position to write. zero is the top edge.</param>
        /// <param name="strFormat">Format, like string.Format()</param>
        /// <param name="aoArgs">Format args, like string.Format()</param>
        public static void Write(Int32 x, Int32 y, String strFormat, params Object[] aoArgs)
        {
            // Moving the cursor first makes the text start at (x, y); the cursor is left after the
            // last character written.
            System.Console.SetCursorPosition(x, y);
            // Arguments go through Console.Write's composite formatting, so braces in strFormat
            // are read as placeholders.
            System.Console.Write(strFormat, aoArgs);
        }
        /// <summary>
        /// Clear any keypresses waiting in the KeyAvailable buffer.
        /// </summary>
        public static void ClearKeyBuffer()
        {
            while (System.Console.KeyAvailable) System.Console.ReadKey(true);
        }
        /// <summary>
        /// Show or hide the Console Cursor.
        /// </summary>
        /// <param name="show">True to show or shown, false to hide.</param>
        public static void ShowCursor(bool show)
        {
            //Get a pointer to the console output.
            var hConsoleOutput = GetStdHandle(STD_OUTPUT_HANDLE);
            //Create a default CursorInfo struct
            var oCursorInfo = new CONSOLE_CURSOR_INFO();
            //Get the current info
            GetConsoleCursorInfo(hConsoleOutput, ref oCursorInfo);
            //Set the visible parameter of the struct
            oCursorInfo.Visible = (UInt32)(show ? 1 : 0);
            //Write the info back
            SetConsoleCursorInfo(hConsoleOutput, ref oCursorInfo);
        }
        /// <summary>
        /// Get cursor position.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void GetCursorPosition(ref Int32 x, ref Int32 y)
        {
            // Both values are in buffer cells, zero-based from the top-left corner.
            x = System.Console.CursorLeft;
            y = System.Console.CursorTop;
        }
    }
}
