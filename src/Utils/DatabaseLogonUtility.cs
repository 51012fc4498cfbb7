using System;

using CrystalDecisions.Enterprise.Desktop;
using CrystalDecisions.Shared;

namespace CrystalDecisions.Enterprise.Utils
{
    /// <summary>
    /// Provides convenient methods for converting between different objects used in 
    /// version XI for setting and retrieving database logon information.
    /// </summary>
    public sealed class DatabaseLogonUtility
    {
        /// <summary>
        /// Only static members are offered; the private constructor keeps the class from being
        /// instantiated.
        /// </summary>
        private DatabaseLogonUtility()
        {
        }

        /// <summary>
        /// Retrieves the information stored in a TableLogOnInfos instance
        /// and copies it into a ReportLogons instance.
        /// </summary>
        /// <param name="tableLogons">The TableLogOnInfos from which to copy 
        /// the database logon information.</param>
        /// <param name="reportLogons">The ReportLogons instance to which to copy
        /// the database logon information.</param>
        /// <remarks>Please note that the number and order of logons in the ReportLogons
        /// collection will match the report source's.  Changes made to the TableLogOnInfos
        /// in the intervening time will not be saved.
        /// </remarks>
        [CLSCompliant(false)]
        public static void ConvertTableLogOnInfosToReportLogons(
            TableLogOnInfos tableLogons, ReportLogons reportLogons)
        {
            if (reportLogons == null)
            {
                throw new ArgumentNullException("reportLogons");
            }
            if (tableLogons == null)
            {
                throw new ArgumentNullException("tableLogons");
            }

            // Entries are paired by position. ReportLogons is indexed from 1 and TableLogOnInfos
            // from 0, so entry i-1 updates logon i. reportLogons must hold at least
            // tableLogons.Count entries, in the same order.
            for (int i = 1; i <= tableLogons.Count; ++i)
            {
                TableLogOnInfo tableLogon = tableLogons[i - 1] as TableLogOnInfo;
                ReportLogon reportLogon = reportLogons[i];

                bool bOLAPDataSource = reportLogon.OLAPDataSource;
                bool bUseOriginalDataSource = reportLogon.UseOriginalDataSource;

                // OLAP and original-data-source logons take only user name and password, and their
                // server and database stay as stored. Every other logon gets all four Custom*
                // values.
                if (bOLAPDataSource || bUseOriginalDataSource)
                {
                    // Each property is written only when it differs, so unchanged values are left
                    // untouched.
                    if (reportLogon.UserName != tableLogon.ConnectionInfo.UserID)
                    {
                        reportLogon.UserName = tableLogon.ConnectionInfo.UserID;
                    }
                    if (reportLogon.Password != tableLogon.ConnectionInfo.Password)
                    {
                        reportLogon.Password = tableLogon.ConnectionInfo.Password;
                    }
                }
                else
                {
                    if (reportLogon.CustomServerName != tableLogon.ConnectionInfo.ServerName)
                    {
                        reportLogon.CustomServerName = tableLogon.ConnectionInfo.ServerName;
                    }
                    if (reportLogon.CustomDatabaseName != tableLogon.ConnectionInfo.DatabaseName)
                    {
                        reportLogon.CustomDatabaseName = tableLogon.ConnectionInfo.DatabaseName;
                    }
                    if (reportLogon.CustomUserName != tableLogon.ConnectionInfo.UserID)
                    {
                        reportLogon.CustomUserName = tableLogon.ConnectionInfo.UserID;
                    }
                    if (reportLogon.CustomPassword != tableLogon.ConnectionInfo.Password)
                    {
                        reportLogon.CustomPassword = tableLogon.ConnectionInfo.Password;
                    }
                }
            }
        }

        /// <summary>
        /// Retrieves the information stored in a ReportLogons instance
        /// and copies it into a TableLogOnInfos instance.
        /// </summary>
        /// <param name="reportLogons">The ReportLogons from which to copy 
        /// the database logon information.</param>
        /// <param name="tableLogons">The TableLogOnInfos instance to which to copy
        /// the database logon information.</param>
        /// <remarks>Please note that the TableLogOnInfos collection will be cleared of its
        /// previous contents before the information from the ReportLogons are saved.
        /// </remarks>
        [CLSCompliant(false)]
        public static void ConvertReportLogonsToTableLogOnInfos(
            ReportLogons reportLogons, TableLogOnInfos tableLogons)
        {
            if (reportLogons == null)
            {
                throw new ArgumentNullException("reportLogons");
            }
            if (tableLogons == null)
            {
                throw new ArgumentNullException("tableLogons");
            }

            // Cleared first, so afterwards the collection holds exactly one entry per report
            // logon, in enumeration order.
            tableLogons.Clear();

            foreach (ReportLogon reportLogon in reportLogons)
            {
                // Each logon is disposed as soon as its values are copied.
                using (reportLogon)
                {
                    TableLogOnInfo tableLogon = new TableLogOnInfo();
                    tableLogon.ReportName = reportLogon.SubReportName;

                    bool bOLAPDataSource = reportLogon.OLAPDataSource;
                    bool bUseOriginalDataSource = reportLogon.UseOriginalDataSource;

                    // This mirrors the other direction. OLAP or original-source logons supply the
                    // plain server, database, user and password values with custom connections
                    // off. All others supply the Custom* values with them on.
                    if (bOLAPDataSource || bUseOriginalDataSource)
                    {
                        tableLogon.ConnectionInfo.AllowCustomConnection = false;
                        tableLogon.ConnectionInfo.ServerName = reportLogon.ServerName;
                        tableLogon.ConnectionInfo.DatabaseName = reportLogon.DatabaseName;
                        tableLogon.ConnectionInfo.UserID = reportLogon.UserName;
                        tableLogon.ConnectionInfo.Password = reportLogon.Password;
                    }
                    else
                    {
                        tableLogon.ConnectionInfo.AllowCustomConnection = true;
                        tableLogon.ConnectionInfo.ServerName = reportLogon.CustomServerName;
                        tableLogon.ConnectionInfo.DatabaseName = reportLogon.CustomDatabaseName;
                        tableLogon.ConnectionInfo.UserID = reportLogon.CustomUserName;
                        tableLogon.ConnectionInfo.Password = reportLogon.CustomPassword;
                    }

                    tableLogons.Add(tableLogon);
                }
            }
        }
    }
}
