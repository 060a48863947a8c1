/*
 * Turns a bound value into a bitmap loaded from an embedded resource of the assembly that defines
 * App, and keeps it in a cache. Convert builds the resource name from Path, the result of the
 * overridable GetImageName, and Extension, joined by dots. Each image is decoded once into a
 * static dictionary that every instance of the converter shares. When no resource matches, Convert
 * returns null and caches nothing, so the next call for that name tries the stream again.
 */
using nthLink.SDK.Extension;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace EvriRa.Converter
{
    /// <summary>
    /// Maps a value to an embedded image resource named EvriRa.{Path}.{name}.{Extension}. For
    /// example, Path "Images.", Extension ".png", Header "flag_" and value "us" load
    /// "EvriRa.Images.flag_us.png".
    /// </summary>
    [ValueConversion(typeof(object), typeof(System.Windows.Media.ImageSource))]
    public class ImageNameToImageSourceConverter : IValueConverter
    {
        private string path;
        public string Path
        {
            get => path;
            // Null or empty input is ignored, so the previous path stays. One trailing dot is
            // removed because Convert adds its own separator.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (value.EndsWith("."))
                {
                    path = value.Substring(0, value.Length - 1);
                    return;
                }
                path = value;
            }
        }

        private string extension;
        public string Extension
        {
            get => extension;
            // Null or empty input is ignored. One leading dot is removed so that the dot added by
            // Convert is not doubled.
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }
                if (value.StartsWith("."))
                {
                    extension = value.Substring(1);
                    return;
                }
                extension = value;
            }
        }

        /// <summary>
        /// Text prepended to the bound value by the default GetImageName.
        /// </summary>
        public object Header { get; set; }
        /// <summary>
        /// Static, so decoded images are shared by all instances and are never evicted.
        /// </summary>
        private static readonly Dictionary<string, BitmapImage> imageCache = new Dictionary<string, BitmapImage>();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            string imageName;
            // A string value is used even when the built name is empty. Any other value returns
            // null when GetImageName yields an empty name.
            if (value is string stringValue)
            {
                imageName = $"{Path}.{GetImageName(Header, stringValue, parameter)}.{Extension}";
            }
            else
            {
                string tmpImageName = GetImageName(Header, value, parameter);
                if (string.IsNullOrEmpty(tmpImageName))
                {
                    return null;
                }
                imageName = $"{Path}.{tmpImageName}.{Extension}";
            }
            if (!imageCache.ContainsKey(imageName))
            {
                // Resources are read from the assembly that defines App, prefixed with the EvriRa
                // namespace.
                using (Stream stream = typeof(App).Assembly.GetManifestResourceStream(nameof(EvriRa) + '.' + imageName))
                {
                    if (stream != null)
                    {
                        BitmapImage bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        // OnLoad decodes the whole image during EndInit, so the image stays usable
                        // after the using block disposes the stream.
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.StreamSource = stream;
                        bitmapImage.EndInit();
                        imageCache.Add(imageName, bitmapImage);
                    }
                }
            }
            // This is checked again because a missing resource adds no entry.
            if (!imageCache.ContainsKey(imageName))
            {
                return null;
            }
            return imageCache[imageName];
        }

        /// <summary>
        /// Subclasses can override this to map values differently. For example, header "flag_",
        /// input "us" and parameter "_small" give "flag_us_small".
        /// </summary>
        protected virtual string GetImageName(object header, object input, object parameter)
        {
            return header.ToStr() + input.ToStr() + parameter.ToStr();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
