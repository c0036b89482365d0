using System;

namespace LansaTra.AccpacAPI
{
    public enum AccpacOrgType
    {
        SYSTEM = 1,
        COMPANY = 2,
        System_Manager = SYSTEM,
        Company_Online = COMPANY
    }

    /// <summary>
    /// One org entry. Public fields, so callers can pass them as out and ref arguments.
    /// </summary>
    public class AccpacOrg
    {
        public string OrgID = "";
        public string Description = "";
        public AccpacOrgType OrgType;
        public string SystemOrgID = "";
        public UInt16 Status;
        public string DatabaseSpecification = ""; // DSN.SERVER.DATABASE
        public int DriverID; // 2 = sqloledb
        public string DSN = "";
        public string ServerName = "";
        public string DatabaseName = "";
        public string SignonID = "";
        public byte[] SignonPW = new byte[0];
        public bool IsSecurityEnabled;
        public int SecLevel;

        /// <summary>
        /// The server type as shown to the user.
        /// </summary>
        public string ServerType
        {
            get { return DriverID == 2 ? "Microsoft SQL Server" : "Unknown"; }
        }

        public AccpacOrg Clone()
        {
            AccpacOrg org = (AccpacOrg)MemberwiseClone();
            if (SignonPW != null)
                org.SignonPW = (byte[])SignonPW.Clone();
            return org;
        }
    }
}
