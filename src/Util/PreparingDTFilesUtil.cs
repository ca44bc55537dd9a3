/*
 * Converts images between GDI+ Bitmap and WPF bitmap types and saves them to disk. It also writes
 * and reads a text profile of page texts, a window handle and a colour, one Key$Value line per
 * field. SaveInfoToProfile writes the file under DTprofile and returns its path, and
 * AnalysisProfile parses such a file back into a ProfileModel. Both map the ProductName key to
 * ProjectName; LightColourValue is not written but is derived when ColourValue is read.
 */
using System.Drawing;
using System.Windows.Media;
using System.Drawing.Imaging;
using System.IO;
using System;
using System.Windows.Media.Imaging;
using System.Text;

namespace DownloadTool.Util
{
    public class PreparingDTFilesUtil
    {
        /// <summary>
        /// Encodes the bitmap as PNG into memory and decodes it as a WPF BitmapImage, so
        /// transparency survives the conversion.
        /// </summary>
        public static BitmapImage BitmapToBitmapImage(Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                // The stream must be rewound after Save, or the decoder would start reading at the
                // end and find no data.
                stream.Position = 0;
                BitmapImage result = new BitmapImage();
                result.BeginInit();
                // According to MSDN, "The default OnDemand cache option retains access to the stream until the image is needed."
                // Force the bitmap to load right now so we can dispose the stream.
                result.CacheOption = BitmapCacheOption.OnLoad;
                result.StreamSource = stream;
                result.EndInit();
                // Freezing makes the image read-only and usable from threads other than the one
                // that created it.
                result.Freeze();
                return result;
            }
        }
        /// <summary>
        /// Copies the pixels of a WPF image into a new GDI+ Bitmap that the caller must dispose.
        /// The cast throws InvalidCastException for image sources that are not bitmap sources, such
        /// as drawings.
        /// </summary>
        public static Bitmap ImageSourceToBitmap(ImageSource imageSource)
        {
            // Converting to premultiplied BGRA first makes the WPF pixel layout match
            // Format32bppPArgb byte for byte, so the raw copy below needs no per-pixel work.
            BitmapSource bitmapSource = new FormatConvertedBitmap((BitmapSource)imageSource, PixelFormats.Pbgra32, null, 0);

            Bitmap bitmap = new Bitmap(
                bitmapSource.PixelWidth,
                bitmapSource.PixelHeight,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            System.Drawing.Imaging.BitmapData data = bitmap.LockBits(
                new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size),
                System.Drawing.Imaging.ImageLockMode.WriteOnly,
                System.Drawing.Imaging.PixelFormat.Format32bppPArgb);

            // Int32Rect.Empty copies the whole image into a buffer of Height times Stride bytes;
            // for example, 50 rows of 100 pixels at 4 bytes each give 20000 bytes.
            bitmapSource.CopyPixels(
                System.Windows.Int32Rect.Empty,
                data.Scan0,
                data.Height * data.Stride,
                data.Stride);

            bitmap.UnlockBits(data);

            return bitmap;

        }
        public static void SaveBitmapToFile(Bitmap bitmap, string path)
        {
            // Bitmap.Save with only a path keeps the image's own format and does not pick one from
            // the file extension.
            bitmap.Save(path);
        }
        public static void SaveImageSourceToFile(ImageSource imageSource, string path)
        {
            using (Bitmap bitmap = ImageSourceToBitmap(imageSource))
                SaveBitmapToFile(bitmap, path);
        }

