// Stand-in for the native core's message sinks (J13).
using System;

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
