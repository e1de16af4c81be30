/*
 * Captures the text a parameter tree produces by subclassing Ckdu_message and
 * Ckdu_message_formatter. It checks which objects of a linked SIZ and COD tree appear, how tile
 * filtering narrows the output, and how a master indent prefixes every line.
 */
using System.Text;
using galsaza;
using Xunit;

public class MessageTests
{
    sealed class Collector : Ckdu_message
    {
        public readonly StringBuilder Text = new StringBuilder();
        public int Flushes;
        public override void put_text(string s) { Text.Append(s); }
        /// <summary>
        /// Counts flush calls so the test can check that a full textualization flushes exactly
        /// once.
        /// </summary>
        public override void flush(bool end_of_message) { Flushes++; }
    }

    sealed class IndentedCollector : Ckdu_message_formatter
    {
        public readonly StringBuilder Text = new StringBuilder();
        public override void put_text(string s) { Text.Append(s); }
    }

    [Fact]
    public void OwnMessageReceivesWhatTheTreeHolds()
    {
        using var siz = new Csiz_params();
        using var cod = new Ccod_params();
        cod.link(siz, -1, -1, 2, 3);
        using var all = new Collector();
        // Textualizing from siz also covers cod because link joined them into one tree; the
        // default call lists only main-header objects.
        siz.textualize_attributes(all);
        Assert.Equal("SIZ main header\nCOD main header\n", all.Text.ToString());
        Assert.Equal(1, all.Flushes);

        using var tile1 = new Collector();
        // Restricting to tile 1 with false leaves only tile-1 objects, such as cod's component-2
        // instance, and no main or tile-0 lines.
        siz.textualize_attributes(tile1, 1, 1, false);
        string text = tile1.Text.ToString();
        Assert.Contains("COD tile 1 component 2\n", text);
        Assert.DoesNotContain("main", text);
        Assert.DoesNotContain("tile 0", text);

        using var indented = new IndentedCollector();
        // A master indent of 2 prefixes every line with two spaces, and describing from cod still
        // covers siz.
        indented.set_master_indent(2);
        cod.describe_attributes(indented, false);
        Assert.Equal("  SIZ\n  COD\n", indented.Text.ToString());
    }
}
