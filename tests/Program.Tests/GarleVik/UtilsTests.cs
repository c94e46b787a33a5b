using GarleVik.Container;
using GarleVik.FileSystem;
using GarleVik.Utils;
using GarleVik.Version;
using Xunit;

namespace Program.Tests.GarleVik;

public class UtilsTests
{
    [Fact]
    public void Sha256HashIsLowerCaseHexOfUtf8()
    {
        // The SHA-256 of "abc", in lowercase hex.
        Assert.Equal("ba7816bf8f01cfea414140de5dae2223b00361a396177a9cb410ff61f20015ad", StringUtils.Sha256Hash("abc"));
    }

    [Fact]
    public void VersionPadsEveryPartAfterTheFirstToTwoDigits()
    {
        // Every part after the first is padded to two digits: 2025.3.15.1 becomes 2025 03 15 01 =
        // "2025031501". The dotted form keeps the input as given.
        VersionProvider.Construct("2025.3.15.1");
        Assert.Equal("2025031501", VersionProvider.Version);
        Assert.Equal("2025.3.15.1", VersionProvider.VersionWithDots);
        // Already padded input yields the same compact version.
        VersionProvider.Construct("2025.03.15.01");
        Assert.Equal("2025031501", VersionProvider.Version);
    }

    [Fact]
    public void ShrinkKeepsTheNewestAndOverwritesTheOldestNext()
    {
        var buffer = new CircularBuffer(4);
        // With capacity 4, adding 1..5 overwrites 1, leaving 2, 3, 4, 5.
        for (var i = 1; i <= 5; i++) buffer.AddSample(i);

        buffer.Resize(2);
        // Shrinking keeps the newest two. The average shows its whole part: (4+5)/2 = 4.5 prints
        // 4.
        Assert.Equal("Avg=4, Values=[4,5]", buffer.ToString());
        buffer.AddSample(6);
        // 6 overwrites 4, the oldest kept sample; (6+5)/2 = 5.5 prints 5.
        Assert.Equal("Avg=5, Values=[6,5]", buffer.ToString());
    }

    [Fact]
    public void RemoveWithNameDescendsButSkipsIgnoredFolders()
    {
        var root = TestEnvironment.NewFolder();
        foreach (var dir in new[] { "a/b", "skip" })
        {
            Directory.CreateDirectory(Path.Combine(root, dir));
            File.WriteAllText(Path.Combine(root, dir, "patterns.json"), "{}");
        }
        File.WriteAllText(Path.Combine(root, "patterns.json"), "{}");

        // Folders named in the skip list are not entered. Files at the root and in deeper folders
        // are removed.
        Assert.True(Files.RemoveWithName(root, new List<string> { "skip" }, "patterns.json", out _));

        Assert.False(File.Exists(Path.Combine(root, "patterns.json")));
        Assert.False(File.Exists(Path.Combine(root, "a/b/patterns.json")));
        Assert.True(File.Exists(Path.Combine(root, "skip/patterns.json")));
    }

    [Fact]
    public void RemoveWithNameReportsARootThatCannotBeListed()
    {
        var missing = Path.Combine(TestEnvironment.NewFolder(), "missing");

        // A root that cannot be listed gives false, with the path in the error.
        Assert.False(Files.RemoveWithName(missing, "patterns.json", out var error));
        Assert.Contains(missing, error);
    }
}
