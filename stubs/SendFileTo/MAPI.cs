// Stand-in for SendFileTo.MAPI, the helper class that hands files to the system's mail client through
// Simple MAPI (MAPISendMail of MAPI32.DLL) and opens its "send" window. Written from its callers: add
// attachments, then send with subject and body; the result is MAPI's code (0 = sent). Where no
// MAPI32.DLL exists (Mono on Linux) the call reports MAPI_E_FAILURE.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace SendFileTo
{
    public class MAPI
    {
        private const int MAPI_LOGON_UI = 0x1;
        private const int MAPI_DIALOG = 0x8;
        private const int MAPI_E_FAILURE = 2;

        private readonly List<string> _attachments = new List<string>();

        public void AddAttachment(string path)
        {
            _attachments.Add(path);
        }

        public int SendMailPopup(string subject, string body)
        {
            int size = Marshal.SizeOf(typeof(MapiFileDesc));
            IntPtr files = _attachments.Count == 0 ? IntPtr.Zero : Marshal.AllocHGlobal(size * _attachments.Count);
            try
            {
                for (int i = 0; i < _attachments.Count; i++)
                {
                    var file = new MapiFileDesc { position = -1, path = _attachments[i], name = Path.GetFileName(_attachments[i]) };
                    Marshal.StructureToPtr(file, files + i * size, false);
                }
                var message = new MapiMessage { subject = subject, noteText = body, fileCount = _attachments.Count, files = files };
                try
                {
                    return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
                }
                catch (DllNotFoundException)
                {
                    // A missing MAPI32.DLL comes back here as MAPI_E_FAILURE; without this catch,
                    // the P/Invoke call would throw DllNotFoundException to the caller.
                    return MAPI_E_FAILURE;
                }
            }
            finally
            {
                for (int i = 0; i < _attachments.Count; i++)
                    Marshal.DestroyStructure(files + i * size, typeof(MapiFileDesc));
                if (files != IntPtr.Zero)
                    Marshal.FreeHGlobal(files);
            }
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int reserved;
            public string subject;
            public string noteText;
            public string messageType;
            public string dateReceived;
            public string conversationID;
            public int flags;
            public IntPtr originator;
            public int recipCount;
            public IntPtr recips;
            public int fileCount;
            public IntPtr files;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int reserved;
            public int flags;
            public int position;
            public string path;
            public string name;
            public IntPtr type;
        }
    }
}
