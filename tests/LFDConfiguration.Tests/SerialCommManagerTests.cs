/*
 * Tests SerialCommManager against an SBoxResponder at the other end of a pty pair. It covers
 * opening and closing the port, writing hex command frames, handing complete replies to
 * ComPortUpdateEvent, and the entries sent to AddTextLog. Replies are queued so that each test can
 * wait for them with a timeout. Dispose closes the port before it stops the responder.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using LEDDisplayManagement;
using LEDDisplayManagement.Helpers;
using Xunit;

namespace LFDConfiguration.Tests
{
    /// <summary>
    /// Drives SerialCommManager as MainWindow does, over a pty pair whose other end is an SBoxResponder.
    /// </summary>
    public class SerialCommManagerTests : IDisposable
    {
        /// <summary>
        /// Milliseconds to wait for a frame or reply, well above the responder's 300 ms gap between
        /// reply chunks.
        /// </summary>
        private const int Timeout = 5000;

        private readonly SBoxResponder device = new SBoxResponder();
        /// <summary>
        /// Baud rate, parity, stop bits and data bits as text, matching the responder's 9600 8N1
        /// port.
        /// </summary>
        private readonly SerialCommManager manager = new SerialCommManager("9600", "None", "One", "8");
        /// <summary>
        /// Every AddTextLog entry in arrival order, so tests can compare the whole sequence.
        /// </summary>
        private readonly List<(LogType, string, Brush)> log = new List<(LogType, string, Brush)>();
        private readonly BlockingCollection<byte[]> replies = new BlockingCollection<byte[]>();

        public SerialCommManagerTests()
        {
            manager.AddTextLog += (type, msg, color) => { lock (log) { log.Add((type, msg, color)); } };
            // The buffer is the manager's own; keep the reply's bytes as they were when it was handed on.
            manager.ComPortUpdateEvent += buffer => replies.Add(buffer.ToArray());
        }

        public void Dispose()
        {
            // The port is closed only if it is still open, since some tests close it themselves or
            // never open it.
            if (manager.GetPortStatus())
            {
                manager.ClosePort();
            }
            device.Dispose();
        }

        private byte[] NextReply()
        {
            // Fails the test if no reply is handed on within Timeout.
            Assert.True(replies.TryTake(out byte[] reply, Timeout), "no reply was handed on");
            return reply;
        }

        // Network mode as OpenClick sends it, for set ID 1.
        private void SendNetworkMode()
        {
            Assert.True(manager.OpenPort(device.PortName, 1));
            // Sends the frame AA 1B 01 02 85 01 A4, where the checksum 0xA4 is the low byte of
            // 1B+01+02+85+01 = 164, written as the hex text ByteToHex makes of it.
            manager.WriteData(ConversionHelper.ByteToHex(SBoxResponder.Frame(0x1B, 0x01, 0x85, 0x01)));
        }

        [Fact]
        public void OpenPort_ThenClosePort_LogsEach_AndWritesNothingOnceClosed()
        {
            Assert.True(manager.OpenPort(device.PortName, 1));
            Assert.True(manager.GetPortStatus());
            Assert.True(manager.ClosePort());
            Assert.False(manager.GetPortStatus());
            // A write after closing must add no log entry, and the two-entry assertion below
            // proves it.
            manager.WriteData(ConversionHelper.ByteToHex(SBoxResponder.Frame(0x1D, 0x01, 0x01)));

            // Open and close each log exactly one black Communications entry.
            Assert.Equal(new[]
            {
                (LogType.Communications, device.PortName + " Opened", Brushes.Black),
                (LogType.Communications, device.PortName + " Closed", Brushes.Black)
            }, log);
        }

        // Network mode (ACK), and Apply with its 16 octets (NAK, which MainWindow shows as a failure).
        [Theory]
        [InlineData(0x41, new byte[] { 0x85, 0x01 })]
        [InlineData(0x4E, new byte[] { 0x82, 192, 168, 0, 10, 255, 255, 255, 0, 192, 168, 0, 1, 8, 8, 8, 8 })]
        public void WriteData_SendsTheFrame_AndTheReplyReachesComPortUpdateEvent(byte ack, byte[] data)
        {
            // 0x41 makes the responder acknowledge; 0x4E is any other value and so a NAK.
            device.Ack = ack;
            byte[] frame = SBoxResponder.Frame(0x1B, 0x01, data);
            Assert.True(manager.OpenPort(device.PortName, 1));
            manager.WriteData(ConversionHelper.ByteToHex(frame));

            // The responder must receive the frame byte for byte.
            Assert.True(device.Frames.TryTake(out byte[] sent, Timeout));
            Assert.Equal(frame, sent);
            // MainWindow reads the ack at [4], the command at [5] and the sub-command at [6].
            byte[] reply = SBoxResponder.Frame(0xFF, 0x01, ack, 0x1B, data[0]);
            // The reply is 8 bytes (4 header, 3 data, 1 checksum), and only that many are compared
            // because the handed-on buffer can run past the frame.
            Assert.Equal(reply, NextReply().Take(reply.Length));
            // The sent frame is logged in green and the reply in blue, both as hex text.
            Assert.Equal(new[]
            {
                (LogType.Communications, device.PortName + " Opened", Brushes.Black),
                (LogType.MDCCommands, ConversionHelper.ByteToHex(frame), Brushes.Green),
                (LogType.MDCCommands, ConversionHelper.ByteToHex(reply).Trim(), Brushes.Blue)
            }, log);
        }

        [Fact]
        public void SplitReply_IsHandedOnOnlyWhenComplete()
        {
            // With set ID 1, AA FF 01 alone would sum to 0x100 and so match the zero padding after it.
            device.Chunks = reply => new[] { reply.Take(3).ToArray(), reply.Skip(3).ToArray() };
            // The reply now arrives as two writes 300 ms apart, and only the joined frame may be
            // handed on.
            SendNetworkMode();

            // Exactly one reply is expected: AA FF 01 03 41 1B 85 plus its checksum.
            Assert.Equal(SBoxResponder.Frame(0xFF, 0x01, 0x41, 0x1B, 0x85), NextReply().Take(8));
        }

        [Fact]
        public void Reply_WithWrongChecksum_IsRefused_AndAReplyIsNotHandedOnAgainByStrayBytes()
        {
            // The responder writes a copy with its checksum byte raised by one, then the correct
            // reply, then one stray zero byte.
            device.Chunks = reply =>
            {
                byte[] spoiled = reply.ToArray();
                spoiled[7]++;
                return new[] { spoiled, reply, new byte[] { 0x00 } };
            };
            SendNetworkMode();

            // The spoiled copy is refused, so the first reply handed on is the correct one.
            Assert.Equal(SBoxResponder.Frame(0xFF, 0x01, 0x41, 0x1B, 0x85), NextReply().Take(8));
            // Answered is released only after all three chunks are written. The sleep gives the
            // manager time to process the stray byte, which must not hand the reply on again.
            Assert.True(device.Answered.Wait(Timeout));
            Thread.Sleep(500);
            Assert.Empty(replies);
        }

        [Fact]
        public void OpenPort_OnAPortThatDoesNotExist_ReturnsFalse_AndLogsTheErrorInRed()
        {
            // socat created only its two links, so this name does not exist.
            Assert.False(manager.OpenPort(device.PortName + "-missing", 1));
            Assert.False(manager.GetPortStatus());

            // Only the text's presence is checked; its wording is not fixed.
            var (type, text, color) = Assert.Single(log);
            Assert.Equal(LogType.Communications, type);
            Assert.False(string.IsNullOrWhiteSpace(text));
            Assert.Same(Brushes.Red, color);
        }
    }
}
