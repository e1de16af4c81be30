// jp2info: prints what the library reads from a JP2 file (its boxes, header and channels).
// Usage: jp2info [file.jp2]   (without a file it reads the sample.jp2 shipped beside it)
using System;
using System.IO;
using galsaza;

string path = args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "sample.jp2");
Console.WriteLine($"file: {path}");
using (Cjp2_family_src family = new Cjp2_family_src())
{
    try
    {
        family.open(path);
    }
    catch (IOException e)
    {
        Console.WriteLine(e.Message);
        return 1;
    }
    Console.WriteLine($"top-level boxes complete: {family.is_top_level_complete()}");
    using (Cjp2_input_box first = new Cjp2_input_box())
    {
        first.open(family);
        Console.WriteLine($"first box: {first.get_box_bytes()} bytes, complete: {first.is_complete()}");
    }
    using (Cjp2_source source = new Cjp2_source())
    using (Ckdu_channel_mapping mapping = new Ckdu_channel_mapping())
    {
        if (!source.open(family) || !source.read_header())
        {
            Console.WriteLine("not a JP2 file");
            return 1;
        }
        Console.WriteLine($"codestream box: {source.get_box_bytes()} bytes");
        mapping.configure(source, false);
        Console.WriteLine($"channels: {mapping.num_channels}");
    }
}
return 0;