        /// <summary>
        /// Writes every ProfileModel field except LightColourValue as a Key$Value line, replacing
        /// any earlier file, and returns the path even when writing fails partway.
        /// </summary>
        public string SaveInfoToProfile(ProfileModel profileModel)
        {
            // The folder is relative to the process's current directory, not the executable's
            // folder, so its location depends on how the program was started.
            string profileFolder = System.IO.Path.Combine(Environment.CurrentDirectory ,"DTprofile");
            if (!Directory.Exists(profileFolder))
                Directory.CreateDirectory(profileFolder);
            string path = System.IO.Path.Combine(profileFolder, "Profile.pf");
            using (StreamWriter streamWriter= new StreamWriter(path, false, Encoding.UTF8))
            {
                try
                {
                    // A null property is written as an empty value, for example "AskTitle$", which
                    // AnalysisProfile later skips.
                    streamWriter.WriteLine("ProductName$" + profileModel.ProjectName);                  
                    streamWriter.WriteLine("WindowIntPrt$" + profileModel.WindowIntPrt);
                    streamWriter.WriteLine("AskTitle$" + profileModel.AskTitle);
                    streamWriter.WriteLine("AskText$" + profileModel.AskText);
                    streamWriter.WriteLine("AskButtonContent$" + profileModel.AskButtonContent);

                    streamWriter.WriteLine("DownloadingTitle$" + profileModel.DownloadingTitle);
                    streamWriter.WriteLine("DownloadingText$" + profileModel.DownloadingText);

                    streamWriter.WriteLine("InstallSuccessTitle$" + profileModel.InstallSuccessTitle);
                    streamWriter.WriteLine("InstallSuccessText$" + profileModel.InstallSuccessText);
                    streamWriter.WriteLine("InstallSuccessButtonContent$" + profileModel.InstallSuccessButtonContent);

                    streamWriter.WriteLine("InstallFailedTitle$" + profileModel.InstallFailedTitle);
                    streamWriter.WriteLine("InstallFailedText$" + profileModel.InstallFailedText);
                    streamWriter.WriteLine("InstallFailedButtonContent$" + profileModel.InstallFailedButtonContent);
                    streamWriter.WriteLine("ColourValue$" + profileModel.ColourValue);

                }
                catch (Exception ex)
                {
                    // Write errors are only logged; the file then holds just the lines written
                    // before the failure.
                    System.Diagnostics.Trace.TraceInformation("seve profile ERROR:{0}",ex.Message);
                }
            }
            return path;
        }
        /// <summary>
        /// Parses a profile file into a ProfileModel. It returns null when the file does not exist;
        /// otherwise fields stay null for keys that are absent, unknown or have empty values.
        /// </summary>
        public ProfileModel AnalysisProfile(string path)
        {
            ProfileModel profileModel = new ProfileModel();
            if (!File.Exists(path))
                return null;
            using (StreamReader streamReader = new StreamReader(path, Encoding.UTF8))
            {
                try
                {
                    while (!streamReader.EndOfStream)
                    {
                        // Splitting into at most two parts cuts only at the first $, so a value
                        // may itself contain $; for example "AskText$Pay $5" gives key AskText and
                        // value "Pay $5".
                        string[] vs = streamReader.ReadLine().Split(new []{ '$' }, 2, StringSplitOptions.RemoveEmptyEntries);
                        // With empty entries removed, a line such as "AskTitle$" or a blank line
                        // leaves fewer than two parts and is ignored.
                        if (vs.Length < 2)
                            continue;
                        // Keys are matched case-sensitively and unknown keys fall through; when a
                        // key repeats, the later line wins.
                        switch (vs[0])
                        {
                            case "ProductName":
                                profileModel.ProjectName = vs[1];
                                break;                            
                            case "WindowIntPrt":
                                profileModel.WindowIntPrt = vs[1];
                                break;
                            case "AskTitle":
                                profileModel.AskTitle = vs[1];
                                break;
                            case "AskText":
                                profileModel.AskText = vs[1];
                                break;
                            case "AskButtonContent":
                                profileModel.AskButtonContent = vs[1];
                                break;
                            case "DownloadingTitle":
                                profileModel.DownloadingTitle = vs[1];
                                break;
                            case "DownloadingText":
                                profileModel.DownloadingText = vs[1];
                                break;
                            case "InstallSuccessTitle":
                                profileModel.InstallSuccessTitle = vs[1];
                                break;
                            case "InstallSuccessText":
                                profileModel.InstallSuccessText = vs[1];
                                break;
                            case "InstallSuccessButtonContent":
                                profileModel.InstallSuccessButtonContent = vs[1];
                                break;
                            case "InstallFailedTitle":
                                profileModel.InstallFailedTitle = vs[1];
                                break;
                            case "InstallFailedText":
                                profileModel.InstallFailedText = vs[1];
                                break;
                            case "InstallFailedButtonContent":
                                profileModel.InstallFailedButtonContent = vs[1];
                                break;
                            case "ColourValue":
                                // ConvertFromString accepts forms such as "#FF3366" or named
                                // colours. An invalid value throws, which ends the whole read in
                                // the catch below and returns the fields parsed so far.
                                SolidColorBrush brush=new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(vs[1]));
                                System.Windows.Media.Color pressedColor = brush.Color;
                                // Color is a struct, so changing the copy's alpha leaves the brush
                                // alone. Alpha 220 of 255 gives a slightly transparent variant;
                                // for example "#FF3366" yields ColourValue "#FFFF3366" and
                                // LightColourValue "#DCFF3366".
                                pressedColor.A = 220;
                                profileModel.ColourValue = brush.ToString();
                                profileModel.LightColourValue = pressedColor.ToString();
                                break;
                        }
                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.TraceInformation("Analysis profile ERROR:{0}", ex.Message);
                }
            }
            return profileModel;
        }
    }
    /// <summary>
    /// Holds the profile texts, the target window handle text and the colours that the pages bind
    /// to, all kept as strings.
    /// </summary>
    public class ProfileModel
    {
        public string ProjectName { get; set; }
        public string WindowIntPrt { get; set; }
        public string AskTitle { get; set; }
        public string AskText { get; set; }
        public string AskButtonContent { get; set; }
        public string DownloadingTitle { get; set; }
        public string DownloadingText { get; set; }
        public string InstallSuccessTitle { get; set; }
        public string InstallSuccessText { get; set; }
        public string InstallSuccessButtonContent { get; set; }
        public string InstallFailedTitle { get; set; }
        public string InstallFailedText { get; set; }
        public string InstallFailedButtonContent { get; set; }
        public string ColourValue { get; set; }
        public string LightColourValue { get; set; }
        /// <summary>
        /// Lists every field except ProjectName and LightColourValue, one per line, for tracing.
        /// </summary>
        public override string ToString()
        {
            return $"==ProfileModel==\r\n" +
                $"WindowIntPrt:{WindowIntPrt}\r\n" +
                $"AskTitle:{AskTitle}\r\n" +
                $"AskText:{AskText}\r\n" +
                $"AskButtonContent:{AskButtonContent}\r\n" +
                $"DownloadingTitle:{DownloadingTitle}\r\n" +
                $"DownloadingText:{DownloadingText}\r\n" +
                $"InstallSuccessTitle:{InstallSuccessTitle}\r\n" +
                $"InstallSuccessText:{InstallSuccessText}\r\n" +
                $"InstallSuccessButtonContent:{InstallSuccessButtonContent}\r\n" +
                $"InstallFailedTitle:{InstallFailedTitle}\r\n" +
                $"InstallFailedText:{InstallFailedText}\r\n" +
                $"InstallFailedButtonContent:{InstallFailedButtonContent}\r\n" +
                $"ColourValue:{ColourValue}";
        }
    }
}
