// Stand-in for Mono's SQLite provider (Mono.Data.Sqlite): a Microsoft.Data.Sqlite connection that
// takes Mono's connection string, "URI=file:<path>".
using System;

namespace Mono.Data.Sqlite
{
    public class SqliteConnection : Microsoft.Data.Sqlite.SqliteConnection
    {
        public SqliteConnection(string connectionString)
            : base(ToMicrosoftConnectionString(connectionString))
        {
        }

        /// <summary>
        /// "URI=file:/a/b.db" becomes "Data Source=/a/b.db"; a Data Source key is kept; Mono's other
        /// keys (Version and the like) mean nothing here and are left out. Unpooled, as Mono's is,
        /// so Close really closes the file.
        /// </summary>
        private static string ToMicrosoftConnectionString(string connectionString)
        {
            string dataSource = null;
            foreach (string part in (connectionString ?? string.Empty).Split(';'))
            {
                int equals = part.IndexOf('=');
                if (equals < 0)
                {
                    continue;
                }
                string key = part.Substring(0, equals).Trim();
                string value = part.Substring(equals + 1).Trim();
                if (key.Equals("URI", StringComparison.OrdinalIgnoreCase))
                {
                    dataSource = value.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? value.Substring(7)
                        : value.StartsWith("file:", StringComparison.OrdinalIgnoreCase) ? value.Substring(5)
                        : value;
                }
                else if (key.Equals("Data Source", StringComparison.OrdinalIgnoreCase))
                {
                    dataSource = value;
                }
            }

            if (dataSource == null)
            {
                throw new ArgumentException("No URI=file:<path> in the connection string: " + connectionString);
            }

            Microsoft.Data.Sqlite.SqliteConnectionStringBuilder builder = new Microsoft.Data.Sqlite.SqliteConnectionStringBuilder
            {
                DataSource = dataSource,
                Pooling = false,
            };
            return builder.ToString();
        }
    }
}
