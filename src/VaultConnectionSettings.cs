namespace CreateCompany
{
    /// <summary>
    /// Where and as whom the Sage 300 vault and store databases are reached. ResolvedServerName is
    /// the server in the "host\instance" form that org entries are compared with.
    /// </summary>
    class VaultConnectionSettings
    {
        public string ServerName { get; set; }
        public string ResolvedServerName { get; set; }
        public string StoreDatabaseName { get; set; }
        public string VaultDatabaseName { get; set; }
        public string LoginID { get; set; }
        public string LoginPW { get; set; }
    }
}
