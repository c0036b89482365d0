namespace CreateCompany
{
    /// <summary>
    /// The license file's content, written and read by XmlSerializer.
    /// </summary>
    public class LicenseFile
    {
        public string Licensee { get; set; }
        public string LicenseKey { get; set; }
    }
}
