using System;
using System.ComponentModel;
using System.Configuration;
using System.Globalization;

namespace LorsaTec.Conduit.Configuration
{
    /// <summary>
    /// Reads and writes Version as a string.
    /// </summary>
    internal class VersionConfigurationConverter : ConfigurationConverterBase
    {
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // If TryParse fails, it sets result to null, so bad or missing text gives null.
            Version.TryParse((string)value, out Version result);

            return result;
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            return value.ToString();
        }
    }
}
