/*
 * Exercises window geometry and range sets through Ckdu_window. Its region, resolution and
 * context-expansion sets are reached as live views, so writes through them change the window
 * itself. The tests cover in-place writes, the apparent-geometry transforms and their inverses,
 * and range-set merging and containment. They also cover the optional zero default for empty sets,
 * and metadata requests together with copy_from and init.
 */
using galsaza;
using Xunit;

public class GeometryTests
{
    [Fact]
    public void WindowRegionIsWrittenInPlaceAndCompared()
    {
        using var w = new Ckdu_window();
        using var v = new Ckdu_window();
        // access_pos returns a view of the stored position rather than a copy, so this assignment
        // changes w itself, which the following assertions depend on.
        w.region.access_pos().y = 7;
        Assert.Equal(7, w.region.access_pos().y);
        Assert.False(w.region.equals(v.region));
        v.region.access_pos().y = 7;
        Assert.True(w.region.equals(v.region));
    }

    [Fact]
    public void ApparentGeometryRoundTrips()
    {
        using var w = new Ckdu_window();
        Ckdu_dims r = w.region;
        Ckdu_coords p = r.access_pos();
        p.y = 3;
        // With only the first flag set, to_apparent maps y of 3 to 0 here, and y of 5 to 3 below,
        // so the transform is not the identity.
        r.to_apparent(true, false, false);
        Assert.Equal(0, p.y);
        p.y = 5;
        r.to_apparent(true, false, false);
        Assert.Equal(3, p.y);
        // Applying to_apparent and then from_apparent with the same flags leaves y at 3, so for
        // these flags each undoes the other.
        r.to_apparent(true, true, true);
        r.from_apparent(true, true, true);
        Assert.Equal(3, p.y);
        r.to_apparent(true, false, false);
        Assert.Equal(5, p.y);

        // resolution is also a live view: the write to c.y shows through w.resolution, and the
        // second flag alone negates y, turning 4 into -4.
        Ckdu_coords c = w.resolution;
        c.y = 4;
        c.to_apparent(false, true, false);
        Assert.Equal(-4, w.resolution.y);
        // from_apparent with the same flag first undoes the negation, so the all-flags round trip
        // that follows must leave y at 4.
        c.from_apparent(false, true, false);
        c.to_apparent(true, true, true);
        c.from_apparent(true, true, true);
        Assert.Equal(4, c.y);
    }

    [Fact]
    public void ContextExpansionRangeSets()
    {
        using var w = new Ckdu_window();
        // Each index gives its own set, and asking again for the same index returns the same
        // stored set, as the test of 9 through a fresh call shows.
        Ckdu_range_set a = w.create_context_expansion(0), b = w.create_context_expansion(1);
        // add(2, 5) stores a range that covers 3 but not 1 or 6, while add(9) stores a single
        // value.
        a.add(2, 5);
        a.add(9);
        Assert.True(a.test(3));
        Assert.True(w.create_context_expansion(0).test(9));
        Assert.False(a.test(6));
        Assert.False(a.test(1));
        // copy_from makes b equal to a; adding 6..8 afterwards makes b a strict superset, so
        // containment holds one way only and equality is lost.
        b.copy_from(a);
        Assert.True(b.equals(a));
        b.add(6, 8);
        Assert.True(b.contains(a));
        Assert.False(a.contains(b));
        Assert.False(a.equals(b));

        // A range that overlaps more than one stored range merges them all.
        Ckdu_range_set merged = w.create_context_expansion(2), inner = w.create_context_expansion(3), whole = w.create_context_expansion(4);
        merged.add(2, 3);
        merged.add(5, 20);
        // 0..10 overlaps both 2..3 and 5..20, so the set becomes 0..20, equals whole, and contains
        // 3..15 even though 3..15 spans the former gap at 4.
        merged.add(0, 10);
        inner.add(3, 15);
        whole.add(0, 20);
        Assert.True(merged.contains(inner));
        Assert.True(merged.equals(whole));
    }

    [Fact]
    public void EmptySetDefaultsToZeroOnlyWhenAsked()
    {
        using var w = new Ckdu_window();
        Ckdu_range_set empty = w.create_context_expansion(0), zero = w.create_context_expansion(1);
        // The optional true argument lets an empty set count as holding only 0; without it the
        // empty set neither contains nor equals {0}.
        zero.add(0);
        Assert.False(empty.contains(zero));
        Assert.True(empty.contains(zero, true));
        Assert.False(empty.equals(zero));
        Assert.True(empty.equals(zero, true));
    }

    [Fact]
    public void WindowMetadataRequestsCopyAndInit()
    {
        using var a = new Ckdu_window();
        using var b = new Ckdu_window();
        // A new window is empty, and one metadata request makes it non-empty; a's requests then
        // contain b's empty ones, but not the reverse.
        Assert.True(a.is_empty());
        a.add_metareq(0x6A703268);
        Assert.False(a.is_empty());
        Assert.True(a.metareq_contains(b));
        Assert.False(b.metareq_contains(a));
        Assert.False(a.equals(b));
        a.create_context_expansion(0).add(4);
        // A plain copy_from copies the metadata requests but not the context-expansion sets, so b
        // lacks 4 until the call that passes true.
        b.copy_from(a);
        Assert.True(b.equals(a));
        Assert.True(a.contains(b));
        Assert.False(b.create_context_expansion(0).test(4));
        b.copy_from(a, true);
        Assert.True(b.create_context_expansion(0).test(4));
        // init returns the window to the empty state it had when it was new.
        a.init();
        Assert.True(a.is_empty());
    }
}
