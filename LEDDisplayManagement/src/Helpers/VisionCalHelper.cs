using System;
using System.Collections.Generic;
using System.Globalization;
using LEDDisplayManagement.Calibration;

namespace LEDDisplayManagement.Helpers
{
    /// <summary>
    /// That class is responsible for controling the link between the web page for the calibration and the Vel. Basically, decode
    /// the end user data.
    /// </summary>
    public static class VisionCalHelper
    {
        /// <summary>
        /// Function to call first to decode the data.
        /// </summary>
        /// <param name="requestData">web request data in the form including information</param>
        /// <returns>decoded string of the data</returns>
        public static string HandleRequest(string requestData)
        {
            Queue<byte> receivedBytes = new Queue<byte>(100);
            string[] byteStringArray = requestData.Split(',');
            foreach (string byteString in byteStringArray)
            {
                receivedBytes.Enqueue((byte)int.Parse(byteString, CultureInfo.CurrentCulture));
            }

            return ParseCommand(receivedBytes);
        }

        /// <summary>
        /// Method to parse continuous data to commands and length.
        /// </summary>
        /// <param name="receivedBytes">receivedBytes data in a queue</param>
        /// <returns>the string received as an answer to the user</returns>
        // Method is too large, but it needs to do what it does, any attempt to simplfy it results in poorer code.
        private static string ParseCommand(Queue<byte> receivedBytes)
        {
            SerialDecodeState decodeState = SerialDecodeState.WaitingForSignature;
            LEDCommands receivedCommand = LEDCommands.InitializeDisplay;
            uint lengthByteCount = 0;
            int processedByteCount = 0;

            // LengthValue should be defined in the terms of uint, but working issues forced this to not be the case
            int lengthValue = 0;

            // The checksum calculation should really be unsigned, the built in casting operations when doing addition should result in a rollover
            byte checksum = 0;
            byte[] payload = new byte[receivedBytes.Count];
            byte[] receivedHeader = new byte[3];
            byte[] receivedLength = new byte[3];

            // Loop through each byte received and decode it to true format, if something goes wrong return an error
            while (receivedBytes.Count > 0)
            {
                byte currentByte = receivedBytes.Dequeue();

                switch (decodeState)
                {
                    case SerialDecodeState.WaitingForSignature:
                        // Add the byte to the received packet header
                        receivedHeader[processedByteCount] = currentByte;

                        // Add this byte to the checksum
                        if (processedByteCount == 0)
                        {
                            checksum = currentByte;
                        }
                        else
                        {
                            checksum += currentByte;
                        }

                        // Advance to the next byte, if signature is complete, verify the result
                        processedByteCount++;
                        if (processedByteCount == 3)
                        {
                            // The expected header is 0xF1 0xFF 0xF2, if not, return an error
                            if (receivedHeader[0] == 0xF1 && receivedHeader[1] == 0xFF && receivedHeader[2] == 0xF2)
                            {
                                decodeState = SerialDecodeState.WaitingForCommand;
                                processedByteCount++;
                            }
                            else
                            {
                                return "ERROR: Invalid Signature";
                            }
                        }

                        break;
                    case SerialDecodeState.WaitingForCommand:
                        checksum += currentByte; // Add the byte to the decoded checksum
                        receivedCommand = (LEDCommands)currentByte; // Read the current byte an interpret it as a command
                        switch (receivedCommand)
                        {
                            case LEDCommands.InitializeDisplay:
                            case LEDCommands.KillDisplay:
                            case LEDCommands.SetDisplaySection:
                            case LEDCommands.SetDisplaySectionRGB:
                            case LEDCommands.WriteCoefficientsToFlashNotification:
                            case LEDCommands.WriteSerialNumber:
                            case LEDCommands.WriteCorrectionDate:
                            case LEDCommands.WriteTargetInformation:
                            case LEDCommands.SendScreenInformation:
                            case LEDCommands.SetDotCorrectionData:
                            case LEDCommands.SetCorrectionMethod:
                            case LEDCommands.VersionCheck:
                            case LEDCommands.SetDotCorrectionDataWithGear:
                            case LEDCommands.FirstTimeIterationSeparator:
                                lengthByteCount = 1; // These commands will have payload length of 1 byte
                                decodeState = SerialDecodeState.WaitingForLength;
                                break;
                            case LEDCommands.WriteCoefficientsToVideoController:
                                lengthByteCount = 3; // These commands will have payload length of 3 bytes
                                decodeState = SerialDecodeState.WaitingForLength;
                                break;
                            case LEDCommands.SetupSections:
                                lengthByteCount = 2; // This command will have a payload of 2 bytes
                                decodeState = SerialDecodeState.WaitingForLength;
                                break;
                            default:
                                ViewModel.ApplicationVM.Instance.MonitorWindowVM.AddLogItem(ViewModel.MonitorWindowVM.LogType.Communications, string.Empty, "Unknown command: " + currentByte.ToString(), true, true);
                                return "ERROR: Unknown Command";
                        }

                        processedByteCount = 0;
                        break;
                    case SerialDecodeState.WaitingForLength:
                        checksum += currentByte; // Add the byte to the decoded checksum
                        receivedLength[processedByteCount] = currentByte; // Add this data to the payload length
                        processedByteCount++;

                        // When all bytes for the length that this command has were received
                        if (processedByteCount == lengthByteCount)
                        {
                            switch (lengthByteCount)
                            {
                                case 1:
                                    lengthValue = receivedLength[0];
                                    lengthValue -= 6;
                                    break;
                                case 2:
                                    lengthValue = (receivedLength[0] << 8) + receivedLength[1];
                                    lengthValue -= 7;
                                    break;
                                default:
                                    lengthValue = (receivedLength[0] << 16) + (receivedLength[1] << 8) + receivedLength[2];
                                    lengthValue -= 8;
                                    break;
                            }

                            processedByteCount = 0;

                            // Commands that have no payload just go to waiting for checksum state, the other commands to waiting for data state.
                            if (lengthValue == 0)
                            {
                                decodeState = SerialDecodeState.WaitingForChecksum;
                            }
                            else
                            {
                                decodeState = SerialDecodeState.WaitingForData;
                            }
                        }

                        break;
                    case SerialDecodeState.WaitingForData:
                        checksum += currentByte; // Add the byte to the decoded checksum
                        payload[processedByteCount] = currentByte; // Add the data to the payload
                        processedByteCount++;

                        // If all data was received, change state to waiting for checksum
                        if (processedByteCount == lengthValue)
                        {
                            decodeState = SerialDecodeState.WaitingForChecksum;
                        }

                        break;
                    case SerialDecodeState.WaitingForChecksum:
                        byte expectedChecksum = currentByte;

                        if (checksum == expectedChecksum)
                        {
                            // If parsing of the packet is complete and checksum matches, request the execution of this command
                            return CalibrationHelper.ExecuteCommand(receivedCommand, payload);
                        }
                        else
                        {
                            return "ERROR: Invalid Checksum";
                        }
                }
            }

            return "ERROR: Received data could not be parsed";
        }
    }
}
