/*
 * Manages one SerialPort. OpenPort applies the settings strings kept from construction and opens
 * the named port, and WriteData turns hex text into bytes and writes them. The DataReceived
 * handler gathers incoming chunks in RecievedBuffer until a frame with a valid checksum is
 * present, logs it, hands it to ComPortUpdateEvent and resets the fill count. Both events are
 * invoked without a null check, so each needs a subscriber before the port is used. DataReceived
 * runs on a SerialPort worker thread, so both events can fire off the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Windows.Media;
using LEDDisplayManagement.Helpers;
using LEDDisplayManagement.ViewModel;


namespace LEDDisplayManagement
{
    internal class SerialCommManager
    {
        private enum TransmissionType
        {
            Text,
            Hex
        }

        private string BaudRate { get; set; }
        private string Parity { get; set; }
        private string StopBits { get; set; }
        private string DataBits { get; set; }
        private string PortName { get; set; }
        private TransmissionType CurrentTransmissionType { get; set; }
        private int ID { get; set; }

        /// <summary>
        /// Receives the whole 250-byte RecievedBuffer rather than just the frame; a frame's length
        /// is byte 3 plus 5.
        /// </summary>
        public delegate void ComPortUpdateEventHandler(byte[] recievedBuffer);
        public event ComPortUpdateEventHandler ComPortUpdateEvent;

        public delegate void ComPortMessageEventHandler(LogType logType, string msg, Brush color);
        public event ComPortMessageEventHandler AddTextLog;

        private SerialPort comPort = new SerialPort();

        /// <summary>
        /// The settings are parsed only in OpenPort, so a bad baud rate or enum name shows up there
        /// as a logged error and a false result; StopBits and Parity must be member names such as
        /// "One" and "None".
        /// </summary>
        public SerialCommManager(
            string baud = "9600",
            string par = "None",
            string sBits = "One",
            string dBits = "8")
        {
            BaudRate = baud;
            Parity = par;
            StopBits = sBits;
            DataBits = dBits;

            comPort.DataReceived += new SerialDataReceivedEventHandler(ComDataReceivedEventHandler);
            CurrentTransmissionType = TransmissionType.Hex;
        }

        public void WriteData(string msg)
        {
            // Writes are dropped without a log entry while the port is closed.
            if (comPort.IsOpen == false)
            {
                return;
            }
            switch (CurrentTransmissionType)
            {
                case TransmissionType.Text:
                    if (!(comPort.IsOpen))
                        comPort.Open();
                    comPort.Write(msg);
                    AddTextLog(LogType.MDCCommands, msg, Brushes.Green);
                    break;
                case TransmissionType.Hex:
                    try
                    {
                        // Convert the user's string of hex digits (ex: B4 CA) to a byte array
                        byte[] newMsg = ConversionHelper.HexToByte(msg);

                        // Send the user's data that's currently being typed in the message box.
                        comPort.Write(newMsg, 0, newMsg.Length);

                        // Show the user the hex that's about to be sent
                        AddTextLog(LogType.MDCCommands, ConversionHelper.ByteToHex(newMsg).ToString(), Brushes.Green);
                    }
                    catch (FormatException err)
                    {
                        // Only FormatException is caught and logged; other exceptions from the
                        // conversion or from Write reach the caller.
                        AddTextLog(LogType.Communications, err.Message, Brushes.Red);
                    }
                    break;
            }
        }

        public bool GetPortStatus()
        {
            return comPort.IsOpen;
        }

        public bool OpenPort(string name = "COM1", int id = 1)
        {
            PortName = name;
            ID = id;

            try
            {
                // An already open port is closed first, so calling OpenPort again switches ports
                // or settings; any failure in parsing or opening is logged in red and returns
                // false.
                if (comPort.IsOpen)
                {
                    comPort.Close();
                }
                comPort.BaudRate = Int32.Parse(BaudRate);
                comPort.DataBits = Int32.Parse(DataBits);
                comPort.StopBits = (StopBits)Enum.Parse(typeof(StopBits), StopBits);
                comPort.Parity = (Parity)Enum.Parse(typeof(Parity), Parity);
                comPort.PortName = PortName;

                // The 4000 ms timeout applies to blocking reads; the handler reads only
                // BytesToRead bytes.
                comPort.ReadTimeout = 4000;

                comPort.Open();
                AddTextLog(LogType.Communications, PortName + " Opened", Brushes.Black);
                return true;
            }
            catch (Exception err)
            {
                AddTextLog(LogType.Communications, err.Message, Brushes.Red);

                return false;
            }
        }

        public bool ClosePort()
        {
            comPort.Close();
            AddTextLog(LogType.Communications, comPort.PortName + " Closed", Brushes.Black);
            return true;
        }

        private void ComDataReceivedEventHandler(object sender, SerialDataReceivedEventArgs e)
        {
            switch (CurrentTransmissionType)
            {
                // The DataReceived method is sometimes triggered before the 
                // sender has finished constructing the packet.  This results 
                // in a partial packet.  We don't want to process a partial packet.
                case TransmissionType.Hex:
                    // Reads just what has arrived, which may be part of a frame, more than one
                    // frame or nothing.
                    int bytes = comPort.BytesToRead;
                    byte[] buffer = new byte[bytes];
                    comPort.Read(buffer, 0, bytes);
                    ProcessRecievedPacket(buffer);
                    String outString = "";
                    // Checks the accumulated buffer, not this chunk alone, so a frame split across
                    // several events is delivered once its checksum byte arrives.
                    if (ValidateCommand())
                    {
                        outString = ConversionHelper.ByteToHex(RecievedBuffer.Take(packetLength).ToArray()).ToString().Trim();
                        AddTextLog(LogType.MDCCommands, outString, Brushes.Blue);
                        ComPortUpdateEvent(RecievedBuffer);
                        // A delivered reply is not delivered again; later chunks start a new one.
                        packetLength = 0;
                    }
                    break;
                default:
                    String recvString = comPort.ReadExisting();
                    AddTextLog(LogType.MDCCommands, recvString, Brushes.Blue);
                    break;
            }
        }

        /// <summary>
        /// Count of bytes currently held in RecievedBuffer; 0 means the next chunk is stored from
        /// index 0.
        /// </summary>
        private int packetLength = 0;
        public byte[] RecievedBuffer = new byte[250];

        /// <summary>
        /// A chunk beginning AA FF replaces the buffer contents whether or not it is complete; a
        /// complete one is byte 3 plus 5 long, e.g. 7 bytes for two data bytes. Any other chunk is
        /// appended after packetLength. Chunks that would push the total past 250 bytes are dropped
        /// without a log entry.
        /// </summary>
        private void ProcessRecievedPacket(byte[] bytes)
        {
            bool isCompletePacket = false;
            bool isStartPacket = false;

            if (bytes.Count() >= 2)
            {
                if (bytes[0] == 0xAA && bytes[1] == 0xFF)
                {
                    isStartPacket = true;
                    if (bytes.Count() >= 4)
                    {
                        byte paramLen = bytes[3];
                        if (bytes.Count() == paramLen + 5)
                        {
                            isCompletePacket = true;
                        }
                    }
                }
            }

            if (isCompletePacket == false)
            {
                if (isStartPacket == true)
                {
                    if (bytes.Length <= 250)
                    {
                        packetLength = 0;

                        Array.Clear(RecievedBuffer, 0, RecievedBuffer.Length);
                        bytes.CopyTo(RecievedBuffer, 0);
                        packetLength = bytes.Length;
                    }
                }
                else
                {
                    // Stray bytes with no frame in progress are stored from index 0 too;
                    // ValidateCommand rejects them unless byte 0 is 0xAA, and they stay until an
                    // AA FF chunk replaces them.
                    if (bytes.Length + packetLength <= 250)
                    {
                        bytes.CopyTo(RecievedBuffer, packetLength);
                        packetLength = packetLength + bytes.Length;
                    }
                }
            }
            else
            {
                if (bytes.Length <= 250)
                {
                    packetLength = 0;
                    Array.Clear(RecievedBuffer, 0, RecievedBuffer.Length);
                    bytes.CopyTo(RecievedBuffer, 0);
                    packetLength = bytes.Length;
                }
            }
        }

        /// <summary>
        /// A packet is valid only once its checksum byte, at index paramLen + 4, has arrived and
        /// matches the sum of indexes 1 to paramLen + 3.
        /// </summary>
        private bool ValidateCommand()
        {
            bool valid = true;

            if (RecievedBuffer.Length >= 5)
            {
                // Only byte 0 is checked as the header; byte 1 does not have to be 0xFF here.
                if (RecievedBuffer[0] == 0xAA)
                {
                    int paramLen = RecievedBuffer[3];
                    // E.g. AA FF 01 02 d1 d2 cs has paramLen 2 and its checksum at index 6, so it
                    // needs packetLength of at least 7; extra bytes after the checksum do not make
                    // it invalid.
                    if ((paramLen + 4) < packetLength)
                    {
                        byte checksum = RecievedBuffer[paramLen + 4];
                        if (CalculateCheckSum(RecievedBuffer, (paramLen + 4)) != checksum)
                        {
                            valid = false;
                        }
                    }
                    else
                    {
                        valid = false;
                    }
                }
                else
                {
                    valid = false;
                }
            }
            else
            {
                valid = false;
            }
            return valid;
        }

        /// <summary>
        /// Low byte of the sum of fields[1] to fields[nLength - 1], leaving out the header at index
        /// 0, which is the same rule CommandBuilder uses; e.g. FF 01 02 10 20 sums to 306, giving
        /// 0x32.
        /// </summary>
        private byte CalculateCheckSum(byte[] fields, int nLength)
        {
            byte checksum = 0;
            for (int nIndex = 1; nIndex < nLength; nIndex++)
            {
                checksum = (byte)(checksum + fields[nIndex + 0]);
            }
            return checksum;
        }
    }
}
