/*
 * Converts between hex text and byte arrays in both directions. HexToByte turns a spaced or
 * unspaced hex string into bytes two characters at a time, and ByteToHex produces uppercase,
 * space-separated hex text for logging.
 */
using System;
using System.Linq;
using System.Text;

namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// Helper class to convert bytes to hex and hex to bytes and more
    /// </summary>
    class ConversionHelper
    {
        #region conversion helper functions to convert from one another

        /// <summary>
        /// Converts Hex string to bytes
        /// </summary>
        /// <param name="msg"></param>
        /// <returns>Converted Hex string of bytes</returns>
        internal static byte[] HexToByte(string msg)
        {
            //remove any spaces from the string ... 
            msg = msg.Replace(" ", "");

            //create a byte array the length of the string divided by 2 ...
            byte[] comByte = new byte[msg.Length / 2];

            // Spaces have been removed first, so "0A 1b" becomes "0A1b" and yields {0x0A, 0x1B}.
            // An odd length makes the final Substring throw ArgumentOutOfRangeException, and
            // non-hex characters make Convert.ToByte throw FormatException.
            for (int i = 0; i < msg.Length; i += 2)
            {
                //convert each set of 2 characters to a byte and add to the array ...
                comByte[i / 2] = (byte)Convert.ToByte(msg.Substring(i, 2), 16);
            }

            return comByte;
        }

        /// <summary>
        /// Converts bytes to Hex string
        /// used only to log the command and response
        /// Just forloop can be used...
        /// </summary>
        /// <param name="comByte">Converted string</param>
        /// <returns></returns>
        internal static string ByteToHex(byte[] comByte)
        {
            // Reserves three characters per byte: two hex digits plus a space.
            StringBuilder hexText = new StringBuilder(comByte.Length * 3);

            foreach (byte b in comByte)
            {
                // Pads each byte to two digits and adds a trailing space, e.g. {0x0A, 0xFF} gives
                // "0A FF " with a space at the end. An empty array gives an empty string.
                hexText.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));
            }

            return hexText.ToString().ToUpper();
        }
        #endregion
    }
}
