/*
 * Splits the byte stream from a remote communicator into whole frames, each running from STX
 * through ETX plus the checksum byte after it. ReadFrame pulls chunks of up to 8192 bytes until
 * BreakIntoFrames has queued a frame, and on later calls it hands out frames already queued before
 * reading again. A frame cut by a chunk boundary carries over between reads in
 * _partiallyReadFrame. When a chunk ends exactly on ETX, _nextReadStartsWithChecksum makes the
 * first byte of the next chunk complete the frame.
 */
using System;
using System.Collections.Generic;

namespace CyvoFen.OrderEntry.PmsManagement.Fidelio
{
    internal class FidelioFrameReader
    {
        private const int BUFFER_SIZE = 8192;
        private const byte STX = (byte)'\x2';
        private const byte ETX = (byte)'\x3';

        private readonly IRemoteCommunicator _tcpClient;
        /// <summary>
        /// Bytes of the frame in progress, or null when no frame is open. BreakIntoFrames uses this
        /// to choose between continuing a frame and searching for a new STX.
        /// </summary>
        private byte[] _partiallyReadFrame;
        /// <summary>
        /// Set when the stored partial frame already ends in ETX and only its checksum byte is
        /// still missing.
        /// </summary>
        private bool _nextReadStartsWithChecksum;
        private readonly byte[] _readBuffer = new byte[BUFFER_SIZE];
        /// <summary>
        /// A single chunk can hold several frames, and the extra ones wait here to be returned
        /// before any further read.
        /// </summary>
        private readonly Queue<byte[]> _completedFramesToEmit = new Queue<byte[]>();

        public FidelioFrameReader(IRemoteCommunicator tcpClient)
        {
            this._tcpClient = tcpClient;
        }

        public byte[] ReadFrame()
        {
            if (this._completedFramesToEmit.Count > 0)
            {
                return this._completedFramesToEmit.Dequeue();
            }

            int readResult;
            // A Read result of 0 or less ends the loop as a closed connection. A partial frame
            // still held at that point is not returned.
            while ((readResult = this._tcpClient.Read(this._readBuffer, 0, BUFFER_SIZE)) > 0)
            {
                this.BreakIntoFrames(this._readBuffer, 0, readResult);

                if (this._completedFramesToEmit.Count > 0)
                {
                    return this._completedFramesToEmit.Dequeue();
                }
            }

            if (this._completedFramesToEmit.Count > 0)
            {
                return this._completedFramesToEmit.Dequeue();
            }

            throw new InvalidOperationException("Connection to Fidelio closed, no more frames available.");
        }

        // Given a buffer containing a series of bytes, break it into distinct Fidelio frames
        // Take into account a partially read Fidelio frame from previous reads (store that in 'partiallyReadFrame')
        // Take into account a partially read Fidelio frame from current data (store that in 'partiallyReadFrame')
        private void BreakIntoFrames(byte[] buffer, int offset, int count)
        {
            int indexSTX;
            int indexETX;

            do
            {
                // Continuing a frame from an earlier chunk: there is no STX search, and bytes are
                // appended up to that frame's ETX.
                if (this._partiallyReadFrame != null)
                {
                    if (this._nextReadStartsWithChecksum)
                    {
                        // Only the checksum was missing, so the chunk's first byte closes the
                        // frame and scanning resumes one byte later. If that byte was the whole
                        // chunk, count drops to 0 and the loop ends.
                        this.StorePartialFrame(buffer, offset, 1);
                        this._completedFramesToEmit.Enqueue(this._partiallyReadFrame);
                        this._partiallyReadFrame = null;
                        this._nextReadStartsWithChecksum = false;

                        offset++;
                        count--;
                    }
                    else
                    {
                        indexETX = Array.FindIndex(buffer, offset, count, b => b == ETX);
                        if (indexETX == -1)
                        {
                            this.StorePartialFrame(buffer, offset, count);
                            break;
                        }

                        // An ETX in the chunk's last byte leaves the checksum for the next chunk.
                        if (indexETX == offset + count - 1) // -1 since index is 0 based
                        {
                            this.StorePartialFrame(buffer, offset, count);
                            this._nextReadStartsWithChecksum = true;
                            break;
                        }

                        // The frame ends one byte past ETX. With offset 0 and ETX at 5, the
                        // checksum is at 6, bytes 0 to 6 (7 bytes) are appended, and scanning
                        // resumes at 7.
                        var equalOrGreaterThanCheckSumIndex = indexETX + 1;
                        this.StorePartialFrame(buffer, offset, equalOrGreaterThanCheckSumIndex - offset + 1);

                        this._completedFramesToEmit.Enqueue(this._partiallyReadFrame);
                        this._partiallyReadFrame = null;

                        var nextPossibleSTXIndex = equalOrGreaterThanCheckSumIndex + 1;
                        count -= (nextPossibleSTXIndex - offset);
                        offset = nextPossibleSTXIndex;
                    }
                }
                else
                {
                    // Bytes before STX are skipped. A chunk with no STX at all throws, even if it
                    // holds only bytes that fall between frames.
                    indexSTX = Array.FindIndex(buffer, offset, count, b => b == STX);
                    if (indexSTX == -1)
                    {
                        throw new InvalidOperationException("Fidelio protocol error - Did not find an STX");
                    }

                    // Number of bytes from STX to the end of the chunk, which is all that can
                    // belong to this frame.
                    var newFrameCount = count - (indexSTX - offset);

                    indexETX = Array.FindIndex(buffer, indexSTX, newFrameCount, b => b == ETX);
                    if (indexETX == -1)
                    {
                        this.StorePartialFrame(buffer, indexSTX, newFrameCount);
                        break;
                    }

                    if (indexETX == offset + count - 1) // -1 since index is 0 based
                    {
                        this.StorePartialFrame(buffer, indexSTX, newFrameCount);
                        this._nextReadStartsWithChecksum = true;
                        break;
                    }

                    // Include checksum byte as well
                    var equalOrGreaterThanCheckSumIndex = indexETX + 1;
                    // Example: a 10-byte chunk STX,'A','B',ETX,cs,STX,... at offset 0 gives
                    // indexETX 3, the checksum at 4 and innerCount 5. Then count becomes 5 and
                    // offset 5, so the next pass starts at the second STX.
                    var innerCount = equalOrGreaterThanCheckSumIndex - (indexSTX) + 1;
                    this.StorePartialFrame(buffer, indexSTX, innerCount);

                    this._completedFramesToEmit.Enqueue(this._partiallyReadFrame);
                    this._partiallyReadFrame = null;

                    var nextPossibleSTXIndex = equalOrGreaterThanCheckSumIndex + 1;
                    count -= (nextPossibleSTXIndex - offset);
                    offset = nextPossibleSTXIndex;
                }
            }  while (count > 0);
        }

        /// <summary>
        /// Copies count bytes into a new frame, or grows the existing array and appends them, so a
        /// frame split over several reads is rebuilt in order.
        /// </summary>
        private void StorePartialFrame(byte[] buffer, int offset, int count)
        {
            if (this._partiallyReadFrame == null)
            {
                // Fresh partial frame
                this._partiallyReadFrame = new byte[count];
                Array.Copy(buffer, offset, this._partiallyReadFrame, 0, count);
            }
            else
            {
                // Resizing partial frame, additional data received
                var oldLength = this._partiallyReadFrame.Length;
                var newLength = oldLength + count;
                Array.Resize(ref this._partiallyReadFrame, newLength);
                Array.Copy(buffer, offset, this._partiallyReadFrame, oldLength, count);
            }
        }
    }
}
