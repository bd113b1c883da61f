// Stands in for the ACE OLE DB provider (Windows only) and Mono's unimplemented System.Data.OleDb:
// Open reads the workbook into in-memory SQLite, a table a sheet named [Sheet$], headers as columns.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using ExcelDataReader;
using Mono.Data.Sqlite;

[assembly: System.Web.PreApplicationStartMethod(typeof(Stubs.OleDbFactory), "Register")]

namespace Stubs
{
    public class OleDbFactory : DbProviderFactory
    {
        public static readonly OleDbFactory Instance = new OleDbFactory();

        // ASP.NET calls it at start: points the framework's OleDb row at this factory.
        public static void Register()
        {
            var table = (DataTable)typeof(DbProviderFactories)
                .GetMethod("GetProviderTable", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            table.Columns["AssemblyQualifiedName"].ReadOnly = false;
            table.Rows.Find("System.Data.OleDb")["AssemblyQualifiedName"] = typeof(OleDbFactory).AssemblyQualifiedName;
        }

        public override DbConnection CreateConnection() => new OleDbConnection();
    }

    public class OleDbConnection : DbConnection
    {
        readonly SqliteConnection database = new SqliteConnection("Data Source=:memory:");

        public override string ConnectionString { get; set; }
        public override string Database => null;
        public override string DataSource => null;
        public override string ServerVersion => null;
        public override ConnectionState State => database.State;
        public override void ChangeDatabase(string name) => throw new NotSupportedException();
        protected override DbTransaction BeginDbTransaction(IsolationLevel level) => throw new NotSupportedException();
        /// <summary>
        /// Commands come from the SQLite connection, so they are SqliteCommand objects run against
        /// the in-memory copy, unlike System.Data.OleDb, whose CreateCommand returns an
        /// OleDbCommand.
        /// </summary>
        protected override DbCommand CreateDbCommand() => database.CreateCommand();
        public override void Close() => database.Close();

        public override void Open()
        {
            database.Open();
            // Only Data Source is read; other keys such as Extended Properties with HDR, which the
            // ACE provider honours, are ignored, and a sheet's first row always becomes the column
            // names.
            var path = new DbConnectionStringBuilder { ConnectionString = ConnectionString }["Data Source"];
            using (var sheet = ExcelReaderFactory.CreateReader(File.OpenRead((string)path)))
                do
                {
                    if (!sheet.Read()) continue;
                    var cells = Enumerable.Range(0, sheet.FieldCount);
                    var table = "[" + sheet.Name + "$]";
                    Execute("CREATE TABLE " + table + " ([" + string.Join("],[", cells.Select(sheet.GetValue)) + "])");
                    var insert = "INSERT INTO " + table + " VALUES (" + string.Join(",", cells.Select(i => "?")) + ")";
                    while (sheet.Read())
                        Execute(insert, cells.Select(sheet.GetValue).ToArray());
                } while (sheet.NextResult());
        }

        void Execute(string sql, params object[] values)
        {
            var command = new SqliteCommand(sql, database);
            command.Parameters.AddRange(values.Select(value => new SqliteParameter { Value = value }).ToArray());
            command.ExecuteNonQuery();
        }
    }
}
