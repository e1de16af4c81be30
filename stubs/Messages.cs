// Stand-in for the native core's message sinks. A message made in managed code is an
// _aux_delegator__miremex_message: what the core writes to it goes on to the managed object.
// A formatter indents each line it passes on by its master indent.
using System;
using System.Runtime.InteropServices;
using System.Text;

public struct miremex_message
{
}

public struct miremex_message_formatter
{
}

public struct miremex_thread_safe_message
{
}

public struct miremex_message_queue
{
    public struct miremex_msg_queue_elt
    {
        public long handle;
    }
}

/// <summary>State of a formatter: its master indent and whether a line has been started.</summary>
internal sealed class MessageState
{
    internal int indent;
    internal bool mid_line;
}

/// <summary>What the core writes to any message.</summary>
internal static unsafe class NativeMessages
{
    internal static void Write(miremex_message* m, string text)
    {
        MessageState state = NativeHeap.Find<MessageState>(m);
        if (state != null)
        {
            StringBuilder indented = new StringBuilder();
            foreach (char ch in text)
            {
                if (!state.mid_line && ch != '\n')
                    indented.Append(' ', state.indent);
                indented.Append(ch);
                state.mid_line = ch != '\n';
            }
            text = indented.ToString();
        }
        IntPtr ansi = Marshal.StringToHGlobalAnsi(text);
        try
        {
            Module1.MessageDelegatorWriteText((_aux_delegator__miremex_message*)m, (sbyte*)ansi);
        }
        finally
        {
            Marshal.FreeHGlobal(ansi);
        }
    }

    internal static void Flush(miremex_message* m, bool end_of_message)
    {
        Module1.MessageDelegatorFlush((_aux_delegator__miremex_message*)m, end_of_message);
    }
}

partial class Module1
{
    unsafe internal static void bum(miremex_message_formatter* _n, int val)
    {
        NativeHeap.State<MessageState>(_n).indent = val;
    }
}
