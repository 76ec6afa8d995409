/*
 * Runs las_info_xml as a child process on a LAS file built in a fresh temporary folder, with the
 * lasinfo stub beside it, and checks both the XML it prints and the file it writes.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace las_info_xml.Tests;

public class ProgramTests
{
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own empty folder, and in.las
    /// exists only where WriteLASFile ran.
    /// </summary>
    string strFolder = Directory.CreateTempSubdirectory("las info ").FullName;

    // Three points of 20 bytes, off the header's bounds.
    void WriteLASFile()
    {
        byte[] bytFile = new byte[287];
        "LASF"u8.CopyTo(bytFile);
        bytFile[24] = 1;
        bytFile[25] = 2;
        // Point data starts at byte 227, the header size; record length 20 and point count 3
        // follow, and point format byte 104 stays 0.
        bytFile[96] = 227;
        bytFile[105] = 20;
        bytFile[107] = 3;
        // Scale 0.5 and offsets 10, 20, 30, then max/min pairs per axis, so the header bounds read
        // as min 8, 19, 29 and max 13, 25, 34.
        Buffer.BlockCopy(new[] { 0.5, 0.5, 0.5, 10, 20, 30, 13, 8, 25, 19, 34, 29 }, 0, bytFile, 131, 96);
        Buffer.BlockCopy(new[] { 2, 4, 6, 0, 0, -2, 8, 1, 0, 0, 5, 0, 3, 0, 0 }, 0, bytFile, 227, 60);
        File.WriteAllBytes(strFolder + "/in.las", bytFile);
    }

    string Run(string strMode)
    {
        ProcessStartInfo psi = new ProcessStartInfo(AppContext.BaseDirectory + "las_info_xml",
            new[] { AppContext.BaseDirectory + "lasinfo", strFolder + "/in.las", strFolder + "/out.xml", strMode });
        psi.RedirectStandardOutput = true;
        // Returns only the standard output; the exit code is not checked.
        return Process.Start(psi).StandardOutput.ReadToEnd();
    }

    [Fact]
    public void NoCheckWritesTheHeaderReport()
    {
        WriteLASFile();
        string strPrinted = Run("nocheck");

        Assert.Equal("<lasinfo><header><version>1.2</version><point_format>0</point_format><number_of_points>3</number_of_points><min x=\"8\" y=\"19\" z=\"29\" /><max x=\"13\" y=\"25\" z=\"34\" /></header></lasinfo>", strPrinted);
        Assert.Equal(strPrinted, File.ReadAllText(strFolder + "/out.xml"));
    }

    [Theory]
    [InlineData("full")]
    [InlineData("check")]
    public void OtherWordsAddTheSummaryOfEveryPoint(string strMode)
    {
        WriteLASFile();

        Assert.Contains("<summary><min x=\"9\" y=\"20\" z=\"30.5\" /><max x=\"12.5\" y=\"24\" z=\"33\" /></summary>", Run(strMode));
    }

    [Fact]
    public void MissingInputLeavesTheOutputAsItWas()
    {
        File.WriteAllText(strFolder + "/out.xml", "before");

        Assert.Empty(Run("full"));
        Assert.Equal("before", File.ReadAllText(strFolder + "/out.xml"));
    }
}
