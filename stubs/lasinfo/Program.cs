// Stand-in for the lasinfo tool that las_info_xml drives.
using System;
using System.IO;
using System.Xml.Linq;

// Reads version, point format, point count and the X, Y, Z bounds from fixed LAS header offsets
// and prints them as unformatted XML. Unless the third argument is "--no-check", it also scans
// every point for actual bounds. A missing file reads as empty and exits 1.
string strInputLASFile = args[1];
Stream stream = File.Exists(strInputLASFile) ? File.OpenRead(strInputLASFile) : Stream.Null;
BinaryReader reader = new BinaryReader(stream);
if (new string(reader.ReadChars(4)) != "LASF")
{
    Console.Error.WriteLine("not a LAS file: " + strInputLASFile);
    return 1;
}

stream.Position = 24;
string strVersion = reader.ReadByte() + "." + reader.ReadByte();
stream.Position = 96;
uint uintPointDataOffset = reader.ReadUInt32();
stream.Position = 104;
byte bytPointFormat = reader.ReadByte();
ushort ushPointRecordLength = reader.ReadUInt16();
uint uintNumberOfPoints = reader.ReadUInt32();

// X, Y, Z scale and offset, then max, min of X, Y, Z.
stream.Position = 131;
double[] dblHeader = new double[12];
for (int i = 0; i < 12; i++)
{
    dblHeader[i] = reader.ReadDouble();
}

XElement xelReport = new XElement("lasinfo", new XElement("header",
    new XElement("version", strVersion),
    new XElement("point_format", bytPointFormat),
    new XElement("number_of_points", uintNumberOfPoints),
    Bounds("min", dblHeader[7], dblHeader[9], dblHeader[11]),
    Bounds("max", dblHeader[6], dblHeader[8], dblHeader[10])));

if (args[2] != "--no-check")
{
    double[] dblMin = { double.MaxValue, double.MaxValue, double.MaxValue };
    double[] dblMax = { double.MinValue, double.MinValue, double.MinValue };
    for (uint p = 0; p < uintNumberOfPoints; p++)
    {
        stream.Position = uintPointDataOffset + (long)p * ushPointRecordLength;
        for (int i = 0; i < 3; i++)
        {
            double dblValue = reader.ReadInt32() * dblHeader[i] + dblHeader[3 + i];
            dblMin[i] = Math.Min(dblMin[i], dblValue);
            dblMax[i] = Math.Max(dblMax[i], dblValue);
        }
    }
    xelReport.Add(new XElement("summary", Bounds("min", dblMin), Bounds("max", dblMax)));
}

Console.Write(xelReport.ToString(SaveOptions.DisableFormatting));
return 0;

static XElement Bounds(string strName, params double[] dblValues)
{
    return new XElement(strName, new XAttribute("x", dblValues[0]), new XAttribute("y", dblValues[1]), new XAttribute("z", dblValues[2]));
}
