using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace LansaTra.AccpacAPI
{
    /// <summary>
    /// The older org table (before 2017): ORGS.TXT in the shared data folder, one org a line,
    /// tab-separated, '#' lines are comments. Every call reads the file again; Insert, Update
    /// and Delete write it back.
    /// Return codes: 0 success, 101 not open, 102 org not found, 103 duplicate org ID,
    /// 104 I/O error (no installation, folder or file unreadable or malformed), 105 invalid org.
    /// </summary>
    public class AccpacOrgs
    {
        private const int ErrNotOpen = 101, ErrNotFound = 102, ErrDuplicate = 103, ErrIO = 104, ErrInvalid = 105;
        private const string TableName = "ORGS.TXT";
        private const string Header = "# ORGID\tDESC\tTYPE\tSYSORGID\tSTATUS\tDATABASE\tDRIVERID\tSIGNONID\tSIGNONPW(hex)\tSECURITY(0/1)\tSECLEVEL";
        private static readonly Encoding Utf8 = new UTF8Encoding(false);

        private string _path; // null while closed

        /// <summary>
        /// All orgs of the table keyed by org ID; empty when there are none or the table cannot be read.
        /// </summary>
        public static Dictionary<string, AccpacOrg> GetOrgs()
        {
            var orgs = new Dictionary<string, AccpacOrg>(StringComparer.OrdinalIgnoreCase);
            try
            {
                string path = TablePath();
                if (path != null && File.Exists(path))
                    foreach (AccpacOrg org in Read(path))
                        orgs[org.OrgID] = org;
            }
            catch { }
            return orgs;
        }

        /// <summary>
        /// sys (the session handle of the accounting system) is not needed here.
        /// </summary>
        public int Open(IntPtr sys)
        {
            _path = TablePath();
            return _path == null ? ErrIO : 0;
        }

        public void Close()
        {
            _path = null;
        }

        public int Get(string orgId, ref AccpacOrg org)
        {
            List<AccpacOrg> orgs;
            int rc = Load(out orgs);
            if (rc != 0)
                return rc;
            int i = Find(orgs, orgId);
            if (i < 0)
                return ErrNotFound;
            org = orgs[i];
            return 0;
        }

        public int Insert(AccpacOrg org)
        {
            if (org == null || string.IsNullOrWhiteSpace(org.OrgID))
                return ErrInvalid;
            List<AccpacOrg> orgs;
            int rc = Load(out orgs);
            if (rc != 0)
                return rc;
            if (Find(orgs, org.OrgID) >= 0)
                return ErrDuplicate;
            orgs.Add(org);
            return Save(orgs);
        }

        public int Update(AccpacOrg org)
        {
            if (org == null)
                return ErrInvalid;
            List<AccpacOrg> orgs;
            int rc = Load(out orgs);
            if (rc != 0)
                return rc;
            int i = Find(orgs, org.OrgID);
            if (i < 0)
                return ErrNotFound;
            orgs[i] = org;
            return Save(orgs);
        }

        public int Delete(AccpacOrg org)
        {
            if (org == null)
                return ErrInvalid;
            List<AccpacOrg> orgs;
            int rc = Load(out orgs);
            if (rc != 0)
                return rc;
            int i = Find(orgs, org.OrgID);
            if (i < 0)
                return ErrNotFound;
            orgs.RemoveAt(i);
            return Save(orgs);
        }

        /// <summary>
        /// Splits 'DSN.SERVER.DATABASE': the DSN ends at the first dot, the database starts after
        /// the last one, so the server name may hold dots. The same form serves every driver.
        /// </summary>
        public static void UnpackDatabaseSpecification(string spec, int driverId, out string dsn, out string server, out string database)
        {
            spec = spec ?? "";
            int first = spec.IndexOf('.'), last = spec.LastIndexOf('.');
            dsn = first < 0 ? "" : spec.Substring(0, first);
            server = first < last ? spec.Substring(first + 1, last - first - 1) : "";
            database = spec.Substring(last + 1);
        }

        public static string PackDatabaseSpecification(int driverId, string dsn, string server, string database)
        {
            return (dsn ?? "") + "." + (server ?? "") + "." + (database ?? "");
        }

        // The table's path, or null when the shared data folder is not there.
        private static string TablePath()
        {
            string dir = AccpacConfig.GetInstance().SharedData;
            return dir.Length > 0 && Directory.Exists(dir) ? Path.Combine(dir, TableName) : null;
        }

        private static int Find(List<AccpacOrg> orgs, string orgId)
        {
            return orgs.FindIndex(o => string.Equals(o.OrgID, (orgId ?? "").Trim(), StringComparison.OrdinalIgnoreCase));
        }

        private int Load(out List<AccpacOrg> orgs)
        {
            orgs = null;
            if (_path == null)
                return ErrNotOpen;
            try
            {
                orgs = File.Exists(_path) ? Read(_path) : new List<AccpacOrg>();
                return 0;
            }
            catch { return ErrIO; }
        }

        // Writes a new file, then puts it in place of the old one.
        private int Save(List<AccpacOrg> orgs)
        {
            try
            {
                var text = new StringBuilder(Header + "\n");
                foreach (AccpacOrg org in orgs)
                    text.Append(Format(org)).Append('\n');
                string temp = _path + ".new";
                File.WriteAllText(temp, text.ToString(), Utf8);
                if (File.Exists(_path))
                    File.Delete(_path);
                File.Move(temp, _path);
                return 0;
            }
            catch { return ErrIO; }
        }

        private static List<AccpacOrg> Read(string path)
        {
            var orgs = new List<AccpacOrg>();
            var inv = CultureInfo.InvariantCulture;
            foreach (string line in File.ReadAllLines(path, Utf8))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                    continue;
                string[] f = line.Split('\t');
                if (f.Length < 11)
                    throw new FormatException("Bad org line: " + line);
                var org = new AccpacOrg
                {
                    OrgID = f[0].Trim(), Description = f[1], OrgType = (AccpacOrgType)int.Parse(f[2], inv),
                    SystemOrgID = f[3].Trim(), Status = UInt16.Parse(f[4], inv), DatabaseSpecification = f[5],
                    DriverID = int.Parse(f[6], inv), SignonID = f[7], SignonPW = FromHex(f[8].Trim()),
                    IsSecurityEnabled = f[9].Trim() == "1", SecLevel = int.Parse(f[10], inv)
                };
                UnpackDatabaseSpecification(org.DatabaseSpecification, org.DriverID, out org.DSN, out org.ServerName, out org.DatabaseName);
                orgs.Add(org);
            }
            return orgs;
        }

        private static string Format(AccpacOrg org)
        {
            string spec = string.IsNullOrEmpty(org.DatabaseSpecification)
                ? PackDatabaseSpecification(org.DriverID, org.DSN, org.ServerName, org.DatabaseName) : org.DatabaseSpecification;
            return string.Join("\t", Clean(org.OrgID.Trim()), Clean(org.Description), ((int)org.OrgType).ToString(CultureInfo.InvariantCulture),
                Clean(org.SystemOrgID), org.Status.ToString(CultureInfo.InvariantCulture), Clean(spec),
                org.DriverID.ToString(CultureInfo.InvariantCulture), Clean(org.SignonID),
                BitConverter.ToString(org.SignonPW ?? new byte[0]).Replace("-", ""),
                org.IsSecurityEnabled ? "1" : "0", org.SecLevel.ToString(CultureInfo.InvariantCulture));
        }

        // Tabs and line breaks would break the line format.
        private static string Clean(string s)
        {
            return (s ?? "").Replace('\t', ' ').Replace('\r', ' ').Replace('\n', ' ');
        }

        private static byte[] FromHex(string hex)
        {
            if (hex.Length % 2 != 0)
                throw new FormatException("Bad hex: " + hex);
            var bytes = new byte[hex.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(hex.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return bytes;
        }
    }
}
