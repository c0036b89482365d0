/*
 * Tests the org layer against the stub installations that TestSupport.Install writes. Database
 * specification strings are split into DSN, server and database, then packed back unchanged. Orgs
 * are read from and added to the org table of the older installation. With nothing installed, the
 * org list is empty. Each test installs first because the installation lives on disk and is
 * shared, and the tests run one at a time.
 */
using System.Linq;
using System.Net;
using LansaTra.AccpacAPI;
using Xunit;

namespace CreateCompany.Tests
{
    public class AccpacTests
    {
        [Fact]
        public void DatabaseSpecificationsUnpackIntoTheirPartsAndPackBack()
        {
            string dsn, server, database;
            // Fields are separated by dots, so two dots in a row give an empty server: "DSN..DB"
            // becomes "DSN", "" and "DB".
            AccpacOrgs.UnpackDatabaseSpecification("DSN..DB", 2, out dsn, out server, out database);
            Assert.Equal(new[] { "DSN", "", "DB" }, new[] { dsn, server, database });

            // A leading dot gives an empty DSN, and the server part keeps its own inner dots.
            AccpacOrgs.UnpackDatabaseSpecification(".192.168.1.5.SAMINC", 2, out dsn, out server, out database);
            Assert.Equal(new[] { "", "192.168.1.5", "SAMINC" }, new[] { dsn, server, database });

            // Packing what was unpacked must rebuild each string exactly, including a server with
            // a backslash instance name.
            foreach (var spec in new[] { ".localhost.SAMSYS", "DSN..DB", ".sql.example.com\\INST.DB" })
            {
                AccpacOrgs.UnpackDatabaseSpecification(spec, 2, out dsn, out server, out database);
                Assert.Equal(spec, AccpacOrgs.PackDatabaseSpecification(2, dsn, server, database));
            }
        }

        [Fact]
        public void OlderInstallationListsAndRegistersOrgsInTheOrgTable()
        {
            TestSupport.Install("old");
            var orgList = OrgList.GetInstance();
            orgList.LoadOrgsTable();

            Assert.Equal(new[] { "DEMSYS", "SAMINC", "SAMSYS" }, orgList.orgs.Select(o => o.OrgID).OrderBy(id => id));
            var sysorg = orgList.LookupOrg("SAMSYS");
            Assert.Equal(AccpacOrgType.SYSTEM, sysorg.OrgType);
            // The stub's system org names the machine it runs on.
            Assert.Equal(Dns.GetHostName(), sysorg.ServerName);

            var org = sysorg.Clone();
            org.OrgID = "OLDCO";
            org.OrgType = AccpacOrgType.COMPANY;
            org.SystemOrgID = "SAMSYS";
            org.DatabaseSpecification = ".localhost.OLDCO";
            // InsertOrgRecord is expected to return 0 for a stored record.
            Assert.Equal(0, orgList.InsertOrgRecord(org));

            // Reloading proves that the new org was written to the table, not just added in
            // memory.
            orgList.LoadOrgsTable();
            Assert.Equal("SAMSYS", orgList.LookupOrg("OLDCO").SystemOrgID);
        }

        [Fact]
        public void NoInstallationLeavesTheOrgListEmpty()
        {
            TestSupport.Install("none");
            Assert.False(AccpacConfig.GetInstance().IsInstalled);

            var orgList = OrgList.GetInstance();
            orgList.LoadOrgsTable();
            // Loading without an installation leaves the list empty rather than failing.
            Assert.Empty(orgList.orgs);
        }
    }
}
