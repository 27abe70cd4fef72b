// Stand-in for the CommonMP platform (HYSSOP tools): not the real product, only what the plug-ins call.
using System;
using System.IO;
using CommonMP.HYSSOP.CoreImpl.HSData;

namespace CommonMP.HYSSOP.CoreImpl.HSTools
{
    /// <summary>A text file read line by line.</summary>
    public class HySFile
    {
        public enum OPEN_MODE { Read, READ_ONLY = Read }
        public enum READ_WRITE_MODE { Text, FUNDAMENTAL = Text }
        public enum DIRECTORY_MODE { Absolute, FULL_PATH = Absolute }

        private readonly string m_sPath;
        private StreamReader m_csReader;

        public HySFile(string sPath) { m_sPath = sPath; }

        /// <summary>Opens the file for reading; a relative path is taken from the current directory.</summary>
        /// <returns>0, or -1 when the file can't be opened</returns>
        public long Open(OPEN_MODE eOpenMode, READ_WRITE_MODE eReadWriteMode, DIRECTORY_MODE eDirectoryMode)
        {
            if (!File.Exists(m_sPath))
            {
                return -1;
            }
            m_csReader = new StreamReader(m_sPath);
            return 0;
        }

        /// <summary>Reads the next line.</summary>
        /// <returns>-1 at the end of the file, else the characters read with the line's end</returns>
        public long ReadText(ref string sLine)
        {
            string sRead = m_csReader.ReadLine();
            if (sRead == null)
            {
                sLine = "";
                return -1;
            }
            sLine = sRead;
            return sRead.Length + 1;
        }

        /// <summary>Closes the file; a file that isn't open stays as it is.</summary>
        public void Close() { m_csReader?.Dispose(); }
    }

    public class HySCalendar
    {
        /// <summary>Makes an absolute time (UTC); year 0 stands for 1970, for a date that is only month and day.</summary>
        public static HySTime CreateTime(long lYear, long lMonth, long lDay, long lHour, long lMinute, long lSecond)
        {
            DateTime csDate = new DateTime((int)(lYear == 0 ? 1970 : lYear), (int)lMonth, (int)lDay, (int)lHour, (int)lMinute, (int)lSecond, DateTimeKind.Utc);
            return new HySTime((csDate - DateTime.UnixEpoch).TotalSeconds);
        }
    }
}
