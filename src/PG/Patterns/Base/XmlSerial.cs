/*
 * Passes XML serialization and deserialization straight to GALMEZA's XmlSerial, so both namespaces
 * share one implementation and its results.
 */
namespace PG.Patterns.Base
{
    /// <summary>
    /// The PG name of <see cref="GALMEZA.Patterns.Base.XmlSerial"/>.
    /// </summary>
    public static class XmlSerial
    {
        public static string GetXML(object data)
        {
            return GALMEZA.Patterns.Base.XmlSerial.GetXML(data);
        }

        public static T GetObjectFromXML<T>(string xml)
        {
            return GALMEZA.Patterns.Base.XmlSerial.GetObjectFromXML<T>(xml);
        }
    }
}
