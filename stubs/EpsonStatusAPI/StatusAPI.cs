// Stand-in for Epson's StatusAPI (com.epson.pos.driver): opens a status monitor on a TM printer reached at "host[:port]" (port 9100 by default) and exchanges DirectIO bytes (ESC/POS) with it.
using System;
using System.Net.Sockets;

namespace com.epson.pos.driver
{
    public enum OpenType
    {
        StatusMonitor,
        Driver
    }

    public enum ErrorCode
    {
        Success = 0,
        ErrorNotOpened = 1,
        ErrorNotFound = 2,
        ErrorTimeout = 3,
        ErrorIO = 4
    }

    public enum ASB
    {
        Closed,
        Online,
        Offline
    }

    public class StatusAPI
    {
        private const int DefaultPort = 9100;
        private TcpClient _client;

        public bool IsValid
        {
            get { return _client != null && _client.Connected; }
        }

        public ASB Status { get; private set; }

        public ErrorCode OpenMonPrinter(OpenType type, string printerName)
        {
            CloseMonPrinter();
            // The name is read as host[:port] and the open type is ignored, so the printer is
            // reached over a plain TCP connection; Epson's StatusAPI instead opens a printer
            // installed through its driver, by that printer's name.
            var host = printerName;
            var port = DefaultPort;
            var colon = printerName.LastIndexOf(':');
            if (colon > 0)
            {
                host = printerName.Substring(0, colon);
                port = int.Parse(printerName.Substring(colon + 1));
            }
            try
            {
                _client = new TcpClient();
                _client.Connect(host, port);
                Status = ASB.Online;
                return ErrorCode.Success;
            }
            catch (Exception)
            {
                _client = null;
                Status = ASB.Offline;
                return ErrorCode.ErrorNotFound;
            }
        }

        /// <summary>
        /// Sends the command bytes and reads the printer's reply into readBuffer, waiting at most
        /// timeout milliseconds.
        /// </summary>
        public ErrorCode DirectIOEx(byte[] command, ref byte[] readBuffer, int timeout, bool nullTerminate, int option)
        {
            if (!IsValid)
                return ErrorCode.ErrorNotOpened;
            try
            {
                var stream = _client.GetStream();
                stream.Write(command, 0, command.Length);
                _client.ReceiveTimeout = timeout;
                var read = stream.Read(readBuffer, 0, readBuffer.Length);
                return read > 0 ? ErrorCode.Success : ErrorCode.ErrorIO;
            }
            catch (System.IO.IOException)
            {
                return ErrorCode.ErrorTimeout;
            }
        }

        public ErrorCode CloseMonPrinter()
        {
            if (_client != null)
            {
                _client.Close();
                _client = null;
            }
            Status = ASB.Closed;
            return ErrorCode.Success;
        }
    }
}
