using System;
using MELNOVO.CDMS.Server;

// WinForms under Mono is not made for forms on several test threads at once.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CDMS.Tests
{
    /// <summary>Data sources of the settings file shipped with CDMSServer (PostgreSQL on 127.0.0.1).</summary>
    static class TestDb
    {
        public const string AdminName = "admin";
        public const string AdminPassword = "admin";

        /// <summary>A fresh data source (its own connection and data context), not logged in.</summary>
        public static DBSource Fresh()
        {
            return new DBManager().DBSourceList[0];
        }

        /// <summary>A fresh data source logged in as the seeded administrator.</summary>
        public static DBSource LoginAdmin()
        {
            DBSource dbs = Fresh();
            Xunit.Assert.True(dbs.Login(AdminName, AdminPassword));
            return dbs;
        }

        /// <summary>A name no earlier run used.</summary>
        public static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
