using System.Runtime.InteropServices;

namespace Pelbevik.Misc.Log
{
    /// <summary>
    /// WindowsCE에서의 Debug는 Retail상태(Release)로도 잘 동작하도록 하는 Class입니다.
    /// </summary>
    public class RetailMsg
    {
        [DllImport("coredll.dll", EntryPoint = "NKDbgPrintfW")]
        private static extern void _RetailMsg(string format, string message);

        private static void WriteMsg(bool condition, string message, bool useCategory, string category)
        {
            if (condition == false) return;
            if (useCategory == true)
            {
                _RetailMsg("%s", string.Format("{0}: {1}", category, message));
            }
            else
            {
                _RetailMsg("%s", string.Format("{0}", message));
            }
        }


        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="value">출력할 메세지</param>
        public static void Write(object value)
        {
            WriteMsg(true, value.ToString(), false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="message">출력할 메세지</param>
        public static void Write(string message)
        {
            WriteMsg(true, message, false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="value">출력할 객체</param>
        /// <param name="category">카테고리</param>
        public static void Write(object value, string category)
        {
            WriteMsg(true, value.ToString(), true, category);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="message">출력할 메세지</param>
        /// <param name="category">카테고리</param>
        public static void Write(string message, string category)
        {
            WriteMsg(true, message, true, category);
        }




        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="condition">출력여부</param>
        /// <param name="value">출력할 객체</param>
        public static void WriteIf(bool condition, object value)
        {
            WriteMsg(condition, value.ToString(), false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="condition">출력여부</param>
        /// <param name="message">출력할 메세지</param>
        public static void WriteIf(bool condition, string message)
        {
            WriteMsg(condition, message, false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="condition">출력여부</param>
        /// <param name="value">출력할 객체</param>
        /// <param name="category">카테고리</param>
        public static void WriteIf(bool condition, object value, string category)
        {
            WriteMsg(condition, value.ToString(), true, category);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="condition">출력여부</param>
        /// <param name="message">출력할 메세지</param>
        /// <param name="category">카테고리</param>
        public static void WriteIf(bool condition, string message, string category)
        {
            WriteMsg(condition, message, true, category);
        }




        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 줄바꿈합니다.
        /// </summary>
        public static void WriteLine()
        {
            WriteMsg(true, "\r\n", false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="value">출력할 객체</param>
        public static void WriteLine(object value)
        {
            WriteMsg(true, value.ToString() + "\r\n", false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="message">출력할 메세지</param>
        public static void WriteLine(string message)
        {
            WriteMsg(true, message + "\r\n", false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="value">출력할 객체</param>
        /// <param name="category">카테고리</param>
        public static void WriteLine(object value, string category)
        {
            WriteMsg(true, value.ToString() + "\r\n", true, category);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="message">출력할 메세지</param>
        /// <param name="category">카테고리</param>
        public static void WriteLine(string message, string category)
        {
            WriteMsg(true, message + "\r\n", true, category);
        }



        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="condition">출력여부</param>
        public static void WriteLineIf(bool condition)
        {
            WriteMsg(condition, "\r\n", false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="condition">출력여부</param>
        /// <param name="value">출력할 객체</param>
        public static void WriteLineIf(bool condition, object value)
        {
            WriteMsg(condition, value.ToString() + "\r\n", false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="condition">출력여부</param>
        /// <param name="message">출력할 메세지</param>
        public static void WriteLineIf(bool condition, string message)
        {
            WriteMsg(condition, message + "\r\n", false, string.Empty);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="condition">출력여부</param>
        /// <param name="value">출력할 객체</param>
        /// <param name="category">카테고리</param>
        public static void WriteLineIf(bool condition, object value, string category)
        {
            WriteMsg(condition, value.ToString() + "\r\n", true, category);
        }
        /// <summary>
        /// WindowsCE에서 Release상태의 Message(Messsage)창으로 출력합니다.
        /// </summary>
        /// <param name="condition">출력여부</param>
        /// <param name="message">출력할 메세지</param>
        /// <param name="category">카테고리</param>
        public static void WriteLineIf(bool condition, string message, string category)
        {
            WriteMsg(condition, message + "\r\n", true, category);
        }
    }
}
