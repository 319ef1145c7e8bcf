/*
 * Reads a recording stored as two files: a text index with one line per record, and a binary data
 * file holding the records' bytes back to back. Each GetSynchronizationData call takes the next
 * index line, then reads the byte count that line names from the current data position. Both files
 * must therefore list records in the same order. A null result ends the sequence.
 */
using System;
using System.IO;
using Privovex.Models.Playback;

namespace Privovex.BroadcastRoom.Common
{
    internal class PlaybackFileReader : IDisposable
    {
        private readonly FileStream dataReader;
        private readonly StreamReader indexReader;

        public PlaybackFileReader(string indexFile, string dataFile)
        {
            indexReader = File.OpenText(indexFile);
            dataReader = File.OpenRead(dataFile);
        }

        public void Dispose()
        {
            if (indexReader != null)
            {
                indexReader.Close();
            }
            if (dataReader != null)
            {
                dataReader.Close();
            }
        }

        public Tuple<PlaybackIndex, byte[]> GetSynchronizationData()
        {
            var indexData = indexReader.ReadLine();
            // End of file, or an empty line anywhere in the index, ends playback.
            if (string.IsNullOrEmpty(indexData))
            {
                return null;
            }
            var playbackDataInfo = GetPlaybackDataInfo(indexData);
            var data = new byte[playbackDataInfo.DataLength];
            dataReader.Read(data, 0, playbackDataInfo.DataLength);
            return new Tuple<PlaybackIndex, byte[]>(playbackDataInfo, data);
        }

        private PlaybackIndex GetPlaybackDataInfo(string indexData)
        {
            // Fields are separated by spaces. For example, '300 <type> 12' gives offset 300, a
            // Synchronization value parsed with Enum.Parse, and 12 data bytes. A missing or
            // non-numeric field throws.
            var items = indexData.Split(' ');

            var info = new PlaybackIndex
                {
                    Offset = int.Parse(items[0]),
                    Type = (Synchronization) Enum.Parse(typeof (Synchronization), items[1]),
                    DataLength = int.Parse(items[2])
                };
            return info;
        }
    }
}
