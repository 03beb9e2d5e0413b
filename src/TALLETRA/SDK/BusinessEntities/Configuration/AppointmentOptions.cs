using System;
using System.IO;
using System.Xml.Serialization;

namespace TORSATRA.TALLETRA.SDK.BusinessEntities.Configuration
{
    /// <summary>
    /// The appointment options of the application configuration, stored as XML in the
    /// Configuration table's AppointmentOptionsXML column.
    /// </summary>
    public class AppointmentOptions
    {
        #region Methods

        /// <summary>
        /// Writes the options as an XML document, the form kept in the AppointmentOptionsXML
        /// column.
        /// </summary>
        /// <param name="appointmentOptions">The appointment options.</param>
        /// <returns>The XML text.</returns>
        public static String Serialize(AppointmentOptions appointmentOptions)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(AppointmentOptions));
            using (StringWriter writer = new StringWriter())
            {
                serializer.Serialize(writer, appointmentOptions);
                return writer.ToString();
            }
        }

        /// <summary>
        /// Reads the options back from their XML text. An empty column (a configuration row that
        /// never stored options) gives the default options.
        /// </summary>
        /// <param name="xml">The XML text.</param>
        /// <returns>The appointment options.</returns>
        public static AppointmentOptions Deserialize(String xml)
        {
            if (String.IsNullOrEmpty(xml))
            {
                return new AppointmentOptions();
            }

            XmlSerializer serializer = new XmlSerializer(typeof(AppointmentOptions));
            using (StringReader reader = new StringReader(xml))
            {
                return (AppointmentOptions)serializer.Deserialize(reader);
            }
        }

        #endregion
    }
}
