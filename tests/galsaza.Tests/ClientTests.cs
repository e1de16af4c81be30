/*
 * Drives the cache and client wrappers end to end: databin adds, lengths, completeness, byte
 * counts and recency walks on a cache that counts its lock calls, then a client's connect, window
 * posting, status text, received bytes and disconnect.
 */
using System;
using galsaza;
using Xunit;

public class ClientTests
{
    /// <summary>
    /// Counts the lock hooks so the test can check that each add_to_databin takes and releases the
    /// lock once, and that reads take it not at all.
    /// </summary>
    class CountingCache : Ckdu_cache
    {
        internal int acquired, released;
        public override void acquire_lock() { acquired++; }
        public override void release_lock() { released++; }
    }

    [Fact]
    public void CacheDatabinsRecencyAndAttach()
    {
        using var cache = new CountingCache();
        cache.add_to_databin(0, 0, 5, new byte[] { 1, 2, 3 }, 0, 3, false);
        cache.add_to_databin(0, 0, 7, new byte[] { 9 }, 0, 1, true);
        cache.add_to_databin(0, 0, 5, new byte[] { 4, 5 }, 3, 2, true);
        bool[] complete = new bool[1];
        Assert.Equal(5, cache.get_databin_length(0, 0, 5, complete));
        Assert.True(complete[0]);
        // The three adds bring 3, 1 and 2 new bytes, so the class 0 transfer count and the peak
        // held are both 6.
        Assert.Equal(6, cache.get_transferred_bytes(0));
        Assert.Equal(6, cache.get_peak_cache_memory());
        Assert.Equal(3, cache.acquired);
        Assert.Equal(3, cache.released);

        // Bin 5 was added to last, so it is the most recent.
        Assert.Equal(7, cache.get_next_lru_databin(0, 0, -1));
        Assert.Equal(5, cache.get_next_lru_databin(0, 0, 7));
        Assert.Equal(-1, cache.get_next_lru_databin(0, 0, 5));
        Assert.Equal(5, cache.get_next_mru_databin(0, 0, -1));
        Assert.Equal(7, cache.get_next_mru_databin(0, 0, 5));

        using var other = new Ckdu_cache();
        other.attach_to(cache);
        // attach_to shares the first cache's databins, so bin 7's one byte shows here; attaching
        // to null gives an empty set again.
        Assert.Equal(1, other.get_databin_length(0, 0, 7));
        other.attach_to(null);
        Assert.Equal(0, other.get_databin_length(0, 0, 7));
    }

    [Fact]
    public void PieceAfterHoleDoesNotLengthenDatabin()
    {
        using var cache = new Ckdu_cache();
        cache.add_to_databin(1, 2, 3, new byte[] { 1, 2 }, 0, 2, false);
        cache.add_to_databin(1, 2, 3, new byte[] { 5, 6 }, 4, 2, true);
        bool[] complete = new bool[1];
        // Bytes 4 and 5 sit after a hole at 2 and 3, so the length stays 2 and the bin is not
        // complete though marked final, while all 4 bytes count as transferred.
        Assert.Equal(2, cache.get_databin_length(1, 2, 3, complete));
        Assert.False(complete[0]);
        Assert.Equal(4, cache.get_transferred_bytes(1));
    }

    [Fact]
    public void ClientConnectPostAndDisconnect()
    {
        using var client = new Ckdu_client();
        Assert.Equal("Not connected.", client.get_status());
        int queue = client.connect("localhost:8080", null, "image.jp2", "http-tcp", null);
        Assert.True(client.is_alive(queue));
        // is_interactive holds because a channel transport was named.
        Assert.True(client.is_interactive());
        Assert.True(client.check_compatible_connection("localhost:8080", "image.jp2"));
        Assert.False(client.check_compatible_connection("localhost:8080", "other.jp2"));
        Assert.True(client.is_idle());
        Assert.Equal("Connected; idle.", client.get_status(queue));

        using var window = new Ckdu_window();
        window.region.access_pos().y = 64;
        window.resolution.y = 128;
        Assert.True(client.post_window(window, queue));
        using var back = new Ckdu_window();
        int[] matched = new int[1];
        Assert.True(client.get_window_in_progress(back, -1, matched));
        Assert.Equal(queue, matched[0]);
        Assert.True(back.equals(window));
        Assert.False(client.is_idle());
        Assert.Equal("Requesting window.", client.get_status(queue));

        // The client adds to its own cache, and received bytes are the sum of every class's
        // transferred count, here 3.
        client.add_to_databin(4, 0, 0, new byte[] { 1, 2, 3 }, 0, 3, true);
        double[] total = new double[1];
        Assert.Equal(3, client.get_received_bytes(-1, null, total));
        Assert.True(total[0] >= 0);

        client.disconnect();
        Assert.False(client.is_alive());
        Assert.False(client.get_window_in_progress(back));
        // The queues are closed but the client stays connected, so the status reads Disconnected
        // rather than Not connected.
        Assert.Equal("Disconnected.", client.get_status(queue));
    }

    [Fact]
    public void ConnectWithoutServerFails()
    {
        using var client = new Ckdu_client();
        Assert.ThrowsAny<Exception>(() => client.connect("", null, "image.jp2", null, null));
        // The empty name throws before any queue is made, so nothing is alive.
        Assert.False(client.is_alive());
    }
}
