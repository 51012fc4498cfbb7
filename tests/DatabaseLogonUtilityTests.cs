/*
 * Tests the two logon conversions between Enterprise ReportLogons and Crystal TableLogOnInfos.
 * They check which fields each direction reads and writes, that logons pair up by position, and
 * that the table side is refilled rather than added to. They also check that a null target is
 * refused with its parameter name. The TableLogons helper derives every field from a user ID, so
 * each asserted value shows which input it came from.
 */
using System;

using CrystalDecisions.Enterprise.Desktop;
using CrystalDecisions.Enterprise.Utils;
using CrystalDecisions.Shared;
using Xunit;

public class DatabaseLogonUtilityTests
{
    /// <summary>
    /// For user ID a the entry holds server-a, db-a, a and pw-a, so a value seen later in an
    /// assertion names the entry it came from.
    /// </summary>
    static TableLogOnInfos TableLogons(params string[] userIds)
    {
        TableLogOnInfos tableLogons = new TableLogOnInfos();
        foreach (string userId in userIds)
        {
            TableLogOnInfo tableLogon = new TableLogOnInfo();
            tableLogon.ConnectionInfo.ServerName = "server-" + userId;
            tableLogon.ConnectionInfo.DatabaseName = "db-" + userId;
            tableLogon.ConnectionInfo.UserID = userId;
            tableLogon.ConnectionInfo.Password = "pw-" + userId;
            tableLogons.Add(tableLogon);
        }
        return tableLogons;
    }

    [Fact]
    public void TableLogOnInfosGoOntoTheReportLogonsInOrder()
    {
        // Two blank logons with neither the original-source nor the OLAP flag set, so the
        // conversion is expected to fill their Custom* fields.
        ReportLogons reportLogons = new ReportLogons { new ReportLogon(), new ReportLogon() };

        DatabaseLogonUtility.ConvertTableLogOnInfosToReportLogons(TableLogons("a", "b"), reportLogons);

        // ReportLogons counts from 1, so [1] receives table entry 0 (user a) and [2] table entry 1
        // (user b).
        Assert.Equal(new[] { "server-a", "db-a", "a", "pw-a" }, new[] { reportLogons[1].CustomServerName,
            reportLogons[1].CustomDatabaseName, reportLogons[1].CustomUserName, reportLogons[1].CustomPassword });
        Assert.Equal("server-b", reportLogons[2].CustomServerName);
        Assert.Equal("b", reportLogons[2].CustomUserName);
    }

    [Fact]
    public void ReportLogonsReplaceTheTableLogOnInfos()
    {
        ReportLogons reportLogons = new ReportLogons { new ReportLogon { SubReportName = "sub",
            CustomServerName = "s", CustomDatabaseName = "d", CustomUserName = "u", CustomPassword = "p" } };
        // Two stale entries; after the call only one entry, built from the single report logon,
        // should remain.
        TableLogOnInfos tableLogons = TableLogons("old", "older");

        DatabaseLogonUtility.ConvertReportLogonsToTableLogOnInfos(reportLogons, tableLogons);

        ConnectionInfo connection = Assert.Single(tableLogons).ConnectionInfo;
        Assert.Equal("sub", tableLogons[0].ReportName);
        // A logon with neither flag set counts as custom, so the table side allows a custom
        // connection and takes the Custom* values together with the sub-report name.
        Assert.True(connection.AllowCustomConnection);
        Assert.Equal(new[] { "s", "d", "u", "p" }, new[] { connection.ServerName, connection.DatabaseName,
            connection.UserID, connection.Password });
    }

    /// <summary>
    /// Either flag alone is enough for the logon to be treated as using its original connection, in
    /// both directions.
    /// </summary>
    [Theory]
    [InlineData(true, false)]
    [InlineData(false, true)]
    public void OriginalOrOlapLogonsUseTheOriginalConnectionBothWays(bool olap, bool original)
    {
        ReportLogon reportLogon = new ReportLogon { OLAPDataSource = olap, UseOriginalDataSource = original,
            ServerName = "s", DatabaseName = "d", CustomServerName = "cs" };
        ReportLogons reportLogons = new ReportLogons { reportLogon };

        DatabaseLogonUtility.ConvertTableLogOnInfosToReportLogons(TableLogons("a"), reportLogons);

        // Going onto the report logon, only the credentials land, in UserName and Password;
        // CustomServerName keeps cs and the other Custom* fields stay null.
        Assert.Equal(new[] { "a", "pw-a" }, new[] { reportLogon.UserName, reportLogon.Password });
        Assert.Equal(new[] { "cs", null, null, null }, new[] { reportLogon.CustomServerName,
            reportLogon.CustomDatabaseName, reportLogon.CustomUserName, reportLogon.CustomPassword });

        TableLogOnInfos tableLogons = new TableLogOnInfos();
        // Converting back, server and database come from ServerName and DatabaseName and the
        // credentials are the ones written above, so the round trip gives s, d, a and pw-a with no
        // custom connection.
        DatabaseLogonUtility.ConvertReportLogonsToTableLogOnInfos(reportLogons, tableLogons);

        ConnectionInfo connection = tableLogons[0].ConnectionInfo;
        Assert.False(connection.AllowCustomConnection);
        Assert.Equal(new[] { "s", "d", "a", "pw-a" }, new[] { connection.ServerName, connection.DatabaseName,
            connection.UserID, connection.Password });
    }

    [Fact]
    public void ANullArgumentIsRefused()
    {
        // The first argument is an empty but present collection, so the exception has to name
        // tableLogons.
        Assert.Throws<ArgumentNullException>("tableLogons",
            () => DatabaseLogonUtility.ConvertReportLogonsToTableLogOnInfos(new ReportLogons(), null));
    }
}
