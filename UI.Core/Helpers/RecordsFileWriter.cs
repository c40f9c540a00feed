/*
 * Writes received record bytes into a new file and reports progress through
 * OnTransmissionStateChanged. The constructor creates or truncates the file and raises Started.
 * Each Write appends the bytes, counts the records they hold and raises Running with a percentage.
 * Save flushes and closes the writer and raises Finished. Calls must follow that order, because
 * the writer is closed after Save.
 */
using System.IO;
using System.Linq;
using log4net;
using Jalterex.Firmware.Events;
using Jalterex.Firmware.Conventions;

namespace UI.Core.Helpers
{
    public class RecordsFileWriter
    {
        #region Variables.

        private readonly BinaryWriter _writer;
        private readonly long _recordsCount;
        /// <summary>
        /// Running total across all Write calls, so progress accumulates instead of restarting with
        /// each buffer.
        /// </summary>
        private long _downloadedRecords;

        private static readonly ILog Log = LogManager.GetLogger(typeof(RecordsFileWriter));

        /// <summary>
        /// The empty delegate lets the event be raised without a null check, even when nobody has
        /// subscribed.
        /// </summary>
        public event TransmissionEventHandler OnTransmissionStateChanged = delegate { };

        #endregion

        #region Constructor.

        public RecordsFileWriter(FileInfo fileInfo, long recordsCount)
	    {
            _writer = new BinaryWriter(fileInfo.Create());
            _recordsCount = recordsCount;
            OnTransmissionStateChanged(this, new TransmissionEventArgs(TransmissionState.Started, TransmissionType.Upload, 0));
	    }

        #endregion

        #region Public methods.

        public void Write(byte[] bytes)
        {
            _writer.Write(bytes, 0, bytes.Length);
            UpdateProgress(bytes);
        }

        public void Save()
        {
            Log.DebugFormat("Saving records file.");

            _writer.Flush();
            _writer.Close();
            OnTransmissionStateChanged(this, new TransmissionEventArgs(TransmissionState.Finished, TransmissionType.Upload, 0));
        }

        #endregion

        #region Auxiliary methods.

        private void UpdateProgress(byte[] bytes)
        {
            // Walks the buffer one record at a time. Four count bytes each skip themselves plus
            // count×2, ×3, ×5 and ×9 bytes, then 26 more bytes lead to the next record. For
            // example, counts 1,0,0,0 from index 26 move the index to 29, 30, 31 and then
            // 32+26=58, and one record is counted. A buffer must end on a record boundary, or
            // reading a count past the end throws.
            int index = 26;

            while (index < bytes.Count())
            {
                var IOMode8Count = bytes.Skip(index).Take(1).ToArray()[0];
                index = index + (IOMode8Count * 2) + 1;
                var IOMode16Count = bytes.Skip(index).Take(1).ToArray()[0];
                index = index + (IOMode16Count * 3) + 1;
                var IOMode32Count = bytes.Skip(index).Take(1).ToArray()[0];
                index = index + (IOMode32Count * 5) + 1;
                var IOMode64Count = bytes.Skip(index).Take(1).ToArray()[0];
                index = index + (IOMode64Count * 9) + 1 + 26;

                _downloadedRecords += 1;
            }

            Log.DebugFormat("--> Received records {0} of {1}", _downloadedRecords, _recordsCount);
            // Computed in double; for example, 3 of 12 records gives 25. It is capped at 100 below
            // in case more records are counted than expected.
            int percentage = (int)((_downloadedRecords * 100) / (double)_recordsCount);

            OnTransmissionStateChanged(this, new TransmissionEventArgs(TransmissionState.Running, TransmissionType.Upload, percentage <= 100 ? percentage : 100));
        }

        #endregion
    } // RecordsFileWriter class ending.
}
