// Stand-in for the Compact Framework's Microsoft.WindowsCE.Forms (MessageWindow and Message),
// which exists only on the device. A window registers with the device stand-in (libdevicestub.so):
// a message that the stand-in sends to its Hwnd reaches WndProc; a disposed window receives nothing.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Microsoft.WindowsCE.Forms
{
    /// <summary>
    /// The Compact Framework's Message also carries HWnd, LParam and Result, but this stub has only
    /// Msg and WParam. Dispatch drops lParam and always answers IntPtr.Zero.
    /// </summary>
    public struct Message
    {
        public int Msg;
        public IntPtr WParam;
    }

    public class MessageWindow : IDisposable
    {
        private delegate IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("coredll.dll", EntryPoint = "StubSetWindowProc")]
        private static extern void StubSetWindowProc(WindowProc proc);

        private static readonly Dictionary<IntPtr, MessageWindow> windows = new Dictionary<IntPtr, MessageWindow>();
        private static WindowProc dispatcher;
        private static int lastHandle = 0x10000;
        private IntPtr hwnd;

        public MessageWindow()
        {
            lock (windows)
            {
                if (dispatcher == null)
                {
                    dispatcher = Dispatch;
                    StubSetWindowProc(dispatcher);
                }
                hwnd = new IntPtr(++lastHandle);
                windows[hwnd] = this;
            }
        }

        public IntPtr Hwnd
        {
            get { return hwnd; }
        }

        protected virtual void WndProc(ref Message m)
        {
        }

        public void Dispose()
        {
            lock (windows)
            {
                windows.Remove(hwnd);
            }
        }

        private static IntPtr Dispatch(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            MessageWindow window;
            lock (windows)
            {
                if (!windows.TryGetValue(hwnd, out window))
                    return IntPtr.Zero;
            }
            Message m = new Message();
            m.Msg = msg;
            m.WParam = wParam;
            window.WndProc(ref m);
            return IntPtr.Zero;
        }
    }
}
