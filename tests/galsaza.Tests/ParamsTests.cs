/*
 * Exercises a parameter tree made by linking a Ccod_params under a Csiz_params with counts 2 and
 * 3. The access functions return null for indexes outside those counts. Copying into a tree whose
 * marks were cleared registers as a change, and that change affects the typical-tile check and
 * marker generation.
 */
using System;
using galsaza;
using Xunit;

public class ParamsTests
{
    [Fact]
    public void LookupsFindObjectsInsideTheTreeCountsOnly()
    {
        using var siz = new Csiz_params();
        using var cod = new Ccod_params();
        Assert.NotNull(cod.link(siz, -1, -1, 2, 3));
        Assert.NotNull(cod.access_cluster(0));
        Assert.NotNull(cod.access_cluster(1));
        Assert.Null(cod.access_cluster(2));
        // Index -1 and 0..1 on the first axis, and 0..2 on the second, exist; 2 and -2 on the
        // first axis and 3 on the second do not.
        Assert.NotNull(cod.access_relation(1, 2));
        Assert.NotNull(cod.access_unique(-1, 0));
        Assert.Null(cod.access_relation(2, 0));
        Assert.Null(cod.access_relation(0, 3));
        Assert.Null(cod.access_unique(-2, 0));
        // A second instance exists once write access asks for it.
        Assert.Null(cod.access_unique(0, 0, 1));
        // Asking access_relation for instance 1 with false creates that instance, after which
        // access_unique finds it.
        Assert.NotNull(cod.access_relation(0, 0, 1, false));
        Assert.NotNull(cod.access_unique(0, 0, 1));
    }

    [Fact]
    public void CopyAfterClearMarksIsAChange()
    {
        using var siz = new Csiz_params();
        using var cod = new Ccod_params();
        using var other_siz = new Csiz_params();
        using var other_cod = new Ccod_params();
        cod.link(siz, -1, -1, 2, 3);
        other_cod.link(other_siz, -1, -1, 2, 3);
        cod.clear_marks();
        Assert.False(cod.any_changes());
        Assert.True(cod.check_typical_tile(1));
        // copy_from into tile 1 after clear_marks sets change marks, and tile 1 no longer passes
        // check_typical_tile.
        cod.copy_from(other_cod, -1, 1);
        Assert.True(cod.any_changes());
        Assert.False(cod.check_typical_tile(1));
        // Marker generation for tile 1 throws until its object is finalized, and afterwards
        // returns 4.
        Assert.Throws<InvalidOperationException>(() => cod.generate_marker_segments(null, 1, 0));
        cod.access_relation(1, -1).finalize();
        Assert.Equal(4, cod.generate_marker_segments(null, 1, 0));
    }
}
