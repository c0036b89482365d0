/*
 * Drives Form1's create button end to end against the local SQL Server and the stub installations.
 * ConnectedForm logs in to the vault as Form1 does at start. Create fills the inputs and presses
 * the button, collecting every message box text. Query and Database then read back what was made:
 * the new database and its settings, its tables and owner role, and the org rows in SAGESTORE,
 * SAGEVAULT or the older org table. The refusal test checks that nothing is left behind when input
 * is rejected.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using LansaTra.AccpacAPI;
using Xunit;

namespace CreateCompany.Tests
{
    public class CreateCompanyTests
    {
        /// <summary>
        /// The assertions look up new orgs through this object, so they rely on GetInstance
        /// returning the one the form registers into.
        /// </summary>
        private readonly OrgList _orgList = OrgList.GetInstance();

        /// <summary>
        /// Form1 behind the licence check, connected to the vault as Form1_Shown leaves it.
        /// </summary>
        private static Form1 ConnectedForm(string installation)
        {
            TestSupport.Install(installation);
            // The expected database specifications start ".localhost.", which follows from this
            // remembered server name.
            Properties.Settings.Default.LAST_SERVER_NAME = "localhost";
            var form = new Form1();
            TestSupport.Call(form, "SetVaultConnectionInfo", "sa", ConnectTests.SaPassword);
            TestSupport.Call(form, "InitSystemOrgsCombobox");
            return form;
        }

        private static string[] Create(Form1 form, string systemOrg, string orgId, string description, string database)
        {
            TestSupport.Get<ComboBox>(form, "cboSystemOrgs").Text = systemOrg;
            TestSupport.Get<TextBox>(form, "txtOrgID").Text = orgId;
            TestSupport.Get<TextBox>(form, "txtOrgDescription").Text = description;
            TestSupport.Get<TextBox>(form, "txtDatabase").Text = database;
            // No handler is given, so only message boxes are answered: each text is recorded and
            // the box is closed, with No where it asks Yes or No.
            return TestSupport.WithDialogs(() => TestSupport.Call(form, "btnCreate_Click", null, EventArgs.Empty)).ToArray();
        }

        private static DataTable Query(string database, string sql, string id = null)
        {
            using (var conn = SqlLib.Connect("localhost", "sa", ConnectTests.SaPassword, database))
            {
                var table = new DataTable();
                var adapter = new SqlDataAdapter(sql, conn);
                // The parameter is added even when the SQL does not use @id, and a null id becomes
                // an empty string so the parameter always has a value.
                adapter.SelectCommand.Parameters.AddWithValue("@id", id ?? string.Empty);
                adapter.Fill(table);
                return table;
            }
        }

        private static DataRow Database(string name)
        {
            // Matching ignores case, which the "samsys" case below relies on. SingleOrDefault
            // returns null when no database has the name.
            return Query("master", "SELECT name, collation_name, recovery_model FROM sys.databases").Rows.Cast<DataRow>()
                .SingleOrDefault(row => name.Equals((string)row["name"], StringComparison.OrdinalIgnoreCase));
        }

        [Fact]
        public void CreatesCompaniesFromEachSystemOrgAndRegistersThem()
        {
            var form = ConnectedForm("vault");

            // Each pair is a system org followed by the new org ID; the database name is the org
            // ID plus "DB".
            foreach (var company in new[] { new[] { "SAMSYS", "NEWCO1" }, new[] { "DEMSYS", "NEWCO2" } })
            {
                var messages = Create(form, company[0], company[1], "New Company " + company[1], company[1] + "DB");

                // A single message box, the created notice, means no warning or error appeared
                // along the way.
                Assert.Equal(new[] { string.Format(Properties.Resources.MSG_DB_CREATED_DESC, company[1], "New Company " + company[1]) }, messages);
                var database = Database(company[1] + "DB");
                var systemDatabase = Database(company[0]);
                // The system org's database has the org's own name, and the new database must copy
                // its collation and recovery model.
                Assert.Equal(systemDatabase["collation_name"], database["collation_name"]);
                Assert.Equal(systemDatabase["recovery_model"], database["recovery_model"]);
                // COUNT(*) is 2 only if both tables were created in the new database.
                Assert.Equal(2, Query(company[1] + "DB", "SELECT COUNT(*) FROM sys.tables WHERE name IN ('DATADICT', 'CSCOM')").Rows[0][0]);
                Assert.Contains("SAGE300", Query(company[1] + "DB",
                    "SELECT m.name FROM sys.database_role_members rm JOIN sys.database_principals r ON r.principal_id = rm.role_principal_id" +
                    " JOIN sys.database_principals m ON m.principal_id = rm.member_principal_id WHERE r.name = 'db_owner'").Rows.Cast<DataRow>().Select(row => (string)row[0]));
                // TrimEnd removes the trailing spaces that the org ID columns come back padded
                // with.
                Assert.Equal(company[0], ((string)Query("SAGESTORE", "SELECT SYSORGID FROM S_ORGS WHERE ORGID = @id", company[1]).Rows[0][0]).TrimEnd());
                Assert.Equal(".localhost." + company[1] + "DB", ((string)Query("SAGEVAULT", "SELECT [DATABASE] FROM V_ORGS WHERE ORGID = @id", company[1]).Rows[0][0]).TrimEnd());
                Assert.Equal(AccpacOrgType.COMPANY, _orgList.LookupOrg(company[1]).OrgType);
                // A cleared org ID shows the form reset itself, so the next loop starts from blank
                // inputs.
                Assert.Equal("", TestSupport.Get<TextBox>(form, "txtOrgID").Text);
            }
        }

        [Fact]
        public void RefusesABlankDescriptionAnExistingOrgAndAnExistingDatabase()
        {
            var form = ConnectedForm("vault");

            // Each refusal must produce exactly one message and stop before anything is created.
            Assert.Equal(new[] { string.Format(Properties.Resources.MSG_GROUP_FIELD_CANNOT_BE_BLANK, "Sage 300 Company Database Information", "Description") },
                         Create(form, "SAMSYS", "ERRCO", "", "ERRCO"));
            // An existing org ID is refused with the database-exists message even though the
            // database name is new, and no database is made.
            Assert.Equal(new[] { string.Format(Properties.Resources.MSG_DB_ALREADY_EXISTS, "SAMINC") },
                         Create(form, "SAMSYS", "SAMINC", "Sample Company", "ERRCO"));
            Assert.Null(Database("ERRCO"));

            // The existing database is matched regardless of case, and the message repeats the
            // name as typed.
            Assert.Equal(new[] { string.Format(Properties.Resources.MSG_SERVER_DB_ALREADY_EXISTS, "Database", "samsys") },
                         Create(form, "SAMSYS", "ERRCO", "Error Company", "samsys"));
            Assert.Null(_orgList.LookupOrg("ERRCO"));
            // After the refusals, no org is registered either in memory or in SAGESTORE.
            Assert.Empty(Query("SAGESTORE", "SELECT ORGID FROM S_ORGS WHERE ORGID = @id", "ERRCO").Rows);
        }

        [Fact]
        public void OnTheOlderInstallationTheCompanyLandsInTheOrgTable()
        {
            var form = ConnectedForm("old");

            var messages = Create(form, "DEMSYS", "OLDCO2", "Old Company", "OLDCO2");

            Assert.Equal(new[] { string.Format(Properties.Resources.MSG_DB_CREATED_DESC, "OLDCO2", "Old Company") }, messages);
            // On the older installation, the company appears in the org table read by GetOrgs and
            // not in S_ORGS.
            Assert.Equal("DEMSYS", AccpacOrgs.GetOrgs()["OLDCO2"].SystemOrgID);
            Assert.Empty(Query("SAGESTORE", "SELECT ORGID FROM S_ORGS WHERE ORGID = @id", "OLDCO2").Rows);
        }
    }
}
