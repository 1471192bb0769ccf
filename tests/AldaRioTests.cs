using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>
/// The printing utility as the app starts it: a process with the image list and the printer name,
/// printing to the CUPS-PDF queue "PDF", whose pages land as PDF files in ~/PDF.
/// </summary>
public class AldaRioTests
{
	static string MakeImage(string _name, Color _color)
	{
		string path = Path.Combine(Path.GetTempPath(), "aldario_" + Guid.NewGuid().ToString("N") + "_" + _name + ".png");
		using (Bitmap bitmap = new Bitmap(60, 90))
		{
			using (Graphics graphics = Graphics.FromImage(bitmap)) graphics.Clear(_color);
			bitmap.Save(path, ImageFormat.Png);
		}
		return path;
	}

	static int CountPagesPrintedBy(params string[] _args)
	{
		string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AldaRio.exe");
		ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", _args.Select(a => "\"" + a + "\"")));
		info.UseShellExecute = false; info.RedirectStandardError = true;
		return Run.CountPdfsPrintedBy(() =>
		{
			using (Process process = Process.Start(info))
			{
				Assert.True(process.WaitForExit(60000));
				Assert.True(process.ExitCode == 0, process.StandardError.ReadToEnd());
			}
		});
	}

	[Fact]
	public void PrintsOnePagePerImageOnTheNamedPrinter()
	{
		string a = MakeImage("a", Color.Red);
		string b = MakeImage("b", Color.Blue);

		Assert.Equal(2, CountPagesPrintedBy("imageUri:" + a + ";" + b, "printerName:PDF"));
	}

	[Fact]
	public void SkipsAMissingImageAndPrintsTheExistingOne()
	{
		string a = MakeImage("a", Color.Green);

		Assert.Equal(1, CountPagesPrintedBy("imageUri:" + a + ";" + a + ".missing.png", "printerName:PDF"));
	}
}
