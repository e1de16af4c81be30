/*
 * Exercises a region compositor on a small three-layer JP2 file: composition dims under scaling
 * and flips, and the rules of the composition queue, using a subclass that supplies and counts its
 * own buffers.
 */
using System.IO;
using galsaza;
using Xunit;

public class CompositorTests
{
    /// <summary>Supplies its own buffers and counts what the compositor asks of it.</summary>
    sealed class OwnBuffers : Ckdu_region_compositor
    {
        internal int allocated, deleted, min_y;
        /// <summary>
        /// Holds buffers handed out and not yet deleted; it ends empty only if every buffer is
        /// deleted exactly once.
        /// </summary>
        internal readonly System.Collections.Generic.HashSet<Ckdu_compositor_buf> live = new();

        public override Ckdu_compositor_buf allocate_buffer(Ckdu_coords min_size, Ckdu_coords actual_size, bool read_access_required)
        {
            allocated++;
            min_y = min_size.y;
            var buf = new Ckdu_compositor_buf();
            live.Add(buf);
            return buf;
        }

        public override void delete_buffer(Ckdu_compositor_buf buf)
        {
            Assert.True(live.Remove(buf)); // the very object allocate_buffer gave, once
            deleted++;
        }
    }

    /// <summary>Runs body on a compositor created from an opened 65x47 JP2 source with 3 layers.</summary>
    static void WithSource(Ckdu_region_compositor comp, System.Action<Cjp2_source> body)
    {
        string path = Jp2Files.WriteSmallJp2(width: 65, height: 47, layers: 3);
        try
        {
            using var fam = new Cjp2_family_src();
            using var src = new Cjp2_source();
            fam.open(path);
            Assert.True(src.open(fam));
            Assert.True(src.read_header());
            body(src);
        }
        finally
        {
            // Disposing the compositor here, after body, releases its last buffers, which the
            // final count in the second test depends on.
            comp.Dispose();
            File.Delete(path);
        }
    }

    [Fact]
    public void CompositionDimsFollowScaleAndFlips()
    {
        var comp = new Ckdu_region_compositor();
        WithSource(comp, src =>
        {
            using var w = new Ckdu_window();
            // pos is read again after each get_total_composition_dims call, so the asserts expect
            // it to follow w.region.
            Ckdu_coords pos = w.region.access_pos();
            // Before create there is no composition, so there are no dims.
            Assert.False(comp.get_total_composition_dims(w.region));
            comp.create(src);
            comp.set_scale(false, true, false, 0.5f);
            Assert.False(comp.waiting_for_stream_headers());
            Assert.True(comp.get_total_composition_dims(w.region));
            Assert.Equal(1 - 24, pos.y); // flipped: pos = 1 - ceil(47 * 0.5)
            comp.set_scale(true, false, true, 0.5f);
            Assert.True(comp.get_total_composition_dims(w.region));
            Assert.Equal(1 - 33, pos.y); // the flipped x (1 - ceil(65 * 0.5)) becomes y when transposed
            Assert.Equal(3, comp.get_max_available_quality_layers());
            Assert.NotNull(comp.get_composition_buffer(w.region));
        });
    }

    [Fact]
    public void QueueRulesAndSubclassBuffers()
    {
        var comp = new OwnBuffers();
        WithSource(comp, src =>
        {
            using var w = new Ckdu_window();
            comp.create(src);
            comp.set_scale(false, false, false, 0.5f);
            Assert.False(comp.push_composition_buffer(1, 1)); // nothing composed yet
            Assert.NotNull(comp.get_composition_buffer(w.region));
            // Half of height 47 rounds up to 24, which is the minimum height asked for.
            Assert.Equal((1, 24), (comp.allocated, comp.min_y));
            Assert.True(comp.push_composition_buffer(5, 7));
            Assert.True(comp.inspect_composition_queue(0));
            Assert.False(comp.inspect_composition_queue(1));
            // Popping deletes the one queued buffer; a second pop finds the queue empty.
            Assert.True(comp.pop_composition_buffer());
            Assert.False(comp.pop_composition_buffer());
            Assert.Equal(1, comp.deleted);

            comp.get_composition_buffer(w.region);
            comp.halt_processing();
            Assert.False(comp.push_composition_buffer(2, 2)); // halted: not complete
            Assert.True(comp.refresh());
            Assert.True(comp.push_composition_buffer(2, 2));
            comp.get_composition_buffer(w.region);
            Assert.True(comp.push_composition_buffer(3, 3));
            Assert.True(comp.inspect_composition_queue(1));
            // Two buffers are queued at this point, so index 1 exists; flushing deletes both,
            // leaving 3 allocated and 3 deleted.
            comp.flush_composition_queue();
            Assert.False(comp.inspect_composition_queue(0));
            Assert.Equal((3, 3), (comp.allocated, comp.deleted));

            // A second create, and then Dispose, let a working and a queued buffer go.
            for (int i = 0; i < 2; i++)
            {
                comp.get_composition_buffer(w.region);
                Assert.True(comp.push_composition_buffer(4, 4));
                comp.get_composition_buffer(w.region);
                if (i == 0)
                    comp.create(src);
                comp.set_scale(false, false, false, 0.5f);
            }
            // Each pass allocates a working buffer, queues it and allocates another, for 4 more in
            // all; the create in the first pass deletes that pass's two, giving 7 allocated and 5
            // deleted.
            Assert.Equal((7, 5), (comp.allocated, comp.deleted));
        });
        // Dispose in WithSource deletes the second pass's queued and working buffers, bringing the
        // deleted count to 7.
        Assert.Equal((7, 7), (comp.allocated, comp.deleted));
    }
}
