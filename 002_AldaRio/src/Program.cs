/*
 * Prints image files named on the command line, one print job per file. Main gathers paths from
 * imageUri: arguments (semicolon-separated, with files that do not exist dropped) and an optional
 * printerName:. For each path it loads the image into the shared pageImage field and then calls
 * Print, which raises printDoc_PrintPage to draw that image stretched over an A4 page.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Drawing;
using System.IO;

namespace AldaRio {
    class Program {
        private static List<string> imagesUri = new List<string>();

        static void Main(string[] args)
        {


            imagesUri.Clear();

            string printerName = "";

            foreach (string arg in args)
            {
                if (arg.StartsWith("imageUri:"))
                {
                    string imageUrisStr = arg.Replace("imageUri:", "");
                    string[] imageUris = imageUrisStr.Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                    foreach(string imageUri in imageUris)
                    {
                        if (File.Exists(imageUri))
                        {
                            imagesUri.Add(imageUri);
                        }
                    }
                }
                else if (arg.StartsWith("printerName:"))
                {
                    printerName = arg.Replace("printerName:", "");
                }
            }
            
            if(imagesUri.Count == 0)
            {
                return;
            }


            PrintDocument printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(printDoc_PrintPage);
            foreach (string imageUri in imagesUri)
            {
                // The field has to be set before Print, because the handler reads it during that
                // call.
                pageImage = Image.FromFile(imageUri);
                printDoc.DocumentName = imageUri;
                // An empty name leaves the default printer in place.
                if (printerName != "")
                {
                    printDoc.PrinterSettings.PrinterName = printerName;
                }
                printDoc.Print();
            }
            
        }

        static Image pageImage;

        static void printDoc_PrintPage(object sender, PrintPageEventArgs e)
        {

            float hundredthsOfInchPerCm = 39.37008f;
            // ci sono 39.37 centesimi di pollice in un cm
            float pageWidth = 21f * hundredthsOfInchPerCm;
            // An A4 sheet of 21 x 29.7 cm works out to about 826.8 x 1169.3 hundredths of an inch.
            float pageHeight = 29.7f * hundredthsOfInchPerCm;

            if (pageImage != null)
            {
                // The image is stretched from the top-left corner to the full A4 size, whatever
                // its own aspect ratio.
                e.Graphics.DrawImage(pageImage, 0,0, pageWidth, pageHeight);
                // The image is disposed after drawing, since Main loads a new one for each job.
                pageImage.Dispose();
            }
        }
    }
}
