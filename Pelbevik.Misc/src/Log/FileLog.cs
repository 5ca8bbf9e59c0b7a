namespace Pelbevik.Misc.Log
{
    using System;
    using System.IO;
    using System.Text;


    /// <summary>
    /// 테스트등의 로그를 남기기 위한 Class입니다.
    /// </summary>
    public static class FileLog
    {
        /// <summary>
        /// 로그 남길 때 시간등을 지정하도록 하는 Enumerator
        /// </summary>
        public enum DateFilter
        {
            /// <summary>
            /// 날짜/시간 표시 안함
            /// </summary>
            Nothing,
            /// <summary>
            /// 날짜만
            /// </summary>
            Date,
            /// <summary>
            /// 시간만
            /// </summary>
            Time,
            /// <summary>
            /// 날짜/시간 모두
            /// </summary>
            Date_N_Time,
        }

        /// <summary>
        /// 로그의 기본 파일이름
        /// </summary>
        public const string DEFAULT_FILENAME = "\\Pelbevik_Log.txt";

        private static string strFileName = DEFAULT_FILENAME;
        private static bool bCreateNew = false;
        private static DateFilter eFilter = DateFilter.Nothing;


        /// <summary>
        /// 파일 로그를 남깁니다.
        /// </summary>
        /// <param name="File">로그를 남길 파일 이름</param>
        /// <param name="Log">로그(문자열)</param>
        /// <param name="Filter">날짜/시간 Filter 옵션</param>
        /// <param name="CreateNew">파일 새로 작성 여부</param>
        public static void WriteLogLine(string File, string Log, DateFilter Filter, bool CreateNew)
        {
            strFileName = File;
            eFilter = Filter;
            bCreateNew = CreateNew;
            WriteLogLine(Log);
            bCreateNew = false;
        }

        /// <summary>
        /// 파일 로그를 남깁니다.
        /// </summary>
        /// <param name="Log">로그(문자열)</param>
        public static void WriteLogLine(string Log)
        {
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {
                string strTemp;

                if (bCreateNew)
                {
                    fs = new FileStream(strFileName, FileMode.Create);
                }
                else
                {
                    fs = new FileStream(strFileName, FileMode.Append);
                }
                sw = new StreamWriter(fs, Encoding.Unicode);

                strTemp = "";
                switch (eFilter)
                {
                    case DateFilter.Date:
                        strTemp += string.Format("[{0}] ", System.DateTime.Now.ToString("yyyy-MM-dd"));
                        break;
                    case DateFilter.Time:
                        strTemp += string.Format("[{0}] ", System.DateTime.Now.ToString("HH:mm:ss"));
                        break;
                    case DateFilter.Date_N_Time:
                        strTemp += string.Format("[{0}] ", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        break;
                }
                strTemp += Log;

                sw.WriteLine(strTemp);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Close the writer and underlying file.
                if (sw != null) sw.Close();
                if (fs != null) fs.Close();
            }
        }

        /// <summary>
        /// 파일 로그를 남깁니다.
        /// </summary>
        /// <param name="File">로그를 남길 파일 이름</param>
        /// <param name="Log">로그(문자열)</param>
        /// <param name="Filter">날짜/시간 Filter 옵션</param>
        /// <param name="CreateNew">파일 새로 작성 여부</param>
        public static void WriteLog(string File, string Log, DateFilter Filter, bool CreateNew)
        {
            strFileName = File;
            eFilter = Filter;
            bCreateNew = CreateNew;
            WriteLog(Log);
            bCreateNew = false;
        }

        /// <summary>
        /// 파일 로그를 남깁니다.
        /// </summary>
        /// <param name="Log">로그(문자열)</param>
        public static void WriteLog(string Log)
        {
            FileStream fs = null;
            StreamWriter sw = null;

            try
            {
                string strTemp;

                if (bCreateNew)
                {
                    fs = new FileStream(strFileName, FileMode.Create);
                }
                else
                {
                    fs = new FileStream(strFileName, FileMode.Append);
                }
                sw = new StreamWriter(fs, Encoding.Unicode);

                strTemp = "";
                switch (eFilter)
                {
                    case DateFilter.Date:
                        strTemp += string.Format("[{0}] ", System.DateTime.Now.ToString("yyyy-MM-dd"));
                        break;
                    case DateFilter.Time:
                        strTemp += string.Format("[{0}] ", System.DateTime.Now.ToString("HH:mm:ss"));
                        break;
                    case DateFilter.Date_N_Time:
                        strTemp += string.Format("[{0}] ", System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                        break;
                }
                strTemp += Log;

                sw.Write(strTemp);
            }
            catch (Exception)
            {
            }
            finally
            {
                // Close the writer and underlying file.
                if (sw != null)
                    sw.Close();

                if (fs != null)
                    fs.Close();
            }
        }
    }
}
