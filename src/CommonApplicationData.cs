using System;
using System.IO;

namespace CreateCompany
{
    /// <summary>
    /// The program's folder under the machine-wide application data folder
    /// (CommonApplicationData\company\product), created if it is missing.
    /// </summary>
    class CommonApplicationData
    {
        public CommonApplicationData(string companyFolder, string applicationFolder)
        {
            ApplicationFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                 companyFolder, applicationFolder);
            Directory.CreateDirectory(ApplicationFolderPath);
        }

        public string ApplicationFolderPath { get; private set; }
    }
}
