/*
 * Tests the IniPipeline text format. A section is a bracketed name with its body in braces, and
 * each value is a name=type:value line. Nested sections get dotted full names, and lines starting
 * with // are comments. Load and Save go through MemoryStreams with a made-up file name, while the
 * first test also saves to and reloads from a real temporary file. The other tests cover indented
 * rendering, the line named by a parse error, value conversion under a comma-decimal culture, and
 * missing names.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using SmartFramework.IniPipeline;
using Xunit;

public class IniFileTests
{
    const string Text = "// comment\n[Main]\n{\n  name=str:Hello\n  count=int:3\n  [Inner]\n  {\n    on=bool:true\n    box=rect:1,2,3,4\n  }\n}\n";

    static IniFile Load(string text)
    {
        return IniFile.LoadFromFile(new MemoryStream(Encoding.UTF8.GetBytes(text)), "test.ini");
    }

    static string Save(IniFile file, IniFileRendering rendering)
    {
        var stream = new MemoryStream();
        file.SaveTo(stream, "out.ini", rendering);
        return Encoding.UTF8.GetString(stream.ToArray());
    }

    [Fact]
    public void AFileLoadsSavesAndLoadsAgain()
    {
        IniFile file = Load(Text);
        IniSection inner = file.GetSection("Main").GetSection("Inner");
        Assert.Equal("Hello", file.GetSection("Main").GetValue<string>("name"));
        Assert.Equal(3, file.GetSection("Main").GetValue<int>("count"));
        Assert.Equal("Main.Inner", inner.FullName);
        Assert.True(inner.GetValue<bool>("on"));
        Assert.Equal(new Rectangle(1, 2, 3, 4), inner.GetValue<Rectangle>("box"));

        string path = Path.GetTempFileName();
        file.SaveTo(path);
        IniFile again = IniFile.LoadFromFile(path);
        File.Delete(path);
        Assert.Equal(new Rectangle(1, 2, 3, 4), again.GetSection("Main").GetSection("Inner").GetValue<Rectangle>("box"));
    }

    [Fact]
    public void RenderingIndentsNestedLinesOnlyWhenAsked()
    {
        IniFile file = Load(Text);
        // With Indent, the second-level line "on" starts eight spaces in; with Normal it starts at
        // the line's beginning. Reloading the indented text and saving it as Normal gives the
        // Normal text again, so indentation is not kept as data.
        Assert.Contains("\n        on=bool:true", Save(file, IniFileRendering.Indent));
        Assert.Contains("\non=bool:true", Save(file, IniFileRendering.Normal));
        Assert.Equal(Save(file, IniFileRendering.Normal), Save(Load(Save(file, IniFileRendering.Indent)), IniFileRendering.Normal));
    }

    [Theory]
    [InlineData("[Main]\n{\n  x=int:1\n  y=int:oops\n}\n", 4)]
    [InlineData("[Main]\nx=int:1\n", 2)]
    [InlineData("x=int:1\n", 1)]
    [InlineData("[Main]\n{\n}\n}\n", 4)]
    public void AMalformedFileTellsItsLine(string text, int line)
    {
        var error = Assert.Throws<IniFileException>(() => Load(text));
        Assert.Equal(line, error.Line);
    }

    [Fact]
    public void ValuesConvertAndKeepTheirType()
    {
        IniValue value = IniValue.FromLine("size=float:1.5");
        Assert.Equal(1.5f, value.GetValue<float>());
        // A float value is not handed out as an int. SetValue with text that does not parse as a
        // float throws, and the old 1.5 is still there afterwards.
        Assert.Throws<NotSupportedException>(() => value.GetValue<int>());
        Assert.ThrowsAny<FormatException>(() => value.SetValue("abc"));
        Assert.Equal(1.5f, value.GetValue<float>());
        // After SetValue(7) the value reads as an int, which it would not as a float a few lines
        // up.
        value.SetValue(7);
        Assert.Equal(7, value.GetValue<int>());
        Assert.Equal("1,2,30,40", IniValue.ConvertValue(new Rectangle(1, 2, 30, 40)));
        // "yes" is refused for bool, and an unknown type name such as vector is refused too.
        Assert.Throws<NotSupportedException>(() => IniValue.FromLine("b=bool:yes"));
        Assert.Throws<NotSupportedException>(() => IniValue.FromLine("b=vector:1"));
    }

    [Fact]
    public void FloatListsKeepTheirNumbersWhereTheDecimalSignIsAComma()
    {
        var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
        // Under de-DE the comma is the decimal sign, which is also the separator inside array and
        // rectangle values, as 1,2,30,40 shows above. Fractional numbers must still come back, and
        // a single float written as 1,5 must read as 1.5.
        System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try
        {
            IniValue value = IniValue.FromLine("v=floatArray:1");
            value.SetValue(new[] { 0.5f, 2f });
            Assert.Equal(new[] { 0.5f, 2f }, value.GetValue<float[]>());
            value.SetValue(new RectangleF(0.5f, 1, 2, 3));
            Assert.Equal(new RectangleF(0.5f, 1, 2, 3), value.GetValue<RectangleF>());
            Assert.Equal(1.5f, IniValue.FromLine("f=float:1,5").GetValue<float>());
        }
        finally
        {
            // The thread's culture is restored in finally, so later tests on this thread are not
            // affected.
            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
        }
    }

    [Fact]
    public void AMissingValueOrSectionIsReported()
    {
        IniSection main = Load(Text).GetSection("Main");
        // With a default, the missing name gives 9. Without one, reading a missing name, reading
        // the string "name" as int and asking for an absent section all throw. Assert.Throws here
        // demands exactly System.Exception, not a subclass.
        Assert.Equal(9, main.GetValue("missing", 9));
        Assert.Throws<Exception>(() => main.GetValue<int>("missing"));
        Assert.Throws<Exception>(() => main.GetValue<int>("name"));
        Assert.Throws<Exception>(() => main.GetSection("Other"));
    }
}
