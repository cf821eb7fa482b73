using System.IO;
using Xunit;

public class ContextTests
{
    [Fact]
    public void InitializeFolderWithoutSettingsSeedsKnownColors()
    {
        string folder = TestFolder.Create();
        ColorContext context = new ColorContext();

        Assert.True(context.InitializeFolder(folder));

        Assert.Equal(140, context.GetPalette().Count);
        Assert.NotEmpty(context.GetPaletteFiles());
    }
}
