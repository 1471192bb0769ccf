using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

/// <summary>
/// The printing utility as the app starts it: a process with the image list and the printer name,
/// printing to the CUPS-PDF queue "PDF", whose pages land as PDF files in ~/PDF.
/// </summary>
public class AldaRioTests
{
	static readonly string pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");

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
		Directory.CreateDirectory(pdfFolder);
		int before = Directory.GetFiles(pdfFolder, "*.pdf").Length;
		string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AldaRio.exe");
		ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + string.Join(" ", _args.Select(a => "\"" + a + "\"")));
		info.UseShellExecute = false; info.RedirectStandardError = true;
		using (Process process = Process.Start(info))
		{
			Assert.True(process.WaitForExit(60000));
			Assert.True(process.ExitCode == 0, process.StandardError.ReadToEnd());
		}
		// CUPS-PDF writes its files after the jobs are queued; wait until the count settles.
		int count = before, stable = 0;
		for (int i = 0; i < 120 && stable < 6; i++)
		{
			Thread.Sleep(500);
			int now = Directory.GetFiles(pdfFolder, "*.pdf").Length;
			stable = now == count && now > before ? stable + 1 : 0;
			count = now;
		}
		return count - before;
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
